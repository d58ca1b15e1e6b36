/*
 * Shows the sound and line preferences stored in GameStatus on two toggle buttons, where 0 means
 * off and any other value means on. A click flips a preference by restyling its button and saving
 * the new value.
 */
using UnityEngine;

public class Setting : MonoBehaviour {

	public GameObject blackBottom;
	public GameObject soundBtn;
	public GameObject lineBtn;

	// Use this for initialization
	void OnEnable () {
		if(GameStatus.getSound() == 0){
			soundOff();
		}else{
			soundOn();
		}
		if(GameStatus.getLine() == 0){
			lineHide();
		}else{
			lineShow();
		}
	}

	/// <summary>
	/// GoOnButton closes this panel and its black backdrop; SurrenderButton does nothing here.
	/// </summary>
	void UIActive(GameObject obj){
		switch(obj.name){
		case "Sound" :
			if(GameStatus.getSound() == 0){
				soundOn();
				GameStatus.setSound(1);
			}else{
				soundOff();
				GameStatus.setSound(0);
			}
			break;
		case "Line" :
			if(GameStatus.getLine() == 0){
				lineShow();
				GameStatus.setLine(1);
			}else{
				lineHide();
				GameStatus.setLine(0);
			}
			break;
		case "GoOnButton" :
			gameObject.SetActive(false);
			blackBottom.SetActive(false);
			break;
		case "SurrenderButton" :
			break;
		}
	}

	/// <summary>
	/// On uses an orange label with the "righton" sprite, and off uses a grey label with "right".
	/// </summary>
	void soundOn(){
		soundBtn.transform.FindChild("Label").GetComponent<UILabel>().color = new Color32(244,159,24,255);
		soundBtn.transform.GetComponent<UIButton>().normalSprite = "righton";
	}

	void soundOff(){
		soundBtn.transform.FindChild("Label").GetComponent<UILabel>().color = new Color32(181,181,181,255);
		soundBtn.transform.GetComponent<UIButton>().normalSprite = "right";
	}
	void lineShow(){
		lineBtn.transform.FindChild("Label").GetComponent<UILabel>().color = new Color32(244,159,24,255);
		lineBtn.transform.GetComponent<UIButton>().normalSprite = "righton";
	}
	void lineHide(){
		lineBtn.transform.FindChild("Label").GetComponent<UILabel>().color = new Color32(181,181,181,255);
		lineBtn.transform.GetComponent<UIButton>().normalSprite = "right";
	}
}
