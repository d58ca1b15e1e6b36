/*
 * Polls gamePlayModel.againResultBool each frame and clears it when it is seen. An againGame of 0
 * opens the OhterExitAgainGame panel. Any other value copies winnerUsercode into changeUserCode
 * and switches from gameoverUI back to gameUI.
 */
using UnityEngine;

public class WaitPlayerSelectAgainGame : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(GameFactory.GetInstance().gamePlayModel.againResultBool){
			GameFactory.GetInstance().gamePlayModel.againResultBool=false;
			if(GameFactory.GetInstance().gamePlayModel.againGame==0){
				GameFactory.GetInstance().gameoverUI.transform.FindChild("OhterExitAgainGame").gameObject.SetActive(true);
				gameObject.SetActive(false);
			}else{
				GameFactory.GetInstance().gamePlayModel.changeUserCode=GameFactory.GetInstance().gamePlayModel.winnerUsercode;
				GameFactory.GetInstance().gameUI.SetActive(true);
				GameFactory.GetInstance().gameoverUI.SetActive(false);
			}
		}
	}
}
