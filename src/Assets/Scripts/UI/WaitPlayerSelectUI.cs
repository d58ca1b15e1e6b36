using UnityEngine;

public class WaitPlayerSelectUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Clear the flag before switching panels so the return is handled only once.
		if(GameFactory.GetInstance().gamePlayModel.returnMode){
			GameFactory.GetInstance().gamePlayModel.returnMode=false;
			GameFactory.GetInstance().homePageUI.transform.FindChild("GameModeShow").gameObject.SetActive(true);
			gameObject.SetActive(false);
		}
	}
}
