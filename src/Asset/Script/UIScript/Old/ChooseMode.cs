/*
 * Drives a panel offering three game modes, keyed "1", "3" and "5" in gameTypeModelDic. On each
 * enable it finds its child objects once and resets the toggles to the first mode, also writing
 * "1" into playerModel.gameMode. It then builds each label from the gold or silver title and cost
 * for the current matchType, and swaps a mode's button for its Stop twin when the player's balance
 * is below that cost. Update shows the countdown in gamePlayModel.modeCountDown and leaves for
 * GameModeShow when returnMode is raised before a pick. UIActive handles a pick and moves on to
 * WaitPlayerSelect.
 */
using UnityEngine;

public class ChooseMode : MonoBehaviour
{
    /// <summary>
    /// Set after the first enable so the child lookups run only once; the cached references are
    /// reused on every later enable.
    /// </summary>
    private bool init;

    private GameObject mode1;
    private GameObject mode2;
    private GameObject mode3;
    private GameObject mode1_label;
    private GameObject mode2_label;
    private GameObject mode3_label;
    private GameObject mode2_Stop;
    private GameObject mode3_Stop;
    private GameObject countDown;


    /// <summary>
    /// True once UIActive has handled a mode button, which stops Update from acting on returnMode
    /// after a choice; cleared on every enable.
    /// </summary>
    private bool click;

    void OnEnable()
    {
        if (!init)
        {
            mode1 = gameObject.transform.FindChild("Mode1").gameObject;
            mode2 = gameObject.transform.FindChild("Mode2").gameObject;
            mode3 = gameObject.transform.FindChild("Mode3").gameObject;
            mode1_label = gameObject.transform.FindChild("Mode1_Label").gameObject;
            mode2_label = gameObject.transform.FindChild("Mode2_Label").gameObject;
            mode3_label = gameObject.transform.FindChild("Mode3_Label").gameObject;
            mode2_Stop = gameObject.transform.FindChild("Mode2_Stop").gameObject;
            mode3_Stop = gameObject.transform.FindChild("Mode3_Stop").gameObject;
            countDown = gameObject.transform.FindChild("CountDown").gameObject;
            init = true;
        }
        click = false;
        mode1.GetComponent<UIToggle>().startsActive = true;

        //设置默认选中第一项
		mode1.GetComponent<UIToggle>().Set(true);
        mode2.GetComponent<UIToggle>().Set(false);
        mode3.GetComponent<UIToggle>().Set(false);

        // The default choice is stored even if the player never clicks, so playerModel.gameMode
        // stays "1" until UIActive overwrites it.
        GameFactory.GetInstance().playerModel.gameMode = "1";

        // Label text is title + StringConfig.choose_gameMode + cost + ")". For a gold room with
        // expendGold "100" it ends in "100)". For any matchType other than gold_room or yb_room,
        // no label or button state is changed here.
        if (GameFactory.GetInstance().gamePlayModel.matchType == MatchType.gold_room)
        {
            mode1_label.GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["1"].gold_title + StringConfig.choose_gameMode + GameFactory.GetInstance().gameTypeModelDic["1"].expendGold + ")";
        }
        else if (GameFactory.GetInstance().gamePlayModel.matchType == MatchType.yb_room)
        {
            mode1_label.GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["1"].yb_title + StringConfig.choose_gameMode + GameFactory.GetInstance().gameTypeModelDic["1"].expendSilver + ")";
        }
        if (GameFactory.GetInstance().gamePlayModel.matchType == MatchType.gold_room)
        {
            mode2_label.GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["3"].gold_title + StringConfig.choose_gameMode + GameFactory.GetInstance().gameTypeModelDic["3"].expendGold + ")";

            // Costs are stored as strings and parsed here. With gold 80 and expendGold "100" the
            // test fails, so mode2 is hidden and mode2_Stop shown. int.Parse throws on non-numeric
            // text, which would end OnEnable early.
            if (GameFactory.GetInstance().playerModel.gold >= int.Parse(GameFactory.GetInstance().gameTypeModelDic["3"].expendGold))
            {
                mode2.SetActive(true);
                mode2_Stop.SetActive(false);
            }
            else
            {
                mode2.SetActive(false);
                mode2_Stop.SetActive(true);
            }
        }
        else if (GameFactory.GetInstance().gamePlayModel.matchType == MatchType.yb_room)
        {
            mode2_label.GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["3"].yb_title + StringConfig.choose_gameMode + GameFactory.GetInstance().gameTypeModelDic["3"].expendSilver + ")";

            // Same affordability test for silver rooms, comparing playerModel.silver with
            // expendSilver.
            if (GameFactory.GetInstance().playerModel.silver >= int.Parse(GameFactory.GetInstance().gameTypeModelDic["3"].expendSilver))
            {
                mode2.SetActive(true);
                mode2_Stop.SetActive(false);
            }
            else
            {
                mode2.SetActive(false);
                mode2_Stop.SetActive(true);
            }
        }

        // Mode3 repeats the mode2 steps using entry "5".
        if (GameFactory.GetInstance().gamePlayModel.matchType == MatchType.gold_room)
        {
            mode3_label.GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["5"].gold_title + StringConfig.choose_gameMode + GameFactory.GetInstance().gameTypeModelDic["5"].expendGold + ")";
            if (GameFactory.GetInstance().playerModel.gold >= int.Parse(GameFactory.GetInstance().gameTypeModelDic["5"].expendGold))
            {
                mode3.SetActive(true);
                mode3_Stop.SetActive(false);
            }
            else
            {
                mode3.SetActive(false);
                mode3_Stop.SetActive(true);
            }
        }

        else if (GameFactory.GetInstance().gamePlayModel.matchType == MatchType.yb_room)
        {
            mode3_label.GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["5"].yb_title + StringConfig.choose_gameMode + GameFactory.GetInstance().gameTypeModelDic["5"].expendSilver + ")";
            if (GameFactory.GetInstance().playerModel.silver >= int.Parse(GameFactory.GetInstance().gameTypeModelDic["5"].expendSilver))
            {
                mode3.SetActive(true);
                mode3_Stop.SetActive(false);
            }
            else
            {
                mode3.SetActive(false);
                mode3_Stop.SetActive(true);
            }
        }

        // Restarts the shared countdown at 5 seconds each time the panel opens.
        GameFactory.GetInstance().gamePlayModel.modeCountDown = 5f;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The cast truncates toward zero, so 4.7 seconds left shows "4s", and the label reads "0s"
        // once the value drops below 1.
        countDown.GetComponent<UILabel>().text = (int)GameFactory.GetInstance().gamePlayModel.modeCountDown + "s";

        // Decrementing stops once the value is no longer positive. The last step can leave it
        // slightly negative, for example -0.01, which still casts to 0 and shows "0s".
        if (GameFactory.GetInstance().gamePlayModel.modeCountDown > 0)
        {
            GameFactory.GetInstance().gamePlayModel.modeCountDown -= Time.deltaTime;
        }

        // returnMode is consumed by resetting it to false before switching panels, so it acts once
        // per raise; it is ignored after a click.
        if (GameFactory.GetInstance().gamePlayModel.returnMode && !click)
        {
            GameFactory.GetInstance().gamePlayModel.returnMode = false;
            GameFactory.GetInstance().homePageUI.transform.FindChild("GameModeShow").gameObject.SetActive(true);
            gameObject.SetActive(false);
        }
    }

