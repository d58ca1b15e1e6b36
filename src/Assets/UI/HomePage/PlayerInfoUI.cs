/*
 * Player profile panel with three tabs: battle info, history and follow. showType tracks the
 * visible tab. Every tab switch first calls hide on the current tab and then turns on the new one,
 * so only one section is shown at a time. The back button hides the current tab, resets the
 * toggles to battle info, and returns to the page recorded in playerInfo_before.
 */
using UnityEngine;

public class PlayerInfoUI : MonoBehaviour {

		/// <summary>
		/// These values pick which child section and which view hide turns off.
		/// </summary>
		private enum ShowType
		{
				Battleinfo = 0,
				History = 1,
				Follow = 2,
		}
		private ShowType showType;

		/// <summary>
		/// This view is shown alongside the History section and hidden with it.
		/// </summary>
		public GameObject history_view;
		/// <summary>
		/// This view is shown alongside the Follow section and hidden with it.
		/// </summary>
		public GameObject follow_view;
		Transform title;
    
		void OnEnable ()
		{
				// Each enable loads the head and name from playerModelInfo. So whichever player's
				// data is there when the panel opens is the one shown.
				title = gameObject.transform.FindChild ("Title");
				GameFactory.GetInstance ().initGameObj.GetComponent <InitGame> ().loadHead (GameFactory.GetInstance ().playerModelInfo, title.FindChild ("PlayerData").FindChild ("Head"));
				title.FindChild ("PlayerData").FindChild ("UserName").GetComponent <UILabel> ().text = GameFactory.GetInstance ().playerModelInfo.playerName;
				// The panel always opens on the battle info tab. Only Battleinfo is turned on
				// here. The other sections are expected to be off already, because InfoBack_Button
				// hides the current tab before closing.
				showType = ShowType.Battleinfo;
				gameObject.transform.FindChild ("Battleinfo").gameObject.SetActive (true);
		}
		// Use this for initialization
		void Start ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}

		public void OnActive (GameObject obj)
		{
				switch (obj.name) {
				case "Battleinfo_Toggle":
						// Each tab guards against selecting itself again. Otherwise hide would
						// turn off the section that is meant to stay visible.
						if (showType != ShowType.Battleinfo) {
								hide (showType);
								showType = ShowType.Battleinfo;
								gameObject.transform.FindChild ("Battleinfo").gameObject.SetActive (true);
						}
						break;
				case "History_Toggle":
						if (showType != ShowType.History) {
								hide (showType);
								showType = ShowType.History;
								gameObject.transform.FindChild ("History").gameObject.SetActive (true);
								history_view.SetActive (true);
						}
						break;
				case "Follow_Toggle":
						if (showType != ShowType.Follow) {
								hide (showType);
								showType = ShowType.Follow;
								gameObject.transform.FindChild ("Follow").gameObject.SetActive (true);
								follow_view.SetActive (true);
						}
						break;
				case "InfoBack_Button":
						// The panel can return to three pages. HomePage shows the home page again.
						// Both GamePlay modes show the inner GameUI again. In every case the
						// toggles go back to battle info, to match the tab OnEnable opens. For any
						// other playerInfo_before value, nothing happens and the panel stays open.
						if (GameFactory.GetInstance ().gamePlayModel.playerInfo_before == PageMode.HomePage) {
								hide (showType);
								GameFactory.GetInstance ().homePageUI.SetActive (true);
								gameObject.transform.FindChild ("Battleinfo_Toggle").GetComponent <UIToggle> ().Set (true);
								gameObject.transform.FindChild ("History_Toggle").GetComponent <UIToggle> ().Set (false);
								gameObject.transform.FindChild ("Follow_Toggle").GetComponent <UIToggle> ().Set (false);
								gameObject.SetActive (false);
						} else if (GameFactory.GetInstance ().gamePlayModel.playerInfo_before == PageMode.GamePlay_Free) {
								hide (showType);
								GameFactory.GetInstance ().gameUI.transform.FindChild ("GameUI").gameObject.SetActive (true);
								gameObject.transform.FindChild ("Battleinfo_Toggle").GetComponent <UIToggle> ().Set (true);
								gameObject.transform.FindChild ("History_Toggle").GetComponent <UIToggle> ().Set (false);
								gameObject.transform.FindChild ("Follow_Toggle").GetComponent <UIToggle> ().Set (false);
								gameObject.SetActive (false);
						} else if (GameFactory.GetInstance ().gamePlayModel.playerInfo_before == PageMode.GamePlay_Match) {
								hide (showType);
								GameFactory.GetInstance ().gameUI.transform.FindChild ("GameUI").gameObject.SetActive (true);
								gameObject.transform.FindChild ("Battleinfo_Toggle").GetComponent <UIToggle> ().Set (true);
								gameObject.transform.FindChild ("History_Toggle").GetComponent <UIToggle> ().Set (false);
								gameObject.transform.FindChild ("Follow_Toggle").GetComponent <UIToggle> ().Set (false);
								gameObject.SetActive (false);
						}
						break;
				default:
						break;
				}
		}

		/// <summary>
		/// Turns off the section for the given tab. For History and Follow it also turns off their
		/// matching view.
		/// </summary>
		void hide (ShowType type)
		{
				switch (type) {
				case ShowType.Battleinfo:
						gameObject.transform.FindChild ("Battleinfo").gameObject.SetActive (false);
						break;
				case ShowType.History:
						gameObject.transform.FindChild ("History").gameObject.SetActive (false);
						history_view.SetActive (false);
						break;
				case ShowType.Follow:
						gameObject.transform.FindChild ("Follow").gameObject.SetActive (false);
						follow_view.SetActive (false);
						break;
				default:
						break;
				}
		}
}
