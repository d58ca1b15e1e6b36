/*
 * Menu dialog shown during a match. It offers to give up or to go on playing.
 */
using UnityEngine;

public class GameGiveUpUI : MonoBehaviour {
		// Use this for initialization
		void Start ()
		{
	
		}
	
		void OnEnable ()
		{
				// The button label follows the same condition OnActive uses. When online it reads
				// as give up; when offline it offers to go back to the home page.
				if (GameStatus.NetWorkStatus () && GameFactory.GetInstance ().gamePlayModel.loginNetWork) {
						transform.FindChild ("GiveUp_Button").FindChild ("Label").GetComponent <UILabel> ().text = StringConfig.giveUp;
				} else {
						transform.FindChild ("GiveUp_Button").FindChild ("Label").GetComponent <UILabel> ().text = StringConfig.backHomePage;
				}
		}
		// Update is called once per frame
		void Update ()
		{
	
		}
	
		public void OnActive (GameObject obj)
		{
				switch (obj.name) {
				case "GiveUp_Button":
						if (GameStatus.NetWorkStatus () && GameFactory.GetInstance ().gamePlayModel.loginNetWork) {
								// The wait overlay is shown before the request goes out. The
								// server's reply is handled elsewhere.
								GameFactory.GetInstance ().initGameObj.GetComponent<InitGame> ().showWaitSmartCallBack ();
								// The inner GameUI child is turned back on before the root is
								// hidden. This way it is active the next time gameUI is shown.
								GameFactory.GetInstance ().gameUI.transform.FindChild ("GameUI").gameObject.SetActive (true);
								GameFactory.GetInstance ().gameUI.SetActive (false);
								// The room is named here by roomModel.roomNumber, while the local
								// uid is sent as loser_user_id.
								SmartFox.smartServer ("give_up", GameFactory.GetInstance ().roomModel.roomNumber, "loser_user_id", GameFactory.GetInstance ().playerModel.uid.ToString ());
						} else {
								// Offline, the match is left locally with no request sent. The
								// game screen is hidden, the home page is shown, and the
								// cannot-connect notice appears.
								GameFactory.GetInstance ().gameUI.transform.FindChild ("GameUI").gameObject.SetActive (true);
								GameFactory.GetInstance ().gameUI.SetActive (false);
								GameFactory.GetInstance ().homePageUI.SetActive (true);
								GameFactory.GetInstance ().initGameObj.GetComponent<InitGame> ().cannotConnect ();
								gameObject.SetActive (false);
						}
						break;
				case "GoOnGame_Button":
						// Going on hides BombBox and closes the menu through OnClick's coroutine.
						// It also shows the menu button again and clears isMenu, so OnClick treats
						// the menu as closed before SetAction runs.
						GameFactory.GetInstance ().gameUI.transform.FindChild ("GameUI").gameObject.SetActive (true);
						GameFactory.GetInstance ().gameUI.transform.FindChild ("GameUI").FindChild ("BombBox").gameObject.SetActive (false);
						StartCoroutine (OnClick.instance.CloseMenu ());
						OnClick.instance.menu_Button.SetActive (true);
						OnClick.instance.isMenu = false;
						OnClick.instance.SetAction ();
						gameObject.SetActive (false);
						break;
				default:
						break;
				}
		}
}
