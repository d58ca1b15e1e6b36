/*
 * Shows the player's battle-record panel. Enabling the panel asks the server for the player's
 * fight data when a network connection and a network login both exist; otherwise it shows the
 * cannot-connect message. Update then polls gamePlayModel.battleinfoBool on every frame. Once the
 * flag turns true, Update clears it and copies the stats from playerModelInfo into the child
 * labels and progress bars, so the panel is filled once each time the flag is raised.
 */
using UnityEngine;

public class BattleinfoUI : MonoBehaviour {//战绩面板
    public GameObject playerInfo;  
    void OnEnable()
    {
        // Both a live network and a network login are required. If either is missing, no request
        // is sent and the cannot-connect path runs instead.
        if (GameStatus.NetWorkStatus() && GameFactory.GetInstance().gamePlayModel.loginNetWork)
        {
            GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showWaitSmartCallBack();
            // The request carries the player's uid under the "userName" parameter, and the wait
            // indicator is shown just before it is sent.
            SmartFox.smartServer("user_fight_data", string.Empty, "userName", GameFactory.GetInstance().playerModelInfo.uid);
        }
        else
        {
            GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
        }
    }

    void Start()
    {

    }

    void Update()
    {
        // The flag is cleared first, so the labels are written once per raise rather than on every
        // frame.
        if (GameFactory.GetInstance().gamePlayModel.battleinfoBool == true)//战绩信息
        {

            GameFactory.GetInstance().gamePlayModel.battleinfoBool = false;
            gameObject.transform.FindChild("AllPro").FindChild("Num_Label").GetComponent<UILabel>().text = GameFactory.GetInstance().playerModelInfo.comprehensive.ToString();
            // Rates are fractions. A win_rate of 0.625 shows as (int)62.5, giving "62%" because
            // the value is truncated rather than rounded, and it sets the bar to 0.625.
            // run_away_rate works the same way.
            gameObject.transform.FindChild("WinPro").FindChild("Num_Label").GetComponent<UILabel>().text = (int)(GameFactory.GetInstance().playerModelInfo.win_rate * 100) + "%";
            gameObject.transform.FindChild("WinPro").GetComponent<UIProgressBar>().value = (float)GameFactory.GetInstance().playerModelInfo.win_rate;
            gameObject.transform.FindChild("EscapePro").FindChild("Num_Label").GetComponent<UILabel>().text = (int)(GameFactory.GetInstance().playerModelInfo.run_away_rate * 100) + "%";
            gameObject.transform.FindChild("EscapePro").GetComponent<UIProgressBar>().value = (float)GameFactory.GetInstance().playerModelInfo.run_away_rate;
            gameObject.transform.FindChild("ScenePro").FindChild("Num_Label").GetComponent<UILabel>().text = GameFactory.GetInstance().playerModelInfo.total_number.ToString();
            #region 团队信息
            // An empty circle name hides both team labels. Otherwise the name is shown, and the
            // post label reads member when if_captain is 0 or captain when it is 1. Any other
            // value leaves the post label's previous text.
            if (GameFactory.GetInstance().playerModelInfo.circleName.Equals(string.Empty))
            {
                playerInfo.transform.FindChild("Title").FindChild("Group_Name_Label").gameObject.SetActive(false);
                playerInfo.transform.FindChild("Title").FindChild("Group_Post_Label").gameObject.SetActive(false);
            }
            else
            {
                playerInfo.transform.FindChild("Title").FindChild("Group_Name_Label").gameObject.SetActive(true);
                playerInfo.transform.FindChild("Title").FindChild("Group_Name_Label").GetComponent<UILabel>().text = GameFactory.GetInstance().playerModelInfo.circleName;
                playerInfo.transform.FindChild("Title").FindChild("Group_Post_Label").gameObject.SetActive(true);
                if (GameFactory.GetInstance().playerModelInfo.if_captain == 0)
                {
                    playerInfo.transform.FindChild("Title").FindChild("Group_Post_Label").GetComponent<UILabel>().text = StringConfig.member;
                }
                if (GameFactory.GetInstance().playerModelInfo.if_captain == 1)
                {
                    playerInfo.transform.FindChild("Title").FindChild("Group_Post_Label").GetComponent<UILabel>().text = StringConfig.captain;
                }
            }
            #endregion
            // The three counters are shown as "X " followed by the count, for example "X 3".
            gameObject.transform.FindChild("ZhaQing").FindChild("Num_Label").GetComponent<UILabel>().text = "X " + GameFactory.GetInstance().playerModelInfo.zhaqing;
            gameObject.transform.FindChild("JieQing").FindChild("Num_Label").GetComponent<UILabel>().text = "X " + GameFactory.GetInstance().playerModelInfo.jieqing;
            gameObject.transform.FindChild("SanLianSheng").FindChild("Num_Label").GetComponent<UILabel>().text = "X " + GameFactory.GetInstance().playerModelInfo.three_win_streak;
        }
    }
}
