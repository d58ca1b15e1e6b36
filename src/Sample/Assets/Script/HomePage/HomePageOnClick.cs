/*
 * Routes home page button clicks by the clicked object's name and drives matchmaking. Before any
 * server request, UIActive checks the network and the server login. It then sets the coin mode and
 * button in the shared GamePlayModel and asks the SmartFox extension for gold and yb info. The
 * match methods join a room named after a MatchType value, record that type, and swap the Message
 * panel for the Matching panel. Purchase and exit buttons call methods on the current Android
 * activity through UnityPlayer.
 */
using UnityEngine;

/// <summary>
/// 处理函数
/// </summary>
public class HomePageOnClick : MonoBehaviour
{
    /// <summary>
    /// Sibling panels found in Start; the match methods and ExitMatch_Button need Start to have run
    /// first.
    /// </summary>
    GameObject message;
    GameObject matching;

    void Start () {
        message = transform.parent.Find("Message").gameObject;
        matching = transform.parent.Find("Matching").gameObject;
}
    /// <summary>
    /// Dispatch keys are GameObject names, so a renamed button falls to the default case, which
    /// does nothing.
    /// </summary>
    public void UIActive(GameObject obj)
    {
        switch (obj.name)
        {
            case "Gold_Add":
                // Test mode skips the purchase and opens a free game directly by setting gameMode
                // to "0" and swapping the home UI for the game UI.
                if (GameFactory.GetInstance().gameTest)
                {
                    GameFactory.GetInstance().playerType = PlayerType.Free;
                    GameFactory.GetInstance().gamePlayModel.gameMode = "0";
                    GameFactory.GetInstance().homePageUI.SetActive(false);
                    GameFactory.GetInstance().gameUI.SetActive(true);
                }
                else
                {
                    buyGoldToAPP();
                }
                break;
            case "Silver_Add":
                // Silver_Add and Rule_Button are accepted but do nothing.
                break;
            case "Head_Button":
                // Both the device network and the server login must be up; otherwise InitGame's
                // cannotConnect is called.
                if (GameStatus.NetWorkStatus() && GameFactory.GetInstance().gamePlayModel.loginNetWork)
                {
                    // Both fields now refer to the same PlayerModel object, so edits made through
                    // playerModelInfo change the player's own model.
                    GameFactory.GetInstance().playerModelInfo = GameFactory.GetInstance().playerModel;
                    GameFactory.GetInstance().otherUI.SetActive(true);
                    GameFactory.GetInstance().otherUI.transform.Find("PlayerInfo").gameObject.SetActive(true);
                    GameFactory.GetInstance().gamePlayModel.playerInfo_before = PageMode.HomePage;
                    GameFactory.GetInstance().scrollView.transform.Find("Room").gameObject.SetActive(false);
                    GameFactory.GetInstance().homePageUI.SetActive(false);
                }
                else
                {
                    GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
                }
                break;
            case "GoldGame_Button":
                if (GameStatus.NetWorkStatus() && GameFactory.GetInstance().gamePlayModel.loginNetWork)
                {
                    // Records which coin cost and which button started the action, so that state
                    // is in place before the get_gold_and_yb_Info request goes out.
                    GameFactory.GetInstance().gamePlayModel.gameNeedCoin = GameNeedCoin.GoldMode1;
                    GameFactory.GetInstance().gamePlayModel.useCoinButton = UseCoinButton.GoldGame_Button;
                    SmartFox.smartExtension("get_gold_and_yb_Info", string.Empty, string.Empty);
                }
                else
                {
                    GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
                }
                break;
            case "SilverGame_Button":
                if (GameStatus.NetWorkStatus() && GameFactory.GetInstance().gamePlayModel.loginNetWork)
                {
                    GameFactory.GetInstance().gamePlayModel.gameNeedCoin = GameNeedCoin.SilverMode1;
                    GameFactory.GetInstance().gamePlayModel.useCoinButton = UseCoinButton.SilverGame_Button;
                    SmartFox.smartExtension("get_gold_and_yb_Info", string.Empty, string.Empty);
                }
                else
                {
                    GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
                }
                break;
            case "HBGame_Button":
                if (GameStatus.NetWorkStatus() && GameFactory.GetInstance().gamePlayModel.loginNetWork)
                {
                    GameFactory.GetInstance().gamePlayModel.gameNeedCoin = GameNeedCoin.HongBaoMode;
                    GameFactory.GetInstance().gamePlayModel.useCoinButton = UseCoinButton.HongBaoGame_Button;
                    SmartFox.smartExtension("get_gold_and_yb_Info", string.Empty, string.Empty);
                }
                else
                {
                    GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
                }
                break;
            case "MyRoom_Button":
                // Switches the home page from the Message panel to the FriendPK panel without any
                // network check.
                GameFactory.GetInstance().homePageUI.transform.Find("Message").gameObject.SetActive(false);
                GameFactory.GetInstance().homePageUI.transform.Find("FriendPK").gameObject.SetActive(true);
                break;
            case "Exit_Button":
                // Calls OnFinsh on the current Android activity, so this path needs the Android
                // player.
                AndroidJavaClass _ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject _ajo = _ajc.GetStatic<AndroidJavaObject>("currentActivity");
                _ajo.Call("OnFinsh");
                break;
            case "Rule_Button":
                break;
            case "ExitMatch_Button":
                // Marks match_state as "1" in the user variable before leaving. It then quits the
                // application when activity_hb is set; otherwise it returns to the message panel
                // and rejoins the lobby room.
                SmartFox.addUserVariable("match_state","1");
                if (GameFactory.GetInstance().activity_hb)
                {
                    Application.Quit();
                }
                else
                {
                    message.SetActive(true);
                    matching.SetActive(false);
                    SmartFox.smartJoinReconnectRoom("lobby");
                }
                break;
            default:
                break;
        }
    }
    //匹配金币房
    public void matchGold()
    {
        // The room name is the enum name, here gold_room; matchType is stored after the join call
        // is made.
        SmartFox.smartJoinRoom(MatchType.gold_room.ToString());
        GameFactory.GetInstance().gamePlayModel.matchType = MatchType.gold_room;
        message.SetActive(false);
        matching.SetActive(true);
    }
    //匹配银币房
    public void matchSilver()
    {
        SmartFox.smartJoinRoom(MatchType.yb_room.ToString());
        GameFactory.GetInstance().gamePlayModel.matchType = MatchType.yb_room;
        message.SetActive(false);
        matching.SetActive(true);
    }
    //匹配红包场
    public void matchHongBao()
    {
        SmartFox.smartJoinRoom(MatchType.hb_room.ToString());
        GameFactory.GetInstance().gamePlayModel.matchType = MatchType.hb_room;
        message.SetActive(false);
        matching.SetActive(true);
    }
    //匹配活动红包场
    public void matchActivityHongBao()
    {
        SmartFox.smartJoinRoom(MatchType.activity_room.ToString());
        GameFactory.GetInstance().gamePlayModel.matchType = MatchType.activity_room;
        message.SetActive(false);
        matching.SetActive(true);
    }
    public void moreUIClose()
    {
        // Hides More only when its x scale is exactly 0, so a panel that is still scaled open
        // stays active.
        if (GameFactory.GetInstance().homePageUI.transform.Find("Message").Find("More").localScale.x==0)
        {
            GameFactory.GetInstance().homePageUI.transform.Find("Message").Find("More").gameObject.SetActive(false);
        }
    }
    //购买金币调用APP方法
    public void buyGoldToAPP()
    {
        // Gets the current Android activity exposed by UnityPlayer and invokes its buyGoldToAPP
        // method; buyVIPToAPP does the same with its own method name.
        AndroidJavaClass amc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject curActivity = amc.GetStatic<AndroidJavaObject>("currentActivity");
        curActivity.Call("buyGoldToAPP");
    }
    public void buyVIPToAPP()
    {
        AndroidJavaClass amc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject curActivity = amc.GetStatic<AndroidJavaObject>("currentActivity");
        curActivity.Call("buyVIPToAPP");
    }
}
