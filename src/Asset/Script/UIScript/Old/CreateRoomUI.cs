/*
 * Lets the player pick one of three modes ("1", "3", "5") for a room and start room creation.
 * OnEnable labels each option with its pk_title plus either its expend_silver_pk cost or a
 * free-of-charge text, and selects the first option. OnActive records the chosen mode. For the
 * create button it stores the matching PK cost kind and the originating button on gamePlayModel,
 * then asks the server for balance data. createRoom is the separate step that sets matchType to
 * friend_pk and creates the room with a given mode string.
 */
using UnityEngine;

public class CreateRoomUI : MonoBehaviour
{
    /// <summary>
    /// gameTypeModelDic key of the selected option; reset to "1" on each enable so it agrees with
    /// the toggles.
    /// </summary>
    private string mode = "1";

    void OnEnable()
    {
        gameObject.transform.FindChild("RoomName").GetComponent<UILabel>().text = StringConfig.roomName + GameFactory.GetInstance().playerModel.userCode;
        mode = "1";
        gameObject.transform.FindChild("Mode1").GetComponent<UIToggle>().Set(true);
        gameObject.transform.FindChild("Mode2").GetComponent<UIToggle>().Set(false);
        gameObject.transform.FindChild("Mode3").GetComponent<UIToggle>().Set(false);

        // This is a string comparison, so only the exact text "0" counts as free; "00" or "0.0"
        // would still be shown as a cost.
        if (!GameFactory.GetInstance().gameTypeModelDic["1"].expend_silver_pk.Equals("0"))
        {
            gameObject.transform.FindChild("Mode1").FindChild("Label").GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["1"].pk_title + StringConfig.choose_gameMode + GameFactory.GetInstance().gameTypeModelDic["1"].expend_silver_pk + StringConfig.gold + ")";
        }
        else
        {
            gameObject.transform.FindChild("Mode1").FindChild("Label").GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["1"].pk_title + StringConfig.timeLimitFree;
        }
        if (!GameFactory.GetInstance().gameTypeModelDic["3"].expend_silver_pk.Equals("0"))
        {
            gameObject.transform.FindChild("Mode2").FindChild("Label").GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["3"].pk_title + StringConfig.choose_gameMode + GameFactory.GetInstance().gameTypeModelDic["3"].expend_silver_pk + StringConfig.gold + ")";
        }
        else
        {
            gameObject.transform.FindChild("Mode2").FindChild("Label").GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["3"].pk_title + StringConfig.timeLimitFree;
        }
        if (!GameFactory.GetInstance().gameTypeModelDic["5"].expend_silver_pk.Equals("0"))
        {
            gameObject.transform.FindChild("Mode3").FindChild("Label").GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["5"].pk_title + StringConfig.choose_gameMode + GameFactory.GetInstance().gameTypeModelDic["5"].expend_silver_pk + StringConfig.gold + ")";
        }
        else
        {
            gameObject.transform.FindChild("Mode3").FindChild("Label").GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["5"].pk_title + StringConfig.timeLimitFree;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnActive(GameObject obj)
    {
        // Toggle names map to keys: Mode1 to "1", Mode2 to "3", Mode3 to "5". The create button
        // uses whichever was chosen last.
        switch (obj.name)
        {
            case "Mode1":
                mode = "1";
                break;
            case "Mode2":
                mode = "3";
                break;
            case "Mode3":
                mode = "5";
                break;
            case "CreateRoom_Button":
                // No room is created here. The cost kind and UseCoinButton.CreateRoom_Button are
                // left on gamePlayModel, and get_gold_and_yb_Info is sent with empty arguments, so
                // code that reads those fields later can tell which cost and button started the
                // request.
                switch (mode)
                {
                    case "1":
                        GameFactory.GetInstance().gamePlayModel.gameNeedCoin = GameNeedCoin.PK_1;
                        GameFactory.GetInstance().gamePlayModel.useCoinButton = UseCoinButton.CreateRoom_Button;
                        SmartFox.smartExtension("get_gold_and_yb_Info", "", "");
                        break;
                    case "3":
                        GameFactory.GetInstance().gamePlayModel.gameNeedCoin = GameNeedCoin.PK_3;
                        GameFactory.GetInstance().gamePlayModel.useCoinButton = UseCoinButton.CreateRoom_Button;
                        SmartFox.smartExtension("get_gold_and_yb_Info", "", "");
                        break;
                    case "5":
                        GameFactory.GetInstance().gamePlayModel.gameNeedCoin = GameNeedCoin.PK_5;
                        GameFactory.GetInstance().gamePlayModel.useCoinButton = UseCoinButton.CreateRoom_Button;
                        SmartFox.smartExtension("get_gold_and_yb_Info", "", "");
                        break;
                }
                break;
            // Leaving returns to the Message panel.
            case "MyRoomExit_Button":
                GameFactory.GetInstance().homePageUI.transform.FindChild("Message").gameObject.SetActive(true);
                gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// matchType is set first because its enum name, "friend_pk", is what gets passed to
    /// SmartFox.smartCreateRoom along with modeString.
    /// </summary>
    public void createRoom(string modeString)
    {
        GameFactory.GetInstance().gamePlayModel.matchType = MatchType.friend_pk;
        SmartFox.smartCreateRoom(GameFactory.GetInstance().gamePlayModel.matchType.ToString(), modeString);
    }
}
