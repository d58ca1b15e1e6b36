/*
 * Runs the normal-match win panel. On enable it reports the result, loads both players' heads and
 * names, and shows the badges and the reward for the current match type. The flaunt button
 * captures the screen and hands over to the ShareMatch panel. The follow flow spans two methods:
 * OnActive sends a follow request, and Update watches gamePlayModel.followSuccess. The screenshot
 * reaches ShareMatchUI through GameFactory.filename and screenshotTexture.
 */
using UnityEngine;
using System.Collections;

public class SuccessUI : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The flag is cleared as soon as it is seen, so the button is hidden once per success.
		// OnEnable turns the button back on the next time the panel opens.
		if(GameFactory.GetInstance().gamePlayModel.followSuccess)
		{
			GameFactory.GetInstance().gamePlayModel.followSuccess=false;
			transform.FindChild("Follow_Button").gameObject.SetActive(false);
		}
	}
	
	//按钮点击事件
	public void OnActive(GameObject obj){
		switch(obj.name){
			case StringConfig.FLAUNT_BUTTON://炫耀一下
						// The rect covers the whole screen, for example 1280x720 starting at 0,0.
						CaptureScreenshot2(new Rect(Screen.width*0,Screen.height*0,Screen.width*1,Screen.height*1));
						break;
			case StringConfig.FOLLOW_BUTTON:
					if(GameStatus.NetWorkStatus()&&GameFactory.GetInstance().gamePlayModel.loginNetWork)
						SmartFox.smartFollow(GameFactory.GetInstance().playerModelAnother.uid,"1");
					else
						GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
					break;	
			case StringConfig.BACK_BUTTON://返回
						GameFactory.GetInstance().homePageUI.SetActive(true);
						GameFactory.GetInstance().gameoverUI.SetActive(false);																
						break;										
		}
	}
	
	void OnEnable(){
		if(GameStatus.NetWorkStatus()&&GameFactory.GetInstance().gamePlayModel.loginNetWork)
			SmartFox.smartExtension("if_reveal_result","type","1");
		if(GameStatus.NetWorkStatus()&&GameFactory.GetInstance().gamePlayModel.loginNetWork){
			// This follow call on enable passes ZERO as its second argument, while the Follow
			// button passes "1".
			SmartFox.smartFollow(GameFactory.GetInstance().playerModelAnother.uid,ProcessingData.ZERO);
		}
		// Each head is loaded through InitGame.loadHead into MyHead or OtherHead, and that
		// player's name goes on the child Label.
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().loadHead(GameFactory.GetInstance().playerModel,transform.FindChild("MyHead"));
		transform.FindChild("MyHead").FindChild("Label").GetComponent<UILabel>().text=GameFactory.GetInstance().playerModel.playerName;
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().loadHead(GameFactory.GetInstance().playerModelAnother,transform.FindChild("OtherHead"));
		transform.FindChild("OtherHead").FindChild("Label").GetComponent<UILabel>().text=GameFactory.GetInstance().playerModelAnother.playerName;
		//胜方判定 对方掉线
		if("1".Equals(GameFactory.GetInstance().playerModel.whether_online_status)||"2".Equals(GameFactory.GetInstance().playerModel.whether_online_status)){
			transform.FindChild("Tips_Label").GetComponent<UILabel>().text="对手已断线,系统判定你获得胜利.";
		}else{
			transform.FindChild("Tips_Label").GetComponent<UILabel>().text=string.Empty;
		}
		//胜方显示闯关情况
		if(!GameFactory.GetInstance().playerModel.zhaqing_GameOver.Equals(ProcessingData.ZERO)){
			transform.FindChild("ZhaJieQing").gameObject.SetActive(true);
			transform.FindChild("ZhaJieQing").FindChild("Label").GetComponent<UILabel>().text=StringConfig.zhaqing;
		}else{
			transform.FindChild("ZhaJieQing").gameObject.SetActive(false);
		}
		// As in the block above, a nonzero jieqing value overrides the zhaqing text, and
		// ZhaJieQing is hidden only when both values equal ZERO.
		if(!GameFactory.GetInstance().playerModel.jieqing_GameOver.Equals(ProcessingData.ZERO)){
			transform.FindChild("ZhaJieQing").gameObject.SetActive(true);
			transform.FindChild("ZhaJieQing").FindChild("Label").GetComponent<UILabel>().text=StringConfig.jieqing;
		}else if(GameFactory.GetInstance().playerModel.zhaqing_GameOver.Equals(ProcessingData.ZERO)){
			transform.FindChild("ZhaJieQing").gameObject.SetActive(false);
		}
		//三连胜判定
		if(!GameFactory.GetInstance().playerModel.three_win_streak_GameOver.Equals(ProcessingData.ZERO)){
			transform.FindChild("Three_Win").gameObject.SetActive(true);
		}else{
			transform.FindChild("Three_Win").gameObject.SetActive(false);
		}
		// The game mode picks the gameTypeModelDic entry "1", "3" or "5". coin stays "0" when
		// gameMode matches none of GAMEMODE_1, 3 or 5.
		string coin="0";
		if(GameFactory.GetInstance().gamePlayModel.matchType==MatchType.gold_room){
			switch(GameFactory.GetInstance().gamePlayModel.gameMode){
			case ProcessingData.GAMEMODE_1:
				coin=GameFactory.GetInstance().gameTypeModelDic["1"].awardGold;
				break;
			case ProcessingData.GAMEMODE_3:
				coin=GameFactory.GetInstance().gameTypeModelDic["3"].awardGold;
				break;
			case ProcessingData.GAMEMODE_5:
				coin=GameFactory.GetInstance().gameTypeModelDic["5"].awardGold;
				break;
			}
			transform.FindChild("Gold_Bg").gameObject.SetActive(true);
			// The plus-sign text is written only for an award other than ZERO.
			if(!coin.Equals(ProcessingData.ZERO)){
				transform.FindChild("Gold_Bg").FindChild("Add_Label").GetComponent<UILabel>().text="+"+coin;
			}
			//雷主得分
			if(GameFactory.GetInstance().playerModel.uid.Equals(GameFactory.GetInstance().playerModel.champion_user)){
				transform.FindChild("LeiZhu_Bg").gameObject.SetActive(true);
				transform.FindChild("LeiZhu_Bg").FindChild("Add_Label").GetComponent<UILabel>().text="+"+GameFactory.GetInstance().playerModel.champion_jc_value;
			}else{
				transform.FindChild("LeiZhu_Bg").gameObject.SetActive(false);
				transform.FindChild("LeiZhu_Bg").FindChild("Add_Label").GetComponent<UILabel>().text=string.Empty;
			}
		}else if(GameFactory.GetInstance().gamePlayModel.matchType==MatchType.yb_room){
			switch(GameFactory.GetInstance().gamePlayModel.gameMode){
			case ProcessingData.GAMEMODE_1:
				coin=GameFactory.GetInstance().gameTypeModelDic["1"].awardSilver;
				break;
			case ProcessingData.GAMEMODE_3:
				coin=GameFactory.GetInstance().gameTypeModelDic["3"].awardSilver;
				break;
			case ProcessingData.GAMEMODE_5:
				coin=GameFactory.GetInstance().gameTypeModelDic["5"].awardSilver;
				break;
			}
			if(!coin.Equals(ProcessingData.ZERO)){
				transform.FindChild("Add_Label").GetComponent<UILabel>().text="+"+coin+StringConfig.silver;
			}
		}else if(GameFactory.GetInstance().gamePlayModel.matchType==MatchType.friend_pk){
			transform.FindChild("Gold_Bg").gameObject.SetActive(false);
			transform.FindChild("LeiZhu_Bg").gameObject.SetActive(false);
		}
		GameFactory.GetInstance().gameoverUI.GetComponent<GameOverUI>().gameoverCloseOtherUI();
		// Follow_Button is turned on again after every other step, undoing a hide that Update made
		// in an earlier showing.
		transform.FindChild("Follow_Button").gameObject.SetActive(true);
	}
	
	//截图2
	void CaptureScreenshot2(Rect rect){
		Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);                   
		StartCoroutine(SaveImage(screenShot,rect));
	}
	
	IEnumerator SaveImage(Texture2D screenShot,Rect rect) 
	{         
		// ReadPixels reads the screen buffer, so the coroutine waits until the frame has finished
		// rendering before copying it into the texture.
		yield return new WaitForEndOfFrame();        
		screenShot.ReadPixels(rect, 0, 0);       
		screenShot.Apply();        
		byte[] bytes = screenShot.EncodeToJPG();        
		// The path and texture are stored on GameFactory before ShareMatch is activated, because
		// ShareMatchUI.OnEnable reads screenshotTexture as soon as the panel is switched on.
		GameFactory.GetInstance().filename = Application.persistentDataPath+"/Screenshot.jpg";       
		System.IO.File.WriteAllBytes(GameFactory.GetInstance().filename, bytes);
		GameFactory.GetInstance().screenshotTexture=screenShot;
		GameFactory.GetInstance().gameoverUI.transform.FindChild("ShareMatch").gameObject.SetActive(true);
		GameFactory.GetInstance().gameoverUI.transform.FindChild("GameoverBg").gameObject.SetActive(false);
		gameObject.SetActive(false);
	}
}
