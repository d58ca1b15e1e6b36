using UnityEngine;

//游戏结束界面（挂在 gameoverUI 上）
public class GameOverUI : MonoBehaviour {

	//关闭结算界面以外的界面
	public void gameoverCloseOtherUI(){
		//issue "Online game: ..." delivers this
	}
}
