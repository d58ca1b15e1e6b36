/*
 * Chooses which result panel the game-over screen shows, and sends the rematch request. Each time
 * the screen is enabled, it compares the winner's user code with the local player's uid. A loser
 * sees Fail, a winner of an hb_room or activity_room match sees HBSuccess, and any other winner
 * sees Success.
 */
using UnityEngine;

//游戏结束界面（挂在 gameoverUI 上）
public class GameOverUI : MonoBehaviour {

	//按赢家与比赛类型显示胜利（红包赛为红包结果）或失败
	void OnEnable(){
		bool win=GameFactory.GetInstance().gamePlayModel.winnerUsercode.Equals(GameFactory.GetInstance().playerModel.uid);
		bool hb=GameFactory.GetInstance().gamePlayModel.matchType==MatchType.hb_room||GameFactory.GetInstance().gamePlayModel.matchType==MatchType.activity_room;
		show(!win?"Fail":hb?"HBSuccess":"Success");
	}

	//只显示其中一个界面
	void show(string panel){
		foreach(string name in new string[]{"Fail","Success","HBSuccess","WaitPlayerSelectAgainGame"}){
			transform.FindChild(name).gameObject.SetActive(name.Equals(panel));
		}
	}

	//失败界面的按钮：同红包结果界面（返回、再来一局）
	void OnActive(GameObject obj){
		transform.FindChild("HBSuccess").GetComponent<HBSucessUI>().OnActive(obj);
	}

	//再来一局：请服务器问对手，等对手选择
	public void againGame(){
		SmartFox.smartServer("again_game",GameFactory.GetInstance().roomModel.roomNumber,"user_id",GameFactory.GetInstance().playerModel.uid);
		show("WaitPlayerSelectAgainGame");
	}

	//关闭结算界面以外的界面
	public void gameoverCloseOtherUI(){
		GameFactory.GetInstance().gameUI.SetActive(false);
		GameFactory.GetInstance().homePageUI.SetActive(false);
		// Only otherUI's children are hidden; otherUI itself stays active so its panels can be
		// shown again later.
		foreach(Transform child in GameFactory.GetInstance().otherUI.transform){
			child.gameObject.SetActive(false);
		}
	}
}
