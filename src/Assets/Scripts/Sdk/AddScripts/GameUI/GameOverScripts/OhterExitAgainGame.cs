/*
 * Waits three seconds after being enabled, then shows gameoverUI's Success child if winnerUsercode
 * matches the player's uid, or its Fail child if not, and hides itself. OnEnable resets the timer,
 * so each activation waits again.
 */
using UnityEngine;

public class OhterExitAgainGame : MonoBehaviour {
	private float showTime=3;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//时间到判断输赢
		if(showTime>0){
			showTime-=Time.deltaTime;
		}else{
			if(GameFactory.GetInstance().gamePlayModel.winnerUsercode.Equals(GameFactory.GetInstance().playerModel.uid)){
				GameFactory.GetInstance().gameoverUI.transform.FindChild("Success").gameObject.SetActive(true);
				gameObject.SetActive(false);
			}else{
				GameFactory.GetInstance().gameoverUI.transform.FindChild("Fail").gameObject.SetActive(true);
				gameObject.SetActive(false);
			}
		}
	}
	
	void OnEnable(){
		showTime=3;
	}
}
