/*
 * Shows a notice of the game mode for two seconds, then switches from the home UI to the game UI.
 * On enable it compares the player's chosen mode with gamePlayModel.gameMode. When they agree,
 * ModeTip gets that mode's title and its gold or silver cost for the current matchType; otherwise
 * it gets StringConfig.gameModeAtypism. Update counts time down and, once it is no longer
 * positive, activates gameUI and hides homePageUI and the scroll view's Room child.
 */
using UnityEngine;

public class GameModeShow : MonoBehaviour
{
    /// <summary>
    /// Seconds left before the switch; reset to 2 in OnEnable so every showing waits the full
    /// delay.
    /// </summary>
    private float time = 2;

    void OnEnable()
    {
        // Equals is called on playerModel.gameMode, so that value must not be null.
        if (GameFactory.GetInstance().playerModel.gameMode.Equals(GameFactory.GetInstance().gamePlayModel.gameMode))
        {
            // Only "1", "3" and "5" set the text. Any other agreeing value, or a matchType other
            // than gold_room or yb_room, leaves ModeTip with its previous text.
            switch (GameFactory.GetInstance().gamePlayModel.gameMode)
            {
                case "1":
                    if (GameFactory.GetInstance().gamePlayModel.matchType == MatchType.gold_room)
                    {
                        gameObject.transform.FindChild("ModeTip").GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["1"].gold_title + StringConfig.choose_gameMode + GameFactory.GetInstance().gameTypeModelDic["1"].expendGold + ")";
                    }
                    else if (GameFactory.GetInstance().gamePlayModel.matchType == MatchType.yb_room)
                    {
                        gameObject.transform.FindChild("ModeTip").GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["1"].yb_title + StringConfig.choose_gameMode + GameFactory.GetInstance().gameTypeModelDic["1"].expendSilver + ")";
                    }
                    break;
                case "3":
                    if (GameFactory.GetInstance().gamePlayModel.matchType == MatchType.gold_room)
                    {
                        gameObject.transform.FindChild("ModeTip").GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["3"].gold_title + StringConfig.choose_gameMode + GameFactory.GetInstance().gameTypeModelDic["3"].expendGold + ")";
                    }
                    else if (GameFactory.GetInstance().gamePlayModel.matchType == MatchType.yb_room)
                    {
                        gameObject.transform.FindChild("ModeTip").GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["3"].yb_title + StringConfig.choose_gameMode + GameFactory.GetInstance().gameTypeModelDic["3"].expendSilver + ")";
                    }
                    break;
                case "5":
                    if (GameFactory.GetInstance().gamePlayModel.matchType == MatchType.gold_room)
                    {
                        gameObject.transform.FindChild("ModeTip").GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["5"].gold_title + StringConfig.choose_gameMode + GameFactory.GetInstance().gameTypeModelDic["5"].expendGold + ")";
                    }
                    else if (GameFactory.GetInstance().gamePlayModel.matchType == MatchType.yb_room)
                    {
                        gameObject.transform.FindChild("ModeTip").GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["5"].yb_title + StringConfig.choose_gameMode + GameFactory.GetInstance().gameTypeModelDic["5"].expendSilver + ")";
                    }
                    break;
            }
        }
        else
        {
            gameObject.transform.FindChild("ModeTip").GetComponent<UILabel>().text = StringConfig.gameModeAtypism;
        }

        time = 2;
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (time > 0)
        {
            time -= Time.deltaTime;
        }
        else
        {
            // ChooseMode finds this panel under homePageUI, so hiding homePageUI also deactivates
            // it in the hierarchy and its Update stops.
            GameFactory.GetInstance().gameUI.SetActive(true);
            GameFactory.GetInstance().homePageUI.SetActive(false);
			GameFactory.GetInstance().scrollView.transform.FindChild ("Room").gameObject.SetActive (false);
        }
    }
}
