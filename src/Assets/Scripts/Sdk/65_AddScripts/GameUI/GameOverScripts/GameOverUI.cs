using UnityEngine;

//游戏结束界面（挂在 gameoverUI 上）
public class GameOverUI : MonoBehaviour {

	//按赢家与比赛类型显示胜利（红包赛为红包结果）或失败
	void OnEnable(){
		bool win=GameFactory.GetInstance().gamePlayModel.winnerUsercode.Equals(GameFactory.GetInstance().playerModel.uid);
		bool hb=GameFactory.GetInstance().gamePlayModel.matchType==MatchType.hb_room||GameFactory.GetInstance().gamePlayModel.matchType==MatchType.activity_room;
		transform.FindChild("Fail").gameObject.SetActive(!win);
		transform.FindChild("Success").gameObject.SetActive(win&&!hb);
		transform.FindChild("HBSuccess").gameObject.SetActive(win&&hb);
	}

	//关闭结算界面以外的界面
	public void gameoverCloseOtherUI(){
		GameFactory.GetInstance().gameUI.SetActive(false);
		GameFactory.GetInstance().homePageUI.SetActive(false);
		foreach(Transform child in GameFactory.GetInstance().otherUI.transform){
			child.gameObject.SetActive(false);
		}
	}
}
