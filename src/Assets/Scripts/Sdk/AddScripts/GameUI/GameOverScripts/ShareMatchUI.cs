/*
 * Shows the saved screenshot in a share panel. OnEnable sizes ScreenShot to 65% of the screen
 * (1280x720 gives 832x468), assigns GameFactory.screenshotTexture and clears the input. The back
 * button shows GameoverBg again and hides this panel, reversing what opened it.
 */
using UnityEngine;

public class ShareMatchUI : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable(){
		transform.FindChild("ScreenShot").GetComponent<UITexture>().width=(int)(0.65f*Screen.width);
		transform.FindChild("ScreenShot").GetComponent<UITexture>().height=(int)(0.65f*Screen.height);
		transform.FindChild("ScreenShot").GetComponent<UITexture>().mainTexture=GameFactory.GetInstance().screenshotTexture;
		transform.FindChild("Input").GetComponent<UIInput>().value=string.Empty;
		transform.FindChild("Input").FindChild("Label").GetComponent<UILabel>().text=StringConfig.shareAPPQuan;
	}
	
	//按钮点击事件
	public void OnActive(GameObject obj){
		switch(obj.name){
			case StringConfig.BACK_BUTTON://返回
				GameFactory.GetInstance().gameoverUI.transform.FindChild("GameoverBg").gameObject.SetActive(true);
				gameObject.SetActive(false);						
				break;						
			case StringConfig.SENDTOAPP_BUTTON:
				break;																
		}
	}
}