    //游戏模式选择界面按钮响应
    public void UIActive(GameObject obj)
    {
        // Mode1 sends "1", Mode2 "3" and Mode3 "5", matching the gameTypeModelDic keys used for
        // the labels. The value is sent as the "mode_value" user variable and stored in
        // playerModel.gameMode, then WaitPlayerSelect replaces this panel. Any other name does
        // nothing.
        switch (obj.name)
        {
            case "Mode1": //新手模式
                click = true;
                SmartFox.addUserVariable("mode_value", "1");
                GameFactory.GetInstance().playerModel.gameMode = "1";
                GameFactory.GetInstance().homePageUI.transform.FindChild("WaitPlayerSelect").gameObject.SetActive(true);
                gameObject.SetActive(false);
                break;
            case "Mode2": //竞技模式
                click = true;
                SmartFox.addUserVariable("mode_value", "3");
                GameFactory.GetInstance().playerModel.gameMode = "3";
                GameFactory.GetInstance().homePageUI.transform.FindChild("WaitPlayerSelect").gameObject.SetActive(true);
                gameObject.SetActive(false);
                break;
            case "Mode3": //精英模式
                click = true;
                SmartFox.addUserVariable("mode_value", "5");
                GameFactory.GetInstance().playerModel.gameMode = "5";
                GameFactory.GetInstance().homePageUI.transform.FindChild("WaitPlayerSelect").gameObject.SetActive(true);
                gameObject.SetActive(false);
                break;
        }
    }
}
