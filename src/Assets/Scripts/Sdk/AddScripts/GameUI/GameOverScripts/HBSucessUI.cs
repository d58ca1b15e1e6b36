/*
 * Fills in the red-packet win panel each time it is enabled, and handles its button clicks.
 * OnEnable reads the award amounts and badge flags from the GameFactory singleton models, tells
 * the server about the result when online, and shows or hides child widgets by name. OnActive
 * switches on the clicked object's name to go home, start another round or pass sharing to the
 * Android activity.
 */
using UnityEngine;

public class HBSucessUI : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnEnable(){
		//更新胜利后获得的红包金额与分享后获得的银币
		if(GameStatus.NetWorkStatus()&&GameFactory.GetInstance().gamePlayModel.loginNetWork)
			SmartFox.smartExtension("if_reveal_result","type","1");
		// Both amounts come from the gameTypeModelDic entry keyed "1", whatever the current game
		// mode is.
		transform.FindChild("Money_Label").GetComponent<UILabel>().text=GameFactory.GetInstance().gameTypeModelDic["1"].award_RMB_hb;
		transform.FindChild("Share_Label").GetComponent<UILabel>().text=StringConfig.share_gift_yb+GameFactory.GetInstance().gameTypeModelDic["1"].share_award_yb+StringConfig.silver;
		//对手断线时提示系统判定胜利
		if("1".Equals(GameFactory.GetInstance().playerModel.whether_online_status)||"2".Equals(GameFactory.GetInstance().playerModel.whether_online_status)){
			transform.FindChild("Tips_Label").GetComponent<UILabel>().text="对手已断线，系统判定你获得胜利.";
		}else{
			transform.FindChild("Tips_Label").GetComponent<UILabel>().text=string.Empty;
		}
		if(GameFactory.GetInstance().playerModel.uid.Equals(GameFactory.GetInstance().playerModel.champion_user)){
			transform.FindChild("LeiZhu_Bg").gameObject.SetActive(true);
			transform.FindChild("LeiZhu_Bg").FindChild("Add_Label").GetComponent<UILabel>().text="+"+GameFactory.GetInstance().playerModel.champion_jc_value;
		}else{
			transform.FindChild("LeiZhu_Bg").gameObject.SetActive(false);
			transform.FindChild("LeiZhu_Bg").FindChild("Add_Label").GetComponent<UILabel>().text=string.Empty;
		}
		//胜方显示闯关情况
		if(!GameFactory.GetInstance().playerModel.zhaqing_GameOver.Equals(ProcessingData.ZERO)){
			transform.FindChild("ZhaJieQing").gameObject.SetActive(true);
			transform.FindChild("ZhaJieQing").FindChild("Label").GetComponent<UILabel>().text=StringConfig.zhaqing;
		}else{
			transform.FindChild("ZhaJieQing").gameObject.SetActive(false);
		}
		// The two checks share the ZhaJieQing widget. A nonzero jieqing value overwrites the
		// zhaqing text, and the widget is hidden only when both values equal ZERO. For example, a
		// nonzero zhaqing with jieqing equal to ZERO keeps the zhaqing label shown.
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
		GameFactory.GetInstance().gameoverUI.GetComponent<GameOverUI>().gameoverCloseOtherUI();
	}
	
	//按钮点击事件
	public void OnActive(GameObject obj){
		switch(obj.name){
			case StringConfig.BACK_BUTTON://返回
					GameFactory.GetInstance().homePageUI.SetActive(true);
					GameFactory.GetInstance().gameoverUI.SetActive(false);																
					break;						
			case StringConfig.AGAINGAME_BUTTON://再来一局
				// The mode and the button are stored on gamePlayModel before the gold and silver
				// info request is sent. Without a connection, the player is sent home and
				// cannotConnect is called instead.
				if(GameStatus.NetWorkStatus()&&GameFactory.GetInstance().gamePlayModel.loginNetWork){
					GameFactory.GetInstance().gamePlayModel.gameNeedCoin=GameNeedCoin.HongBaoMode;
					GameFactory.GetInstance().gamePlayModel.useCoinButton=UseCoinButton.HongBaoAgainGame_Button;
					SmartFox.smartExtension("get_gold_and_yb_Info",string.Empty,string.Empty);
				}else{
					GameFactory.GetInstance().homePageUI.SetActive(true);
					GameFactory.GetInstance().gameoverUI.SetActive(false);
					GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
				}
				break;
			case StringConfig.WEIXINSHARE_BUTTON:
				// Gets the current activity through UnityPlayer and calls its share method.
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 			//先获得UnityPlayer  
    			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");  			//获取类里的静态变量
    			jo.Call("share"); 																		//调用Activity里的方法
				break;
			case StringConfig.WEIXIN_BUTTON:
				break;						
			case StringConfig.PENGYOUQUAN_BUTTON:
				break;																
		}
	}
}
