/*
 * Home screen. While login or network status is down, it calls InitGame.cannotConnect at most once
 * every 10 seconds, using time as a cooldown. OnEnable zeroes the cooldown so the first failing
 * check fires at once, shows Room and hides CreateRoom.
 */
using UnityEngine;

public class HomePageUI : MonoBehaviour
{

    private float time;

    // Use this for initialization
    void Start()
    {
        if (GameFactory.GetInstance().testLog)
        {
			// In test builds a fixed suffix is appended to the version label.
			transform.FindChild("Room").FindChild("Title_Bg").FindChild("Verson_Label").GetComponent<UILabel>().text += "内部测试版本";
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!GameFactory.GetInstance().gamePlayModel.loginNetWork || !GameStatus.NetWorkStatus())
        {
            if (time <= 0)
            {
                time = 10;
                GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
            }
        }

        if (time > 0)
        {
            time -= Time.deltaTime;
        }
    }

    void OnEnable()
    {
        time = 0;
		gameObject.transform.FindChild ("Room").gameObject.SetActive (true);
        gameObject.transform.FindChild("CreateRoom").gameObject.SetActive(false);
    }
}
