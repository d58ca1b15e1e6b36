/*
 * Matching screen driven by roomModel.roomType each frame. Mathing spins the two rings, Null ends
 * matching, and any other value loads the opponent's head and, after a one-second wait, moves on.
 * OnEnable loads the player's head, resets both ring rotations and sets roomType to Mathing, so
 * other states come only from changes made elsewhere. After the wait, hb_room and activity_room go
 * straight to the game UI with mode "1", while gold_room and yb_room open SelectMode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MatchingUI : MonoBehaviour {
	// Use this for initialization
	void OnEnable()
	{
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().loadHead(GameFactory.GetInstance().playerModel, gameObject.transform.FindChild("MyHead"));
        // The YellowPointBig frame stays visible on the opponent slot until the opponent's head is
        // loaded.
        gameObject.transform.FindChild("HeadRound").FindChild("OtherHead").FindChild("YellowPointBig").gameObject.SetActive(true);//显示头像框
        gameObject.transform.FindChild("HeadRound").rotation = Quaternion.Euler(new Vector3(0,0,0));
        gameObject.transform.FindChild("PointRound").rotation = Quaternion.Euler(new Vector3(0, 0, 0));
		GameFactory.GetInstance ().roomModel.roomType = MatchType.Mathing;
	}

	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Null means matching ended without a room: an activity room quits the application, and
		// any other match type returns to Message.
		if(GameFactory.GetInstance().roomModel.roomType == MatchType.Null)
        {
            if (GameFactory.GetInstance().gamePlayModel.matchType == MatchType.activity_room)
            {
                Application.Quit();
            }
            else
            {
                GameFactory.GetInstance().homePageUI.transform.FindChild("Message").gameObject.SetActive(true);
                gameObject.SetActive(false);
            }
        }
		else if(GameFactory.GetInstance().roomModel.roomType == MatchType.Mathing)
        {
            // The rings turn in opposite directions at 60 and 70 degrees per second; scaling by
            // deltaTime keeps the speed independent of frame rate.
            gameObject.transform.FindChild("HeadRound").Rotate(new Vector3(0, 0, 1), 60 * Time.deltaTime);
            gameObject.transform.FindChild("PointRound").Rotate(new Vector3(0, 0, 1), -70 * Time.deltaTime);
        }
		else
		{
			// matchOtherMessage is cleared after loading, so the opponent's head loads once each
			// time the flag is raised.
			if(GameFactory.GetInstance().gamePlayModel.matchOtherMessage)
			{
				GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().loadHead(GameFactory.GetInstance().playerModelAnother, gameObject.transform.FindChild("HeadRound").FindChild("OtherHead"));
                gameObject.transform.FindChild("HeadRound").FindChild("OtherHead").FindChild("YellowPointBig").gameObject.SetActive(false);
                GameFactory.GetInstance().gamePlayModel.matchOtherMessage = false;
			}
			StartCoroutine (waitClose());
		}
	}
	
	IEnumerator waitClose()
	{
		yield return new WaitForSeconds (1);
        if (GameFactory.GetInstance().gamePlayModel.matchType == MatchType.hb_room || GameFactory.GetInstance().gamePlayModel.matchType == MatchType.activity_room)
        {
            // These match types never pass through SelectMode, so the mode is fixed to "1" here.
            GameFactory.GetInstance().playerModel.gameMode = "1";
            GameFactory.GetInstance().gameUI.SetActive(true);
            GameFactory.GetInstance().homePageUI.SetActive(false);
            GameFactory.GetInstance().scrollView.transform.FindChild("Room").gameObject.SetActive(false);
        }
        else if (GameFactory.GetInstance().gamePlayModel.matchType == MatchType.gold_room || GameFactory.GetInstance().gamePlayModel.matchType == MatchType.yb_room)
        {
            GameFactory.GetInstance().homePageUI.transform.FindChild("SelectMode").gameObject.SetActive(true);
            gameObject.SetActive(false);
        }
	}

    public void hideExitButton()
    {
        gameObject.transform.FindChild("ExitMatch_Button").gameObject.SetActive(false);
    }
}
