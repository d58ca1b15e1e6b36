using UnityEngine;

public class BuyGoldUI : MonoBehaviour {
		
		// Use this for initialization
		void Start ()
		{
	
		}
	
		
		// Update is called once per frame
		void Update ()
		{
		}
		
		/// <summary>
		/// Back only hides this panel; Buy goes through the home page's click handler, found by
		/// child name.
		/// </summary>
		public void OnActive (GameObject obj)
		{
				switch (obj.name) {
				case "Back_Button":
						gameObject.SetActive (false);
						break;
				case "Buy_Button":
						GameFactory.GetInstance ().homePageUI.transform.FindChild ("HomePageOnClick").GetComponent <HomePageOnClick> ().buyGoldToAPP ();
						break;
				default:
						break;
				}
		}
}
