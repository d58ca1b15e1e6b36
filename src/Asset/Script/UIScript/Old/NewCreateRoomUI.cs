/*
 * Room creation panel with three room kinds: red-packet (hb_room), gold and friend PK. The kind is
 * held in matchType and mirrored by three toggles. OnEnable fills cost and prize labels from entry
 * "1" of gameTypeModelDic and resets to hb_room. OnActive switches between the room-name input and
 * the friend code as toggles change. The create button stores the name, cost kind and originating
 * button, shows a waiting indicator and requests balance data. createRoomSuccess later returns to
 * Room with a relabelled button and a toast.
 */
using UnityEngine;

public class NewCreateRoomUI : MonoBehaviour
{
    /// <summary>
    /// Selected room kind; starts as hb_room here and on every enable, matching the HongBao toggle
    /// being set on.
    /// </summary>
    private MatchType matchType = MatchType.hb_room;
    private string roomName = "";

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable() 
	{
        matchType = MatchType.hb_room;

        gameObject.transform.FindChild("RoomName").FindChild("RoomName_Input").FindChild("Label").GetComponent<UILabel>().text = "实力对决，抢" + GameFactory.GetInstance().gameTypeModelDic["1"].award_RMB_hb + "元现金红包！";
        gameObject.transform.FindChild("HongBao").FindChild("Title_Label").GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["1"].award_RMB_hb + "元红包赛";
        gameObject.transform.FindChild("HongBao").FindChild("Need_Label").GetComponent<UILabel>().text = "需" + GameFactory.GetInstance().gameTypeModelDic["1"].expend_gold_hb + StringConfig.gold;
        gameObject.transform.FindChild("Gold").FindChild("Need_Label").GetComponent<UILabel>().text = "需" + GameFactory.GetInstance().gameTypeModelDic["1"].expendGold + StringConfig.silver;
        // Friend PK shows a free-of-charge label when expend_silver_pk is exactly "0"; any other
        // text is shown as a cost.
        if (GameFactory.GetInstance().gameTypeModelDic["1"].expend_silver_pk.Equals("0"))
        {
			gameObject.transform.FindChild("FriendPK").FindChild("Need_Label").GetComponent<UILabel>().text = "限时免费";
        }
        else
        {
            gameObject.transform.FindChild("FriendPK").FindChild("Need_Label").GetComponent<UILabel>().text = "需" + GameFactory.GetInstance().gameTypeModelDic["1"].expend_silver_pk + StringConfig.silver;
        }

        // Toggle states are set to agree with the matchType reset above.
        gameObject.transform.FindChild("HongBao").FindChild("HongBao_Toggle").GetComponent<UIToggle>().Set(true);
        gameObject.transform.FindChild("Gold").FindChild("Gold_Toggle").GetComponent<UIToggle>().Set(false);
        gameObject.transform.FindChild("FriendPK").FindChild("FriendPK_Toggle").GetComponent<UIToggle>().Set(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnActive(GameObject obj)
    {
        switch (obj.name)
        {
            case "CreateRoom_Button":
                if (GameStatus.NetWorkStatus() && GameFactory.GetInstance().gamePlayModel.loginNetWork)
                {
					// Gold and hb rooms take roomModel.roomName from the input's label. Friend PK
					// leaves roomName unchanged because its name area shows the user code instead.
					// Each case sets useCoinButton to CreateRoom_Button so later code can tell
					// which button started the request.
					switch(matchType)
					{
						case MatchType.gold_room:
							GameFactory.GetInstance().roomModel.roomName = gameObject.transform.FindChild("RoomName").FindChild("RoomName_Input").FindChild("Label").GetComponent<UILabel>().text;
							GameFactory.GetInstance().gamePlayModel.gameNeedCoin = GameNeedCoin.GoldMode1;
							GameFactory.GetInstance().gamePlayModel.useCoinButton = UseCoinButton.CreateRoom_Button;
							break;
						case MatchType.hb_room:
							GameFactory.GetInstance().roomModel.roomName = gameObject.transform.FindChild("RoomName").FindChild("RoomName_Input").FindChild("Label").GetComponent<UILabel>().text;
							GameFactory.GetInstance().gamePlayModel.gameNeedCoin = GameNeedCoin.HongBaoMode;
							GameFactory.GetInstance().gamePlayModel.useCoinButton = UseCoinButton.CreateRoom_Button;
							break;
						case MatchType.friend_pk:
							GameFactory.GetInstance().gamePlayModel.gameNeedCoin = GameNeedCoin.PK_1;
							GameFactory.GetInstance().gamePlayModel.useCoinButton = UseCoinButton.CreateRoom_Button;
							break;
					}
					// The waiting indicator is shown before get_gold_and_yb_Info is sent; no room
					// is created in this method.
					GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showWaitSmartCallBack();
                    SmartFox.smartExtension("get_gold_and_yb_Info", "", "");
                }
                else
                {
                    GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
                }
                break;
            case "Back_Button":
                GameFactory.GetInstance().homePageUI.transform.FindChild("Room").gameObject.SetActive(true);
                gameObject.SetActive(false);
                break;
            case "HongBao_Toggle":
			// Each toggle case acts only when the kind actually changes, so reselecting the
			// current kind keeps any text already in the room-name label.
			if(matchType != MatchType.hb_room)
			{
				matchType = MatchType.hb_room;
				gameObject.transform.FindChild("RoomName").FindChild("RoomName_Input").gameObject.SetActive(true);
				gameObject.transform.FindChild("RoomName").FindChild("FriendPK_Label").gameObject.SetActive(false);
				gameObject.transform.FindChild("RoomName").FindChild("RoomName_Input").FindChild("Label").GetComponent<UILabel>().text="实力对决，抢"+GameFactory.GetInstance().gameTypeModelDic["1"].award_RMB_hb+"元现金红包！";
			}
                break;
            case "Gold_Toggle":
			if(matchType != MatchType.gold_room)
			{
				matchType = MatchType.gold_room;
				gameObject.transform.FindChild("RoomName").FindChild("RoomName_Input").gameObject.SetActive(true);
				gameObject.transform.FindChild("RoomName").FindChild("FriendPK_Label").gameObject.SetActive(false);
				gameObject.transform.FindChild("RoomName").FindChild("RoomName_Input").FindChild("Label").GetComponent<UILabel>().text="公平竞技、实力对决，一起挥杆吧！";
			}
                break;
            case "FriendPK_Toggle":
			if(matchType != MatchType.friend_pk)
			{
				matchType = MatchType.friend_pk;
				// Friend PK hides the name input and shows the player's userCode in its place.
				gameObject.transform.FindChild("RoomName").FindChild("RoomName_Input").gameObject.SetActive(false);
				gameObject.transform.FindChild("RoomName").FindChild("FriendPK_Label").gameObject.SetActive(true);
				gameObject.transform.FindChild("RoomName").FindChild("FriendPK_Label").GetComponent<UILabel>().text = GameFactory.GetInstance().playerModel.userCode;
			}
                break;
            case "RoomName_Input":
                SmartFox.IosOpenKey(10, 0);
                break;
        }
    }

    /// <summary>
    /// Called after creation succeeds. It reopens Room, replaces the label of Room's
    /// CreateRoom_Button with a fixed text, shows a toast and hides this panel.
    /// </summary>
    public void createRoomSuccess()
    {
        GameFactory.GetInstance().homePageUI.transform.FindChild("Room").gameObject.SetActive(true);
        GameFactory.GetInstance().homePageUI.transform.FindChild("Room").FindChild("CreateRoom_Button").FindChild("Label").GetComponent<UILabel>().text = "退出房间";
        GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast("房间创建成功");
        gameObject.SetActive(false);
    }
}
