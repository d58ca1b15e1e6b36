/*
 * Each frame, turns game-state flags that are raised on the shared GameFactory singleton into
 * scene changes. Every flag is cleared inside its own handler before the handler's work runs, so
 * each raise is handled once. The exception is change, which stays raised until every ball has
 * stopped. A replayed strike runs through showStrikeBall and then two chained coroutines that show
 * the cue, play the cue sound and give the cue ball its velocity. Turn changes run through
 * cueBall, whose coroutine places the cue ball or shows the cue, then sets PlayMode.ChooseBall
 * after 0.3 s.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SocketRespond : MonoBehaviour {

	/// <summary>
	/// Room panel of the home page, cached in Start. Update writes the player's name and head image
	/// under its Title_Bg child.
	/// </summary>
	private GameObject homePage_Message;
	 
	// Use this for initialization
	void Start () {
		// homePageUI must already have a Room child when Start runs; otherwise Find returns null
		// and reading .gameObject throws.
		homePage_Message = GameFactory.GetInstance().homePageUI.transform.Find("Room").gameObject;
	}

	// Update is called once per frame
	void Update () {

		if(GameFactory.GetInstance().gamePlayModel.loginOneMsg){
			GameFactory.GetInstance().gamePlayModel.loginOneMsg = false;

			homePage_Message.transform.Find("Title_Bg").Find("UserName").GetComponent<UILabel>().text
				= GameFactory.GetInstance().playerModel.playerName;
			//头像
			GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().loadHead(
				GameFactory.GetInstance().playerModel,
				homePage_Message.transform.Find("Title_Bg").Find("Head"));

			GameFactory.GetInstance().tipsModel.loginOne = true;
		}

		//登录信息
		if(GameFactory.GetInstance().gamePlayModel.loginMsg){
			GameFactory.GetInstance().gamePlayModel.loginMsg = false;
			login();

			// After a login message, tipsModel.gameStart is raised only when gameCode is 0.
			if(GameFactory.GetInstance().gameCode == 0){
				GameFactory.GetInstance().tipsModel.gameStart = true;
			}

		}

		//打击球
		if(GameFactory.GetInstance().gamePlayModel.strike){
			GameFactory.GetInstance().gamePlayModel.strike= false;
			showStrikeBall();
		}

		//任意球
		if(GameFactory.GetInstance().gamePlayModel.change){

			// speed stays true only if no ball in ballDic has a positive line speed. A single
			// moving ball leaves the change flag raised, so the whole check repeats on the next
			// frame.
			bool speed = true;
			foreach(GameObject iterator in GameFactory.GetInstance().ballDic.Values){
				BallModel ballModel = iterator.transform.GetComponent<Ball>().ballModel;
				if(Formula.lineSpeed(ballModel.lineDirection) > 0){
					speed = false;
				}
			}
			//球全不动
			if(speed){
				GameFactory.GetInstance().gamePlayModel.change = false;
				GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().changeTitleProgress();
				//旋转球点
				GameFactory.GetInstance().rotateBallPos.x = 0;
				GameFactory.GetInstance().rotateBallPos.y = 0;
				GameFactory.GetInstance().ballDic[0].transform.GetComponent<Rigidbody>().isKinematic = true;
				GameFactory.GetInstance().ballDic[0].transform.GetComponent<SphereCollider>().isTrigger = true;
				
				// With Change.Null no toast is shown and cueBall is not started. FreeBall,
				// LineFreeBall and Common each show their own toast before cueBall.
				if(GameFactory.GetInstance().change != Change.Null){
					if(GameFactory.GetInstance().change == Change.FreeBall){
						GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.jiQiuFoulOther);
					}else if(GameFactory.GetInstance().change == Change.LineFreeBall){
						GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.kaiQiuFoulOther);
					}else if(GameFactory.GetInstance().change == Change.Common){
						GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.changGuiOther);
					}

					cueBall();
				}
			}
 
		}

		//颜色选择
		if(GameFactory.GetInstance().gamePlayModel.chooseColor){
			GameFactory.GetInstance().gamePlayModel.chooseColor = false;
			GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showBallSort();
		}


		//换杆,不用开球也可以换杆
		if(GameFactory.GetInstance().gamePlayModel.sendChange){
			GameFactory.GetInstance().gamePlayModel.sendChange = false;

			// Only the two free-ball cases move the cue ball, to (-1.2, ballHigh, 0); any other
			// value leaves it where it is. Every case ends in ChooseBall mode.
			switch (GameFactory.GetInstance().change) {
			case Change.FreeBall:
				GameFactory.GetInstance().ballDic[0].transform.position = new Vector3 (-1.2f, Config.ballHigh, 0);
				break;
			case Change.LineFreeBall:
				GameFactory.GetInstance().ballDic[0].transform.position = new Vector3 (-1.2f, Config.ballHigh, 0);
				break;
			}
			GameFactory.GetInstance().playMode = PlayMode.ChooseBall;
		}

		//选球
		if(GameFactory.GetInstance().gamePlayModel.moveCueBall){
			GameFactory.GetInstance().gamePlayModel.moveCueBall = false;

			GameFactory.GetInstance().ballDic[0].transform.position = GameFactory.GetInstance().moveCueBallVec3;
		}

		//重连
		if(GameFactory.GetInstance().gamePlayModel.reconnect){
			GameFactory.GetInstance().gamePlayModel.reconnect = false;
			// Puts each ball back at the position saved in strikeModel.ballPos. Every key in
			// ballPos must exist in ballDic, or the indexer throws.
			login();
			foreach(int ballCode in GameFactory.GetInstance().strikeModel.ballPos.Keys){
				GameFactory.GetInstance().ballDic[ballCode].transform.position = GameFactory.GetInstance().strikeModel.ballPos[ballCode];
			} 


		}

		//换杆
		if(GameFactory.GetInstance().gamePlayModel.strike_player){
			GameFactory.GetInstance().gamePlayModel.strike_player = false;
			// A toast appears only when serveCueBall is false. Its text depends on whether
			// changeUserCode matches the local uid or the opponent's uid; if it matches neither,
			// no toast is shown.
			if(!GameFactory.GetInstance().gamePlayModel.serveCueBall){

				if(GameFactory.GetInstance().gamePlayModel.changeUserCode.Equals(GameFactory.GetInstance().playerModel.uid)){
					GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.changeStrike_NotServeCueBall_ToOther);
				}else if(GameFactory.GetInstance().gamePlayModel.changeUserCode.Equals(GameFactory.GetInstance().playerModelAnother.uid)){
					GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.changeStrike_NotServeCueBall_ToPlayer);
				}
			}
			// The Change value set here decides where waitCueBall places the cue ball after its
			// 0.3 s delay.
			if(GameFactory.GetInstance().gamePlayModel.serveCueBall){
				GameFactory.GetInstance().change = Change.FreeBall;
			}else{
				GameFactory.GetInstance().change = Change.LineFreeBall;
			}
			GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().changeTitleProgress();

			// The cue is hidden first, so waitCueBall finds it inactive and also calls
			// chooseCamera and reGameUI, unless something reactivates it during the delay.
			GameFactory.GetInstance().cueObj.SetActive(false);
			cueBall();

		}

		//回合开始
		if(GameFactory.GetInstance().gamePlayModel.roundOverBool){
			GameFactory.GetInstance().gamePlayModel.roundOverBool = false;
			//重新开始
			int my_win = GameFactory.GetInstance().gamePlayModel.my_win, other_win = GameFactory.GetInstance().gamePlayModel.other_win;
			GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().reStart();
			GameFactory.GetInstance().gamePlayModel.my_win = my_win; GameFactory.GetInstance().gamePlayModel.other_win = other_win;
			// The player who starts the new round comes from roundUserCode.
			GameFactory.GetInstance().gamePlayModel.changeUserCode = GameFactory.GetInstance().gamePlayModel.roundUserCode;
			// 清空数据
			GameFactory.GetInstance().gameUI.GetComponent<GameUI>().initMyDataBool = false;
			GameFactory.GetInstance().gameUI.GetComponent<GameUI>().initOtherDataBool = false;
			GameFactory.GetInstance().gameUI.GetComponent<GameUI>().initMyData();
			GameFactory.GetInstance().gameUI.GetComponent<GameUI>().initOtherData();
		}

		if(GameFactory.GetInstance().gamePlayModel.gameOverBool){
			GameFactory.GetInstance().gamePlayModel.gameOverBool = false;
			// Replaces the game screen with the game-over screen, then closes any of the Break,
			// GameGiveUp, PlayerInfo and Ranking popups that are open, before reStart.
			GameFactory.GetInstance().gameoverUI.SetActive(true);
			GameFactory.GetInstance().gameUI.SetActive(false);
			//清空数据
			if(GameFactory.GetInstance().otherUI.transform.Find("Break").gameObject.activeSelf){
				GameFactory.GetInstance().otherUI.transform.Find("Break").gameObject.SetActive(false);
			}
			if(GameFactory.GetInstance().otherUI.transform.Find("GameGiveUp").gameObject.activeSelf){
				GameFactory.GetInstance().otherUI.transform.Find("GameGiveUp").gameObject.SetActive(false);
			}
			// Before hiding PlayerInfo, resets its tabs: Battleinfo_Toggle is set on and the other
			// two off, all three tab labels get the same colour, and their content panels,
			// including the scroll-view copies, are hidden.
			if(GameFactory.GetInstance().otherUI.transform.Find("PlayerInfo").gameObject.activeSelf){
				GameFactory.GetInstance().otherUI.transform.Find("PlayerInfo").Find("Battleinfo").gameObject.SetActive(false);
				GameFactory.GetInstance().otherUI.transform.Find("PlayerInfo").Find("Battleinfo_Toggle").Find("Label").GetComponent<UILabel>().color= new Color32(255,254,167,140);
				GameFactory.GetInstance().otherUI.transform.Find("PlayerInfo").Find("History").gameObject.SetActive(false);
				GameFactory.GetInstance().scrollView.transform.Find("History").gameObject.SetActive(false);
				GameFactory.GetInstance().otherUI.transform.Find("PlayerInfo").Find("History_Toggle").Find("Label").GetComponent<UILabel>().color=new Color32(255,254,167,140);
				GameFactory.GetInstance().otherUI.transform.Find("PlayerInfo").Find("Follow").gameObject.SetActive(false);
				GameFactory.GetInstance().scrollView.transform.Find("Follow").gameObject.SetActive(false);
				GameFactory.GetInstance().otherUI.transform.Find("PlayerInfo").Find("Follow_Toggle").Find("Label").GetComponent<UILabel>().color=new Color32(255,254,167,140);
				GameFactory.GetInstance().otherUI.transform.Find("PlayerInfo").Find("Battleinfo_Toggle").GetComponent<UIToggle>().Set(true);
				GameFactory.GetInstance().otherUI.transform.Find("PlayerInfo").Find("History_Toggle").GetComponent<UIToggle>().Set(false);
				GameFactory.GetInstance().otherUI.transform.Find("PlayerInfo").Find("Follow_Toggle").GetComponent<UIToggle>().Set(false);
				GameFactory.GetInstance().otherUI.transform.Find("PlayerInfo").gameObject.SetActive(false);
			}
			if(GameFactory.GetInstance().otherUI.transform.Find("Ranking").gameObject.activeSelf){
				GameFactory.GetInstance().otherUI.transform.Find("Ranking").gameObject.SetActive(false);
				GameFactory.GetInstance().scrollView.transform.Find("Ranking").gameObject.SetActive(false);
			}
			GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().reStart();
		}
		//进入无网络模式
		if(GameFactory.GetInstance().gamePlayModel.joinMemoryRoom){
			GameFactory.GetInstance().gamePlayModel.joinMemoryRoom = false;
			GameFactory.GetInstance().joinMemoryRoomUI.SetActive(true);
			if(GameFactory.GetInstance().gameUI.activeSelf){
				GameFactory.GetInstance().gameUI.SetActive(false);
				GameFactory.GetInstance().homePageUI.SetActive(true);
				GameFactory.GetInstance().scrollView.transform.Find("Room").gameObject.SetActive(true);
			}
			GameFactory.GetInstance().queueExecutable = true;
		}

		// Both conditions are required. While download is false, canShowlastHistory stays raised
		// and this check runs again every frame until download becomes true.
		if(GameFactory.GetInstance().gamePlayModel.canShowlastHistory&&GameFactory.GetInstance().playerModel.download){
			GameFactory.GetInstance().gamePlayModel.canShowlastHistory = false;
		
			string lastHistory = GameFactory.GetInstance().gamePlayModel.lastHistoryString;

			// The record is split on '@'. Part 0 is JSON, part 1 is the winner's usercode, and
			// parts 2 to 4 go to three playerModel fields. For example, "{...}@u1@a@b@c" gives
			// five parts; fewer than five makes one of the later indexes throw.
			string[] datas = lastHistory.Split('@');

			JsonData json = JsonMapper.ToObject(datas[0]);

			//对战类型
			int type = (int)json["type"];
			switch (type) {
			case 1:
				GameFactory.GetInstance().gamePlayModel.matchType = MatchType.gold_room;
				break;
			case 2:
				GameFactory.GetInstance().gamePlayModel.matchType = MatchType.yb_room;
				break;
			case 3:
				GameFactory.GetInstance().gamePlayModel.matchType = MatchType.hb_room;
				break;
			case 4:
				GameFactory.GetInstance().gamePlayModel.matchType = MatchType.friend_pk;
				break;
			}

			//打法类型
			int mateType = (int)json["mateType"];
			switch (mateType) {
				case 1:
					GameFactory.GetInstance().gamePlayModel.gameMode = "1";
					break;
				case 3:
					GameFactory.GetInstance().gamePlayModel.gameMode = "3";
					break;
				case 5:
					GameFactory.GetInstance().gamePlayModel.gameMode = "5";
					break;
			}

			GameFactory.GetInstance().gamePlayModel.winnerUsercode = datas[1];
			// The names and sexes are read without a key check. Icon URLs fall back to an empty
			// string, and the champion and online-status fields are left unchanged when their keys
			// are missing.
			string winner_uname = (string)json["winner_uname"];
			string loser_uname = (string)json["loser_uname"];
			int winner_sex = (int)json["winner_sex"];
			int loser_sex = (int)json["loser_sex"];
			string winner_icon_url = string.Empty;
			if(json.Keys.Contains("winner_icon_url")){
				winner_icon_url = (string)json["winner_icon_url"];
			}
			string loser_icon_url = string.Empty;
			if(json.Keys.Contains("loser_icon_url")){
				loser_icon_url = (string)json["loser_icon_url"];
			}
			if(json.Keys.Contains("champion_user")){
				GameFactory.GetInstance().playerModel.champion_user = (string)json["champion_user"];
			}
			if(json.Keys.Contains("champion_value")){
				// champion_value is read as an int and stored as text, so 250 becomes "250".
				GameFactory.GetInstance().playerModel.champion_jc_value = ((int)json["champion_value"]).ToString();
			}
			if(json.Keys.Contains("whether_online_status")){
				GameFactory.GetInstance().playerModel.whether_online_status = (string)json["whether_online_status"];
			}
			GameFactory.GetInstance().playerModel.zhaqing_GameOver = datas[2];
			GameFactory.GetInstance().playerModel.jieqing_GameOver = datas[3];
			GameFactory.GetInstance().playerModel.three_win_streak_GameOver = datas[4];
			//胜利者
			int result = 0;
			// The opponent's details come from the side of the record the local player is not on.
			// If the local uid differs from the winner's usercode, the opponent is the winner and
			// result is read from loser_result. result stays 0 when the key is missing.
			if(!GameFactory.GetInstance().playerModel.uid.Equals(GameFactory.GetInstance().gamePlayModel.winnerUsercode)){
				GameFactory.GetInstance().playerModelAnother.playerName = winner_uname;
				GameFactory.GetInstance().playerModelAnother.playerSex = winner_sex;
				GameFactory.GetInstance().playerModelAnother.playerPhoto = winner_icon_url;
				if(json.Keys.Contains("loser_result")){
					result = (int)json["loser_result"];
				}
			}else{
				GameFactory.GetInstance().playerModelAnother.playerName = loser_uname;
				GameFactory.GetInstance().playerModelAnother.playerSex = loser_sex;
				GameFactory.GetInstance().playerModelAnother.playerPhoto = loser_icon_url;
				if(json.Keys.Contains("winner_result")){
					result = (int)json["winner_result"];
				}
			}
			// The game-over screen is shown only when result is 0, hiding the home page and game
			// screens if they are open. Any other result leaves the UI untouched.
			if(result == 0){
				GameFactory.GetInstance().gamePlayModel.lastHistory = true;
				GameFactory.GetInstance().gameoverUI.SetActive(true);
				if(GameFactory.GetInstance().homePageUI.activeSelf){
					GameFactory.GetInstance().homePageUI.SetActive(false);
					GameFactory.GetInstance().scrollView.transform.Find("Room").gameObject.SetActive(false);
				}
				if(GameFactory.GetInstance().gameUI.activeSelf){
					GameFactory.GetInstance().gameUI.SetActive(false);
				}
			}
		
		}

		if(GameFactory.GetInstance().gamePlayModel.reLoading){
			GameFactory.GetInstance().gamePlayModel.reLoading = false;
			// Scene index 0 is the first scene in the build settings, so the whole game reloads
			// from there.
			SceneManager.LoadScene(0);
		}
	}//end update

	public void login(){
	}

	/// <summary>
	/// Copies the cue transform, the force, and every listed ball's position and rotation from
	/// strikeModel. Balls missing from ballPos or ballRotate keep their current pose, and every
	/// listed key must exist in ballDic.
	/// </summary>
	public void showStrikeBall(){
		GameFactory.GetInstance().cueObj.transform.position = GameFactory.GetInstance().strikeModel.cuePos;
		GameFactory.GetInstance().cueObj.transform.rotation = Quaternion.Euler(GameFactory.GetInstance().strikeModel.cueRotate);
		GameFactory.GetInstance().cueObj.transform.Find("Cue").position = GameFactory.GetInstance().strikeModel.cueStrikePos;
		GameFactory.GetInstance().cueForce = GameFactory.GetInstance().strikeModel.cueForce;

		foreach(int i in GameFactory.GetInstance().strikeModel.ballPos.Keys){
			GameFactory.GetInstance().ballDic[i].transform.position = GameFactory.GetInstance().strikeModel.ballPos[i];
		}

		foreach(int j in GameFactory.GetInstance().strikeModel.ballRotate.Keys){
			GameFactory.GetInstance().ballDic[j].transform.rotation = Quaternion.Euler(GameFactory.GetInstance().strikeModel.ballRotate[j]);
		}

		StartCoroutine(cueMoveWait());

	}


	/// <summary>
	/// The cue stays visible for 0.5 s, then wait adds 0.15 s, so the cue ball is set moving 0.65 s
	/// after showStrikeBall.
	/// </summary>
	IEnumerator cueMoveWait(){
		
		GameFactory.GetInstance().cueObj.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(wait());
	}

	IEnumerator wait(){
		yield return new WaitForSeconds(0.15f);
		GameFactory.GetInstance().ballDic[0].transform.Find("Sound").GetComponent<GameSound>().StartBgm(SoundType.Trigger_Cue);
		GameFactory.GetInstance().cueObj.SetActive(false);
		string testLog = string.Empty;
		// The velocity is built with Formula.decimalSub from the x and z of the Cue child and the
		// cue ball, y is fixed at 0, and the result is scaled by cueForce. Positions can still be
		// read after the cue is deactivated on the line above.
		GameFactory.GetInstance().ballDic[0].GetComponent<Ball>().ballModel.lineDirection = 
			new Vector3(
				Formula.decimalSub(GameFactory.GetInstance().cueObj.transform.Find("Cue").position.x,GameFactory.GetInstance().ballDic[0].transform.position.x),0,
				Formula.decimalSub(GameFactory.GetInstance().cueObj.transform.Find("Cue").position.z,GameFactory.GetInstance().ballDic[0].transform.position.z)
			)* GameFactory.GetInstance().strikeModel.cueForce;

		// Only when the testLog switch is on, the cue pose, force and resulting direction are
		// written to TestBug.txt under the persistent data path.
		if(GameFactory.GetInstance().testLog){
			testLog = "Cue：Pos: X="+GameFactory.GetInstance().cueObj.transform.position.x+

				"  Y="+GameFactory.GetInstance().cueObj.transform.position.y+
				
				"  Z="+GameFactory.GetInstance().cueObj.transform.position.z

				+ "   Rota:  X"+GameFactory.GetInstance().cueObj.transform.eulerAngles.x+
				
				"  Y="+GameFactory.GetInstance().cueObj.transform.eulerAngles.y+
				
				"   Z="+GameFactory.GetInstance().cueObj.transform.eulerAngles.z+
				
				"Cue:X="+GameFactory.GetInstance().cueObj.transform.Find("Cue").position.x+
				
				"y="+GameFactory.GetInstance().cueObj.transform.Find("Cue").position.y+
				
				"z="+GameFactory.GetInstance().cueObj.transform.Find("Cue").position.z

				+ "Force:" + GameFactory.GetInstance().strikeModel.cueForce
				+ "\nlineDirection Pos: X="
				+ GameFactory.GetInstance().ballDic[0].GetComponent<Ball>().ballModel.lineDirection.x
				+ "Z="
				+ GameFactory.GetInstance().ballDic[0].GetComponent<Ball>().ballModel.lineDirection.z
				;
			
			
			
			InitGame.instance.CreateFile(Application.persistentDataPath,"TestBug.txt",testLog);
		}

		// With jiasaiBool off, neither call runs. When it is on, an off-centre spin point goes to
		// Formula.startAngularSpeed and a centred one goes to Ball.power with Power.Cue.
		if(GameFactory.GetInstance().gamePlayModel.jiasaiBool){
			if(GameFactory.GetInstance().rotateBallPos.x != 0 || GameFactory.GetInstance().rotateBallPos.y != 0 ){
				Formula.startAngularSpeed(GameFactory.GetInstance().ballDic[0].GetComponent<Ball>().ballModel.lineDirection);
			}else{
				GameFactory.GetInstance().ballDic[0].GetComponent<Ball>().power(Power.Cue,GameFactory.GetInstance().cueObj);
			}
		}
		

	}

	/// <summary>
	/// Returns at once; the placement happens 0.3 s later in waitCueBall.
	/// </summary>
	public void cueBall(){
		StartCoroutine(waitCueBall());
	}

	IEnumerator waitCueBall(){
		yield return new WaitForSeconds(0.3f);
		// Common shows the cue through cueShow, and both free-ball cases put the cue ball on the
		// (-1.2, ballHigh, 0) spot. Null does neither but still falls through to ChooseBall mode.
		switch (GameFactory.GetInstance().change) {
		case Change.Common:
			GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cueShow();
			break;
		case Change.FreeBall:
			GameFactory.GetInstance().ballDic[0].transform.position = new Vector3 (-1.2f, Config.ballHigh, 0);
			break;
		case Change.LineFreeBall:
			GameFactory.GetInstance().ballDic[0].transform.position = new Vector3 (-1.2f, Config.ballHigh, 0);
			break;
		}

		GameFactory.GetInstance().playMode = PlayMode.ChooseBall;
		// When the cue is still hidden at this point, the camera is chosen and the game UI is
		// rebuilt.
		if(!GameFactory.GetInstance().cueObj.activeSelf){
			GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().chooseCamera();
			OnClick.instance.reGameUI();
		}
	}

}//end class
