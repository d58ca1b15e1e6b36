/*
 * Drives the in-game HUD of a pool game. On the first Start, and on each later re-enable, it
 * reactivates the balls and shadows, resets the overlay widgets, and uses the shared
 * gamePlayModel.gameMode string to choose the free-play or match title panel and fill in player
 * portraits and names. Every frame, Update polls shared state on the GameFactory singleton: it
 * reports a lost login, re-enters the room when roomStatusBool is raised, and fills the player
 * panels once a turn holder is known. It also refreshes the score and toggles the Stop marker and
 * the free button. Button handlers open player info, send or request expressions, and mirror the
 * layout for left- or right-hand play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;

public class GameUI : MonoBehaviour
{
		/// <summary>
		/// Title panels, looked up in initGame only when gameMode is non-empty. The four
		/// panel-filling methods dereference them, so those methods depend on initGame having
		/// assigned them first.
		/// </summary>
		GameObject free;
		GameObject match;
		/// <summary>
		/// Once-per-round guards for initMyData and initOtherData. Update calls both every frame
		/// while a turn holder is known, so these flags keep the panels from being refilled each
		/// frame. initGame clears them on every reset.
		/// </summary>
		public bool initMyDataBool = false;
		public bool initOtherDataBool = false;
		/// <summary>
		/// Set when a start-of-turn toast has been shown, either by initGame for modes 1/3/5 or by
		/// Update, so that only one toast appears per round.
		/// </summary>
		public bool initToast = false;
		[HideInInspector]
		public string expressionName = "";
		/// <summary>
		/// Lets OnEnable tell the first activation from later ones; it is set only in Start.
		/// </summary>
		bool init = false;
		[HideInInspector]
		public GameObject expression;
		/// <summary>
		/// Sprites animated by ShowExpression: expression_Me for the local player and expression_It
		/// for the opponent.
		/// </summary>
		Transform expression_Me;
		Transform expression_It;

		void Start ()
		{
				// Unity calls OnEnable before Start on the first activation, so at that point init
				// is still false and OnEnable skips its reset. Setup therefore happens here
				// exactly once, and every later re-enable goes through OnEnable instead.
				if (!init) {
						init = true;
						initGame ();
				}
				// In gameTest mode the strike button is hidden.
				if (GameFactory.GetInstance ().gameTest) {
						transform.FindChild ("GameUI").FindChild ("Strike_Button").gameObject.SetActive (false);
				}
				// These transforms are resolved once here and reused by UIActive, ExpressiOnClick
				// and ShowExpression. They are looked up after initGame, which does not touch
				// them.
				expression = transform.FindChild ("GameUI").FindChild ("Expression").gameObject;
				expression_Me = transform.FindChild ("GameUI").FindChild ("Expression_Sprite").FindChild ("me");
				expression_It = transform.FindChild ("GameUI").FindChild ("Expression_Sprite").FindChild ("it");
				expression.SetActive (false);
		}

		void OnEnable ()
		{
				// Runs only on re-enables after the first Start. Besides redoing initGame, it
				// restores the default widget state: the bomb box is closed, the menu is
				// collapsed, the menu button is shown instead of back-home, read-hit is off, the
				// prompt is hidden and the rotate panel is scaled to zero.
				if (init) {
						initGame ();
						// Puts lookObj back at a fixed point at height Config.ballHigh.
						Line.instance.lookObj.transform.position = new Vector3 (0.65f, Config.ballHigh, 0f);
						transform.FindChild ("GameUI").FindChild ("BombBox").gameObject.SetActive (false);
						transform.FindChild ("GameUI").FindChild ("BombBox").FindChild ("SetUp_Sprite").gameObject.SetActive (false);
						transform.FindChild ("GameUI").FindChild ("Menu_Sprite").localPosition = new Vector3 (-486f, -554f, 0f);
						transform.FindChild ("GameUI").FindChild ("Menu_Button").gameObject.SetActive (true);
						transform.FindChild ("GameUI").FindChild ("BackHomePage_Button").gameObject.SetActive (false);
						transform.FindChild ("GameUI").FindChild ("Rotate_Button").gameObject.SetActive (true);
						transform.FindChild ("GameUI").FindChild ("LookDown_Button").gameObject.SetActive (true);
						transform.FindChild ("GameUI").FindChild ("ReadHit_Button").gameObject.SetActive (false);
						transform.FindChild ("GameUI").FindChild ("Expression_Button").gameObject.SetActive (true);
						transform.FindChild ("GameUI").FindChild ("Prompt_Sprite").gameObject.SetActive (false);
						transform.FindChild ("GameUI").FindChild ("Rotate_Sprite").transform.localScale = Vector3.zero;
						GameFactory.GetInstance ().isReadHit = false;
						// The table view returns to ZhengMian and xuanDingObj's rotation is
						// cleared, so each round starts from the same camera and aim state.
						InitGame.instance.tableDir = BallTableDirection.ZhengMian;
						GameFactory.GetInstance ().xuanDingObj.transform.eulerAngles = new Vector3 (0f, 0f, 0f);
				}
		}
		
		/**
	 * 初始化游戏
	 */
		private void initGame ()
		{
				// Re-shows the GameUI root, which UIActive hides when a player info page is
				// opened.
				GameFactory.GetInstance ().gameUI.transform.FindChild ("GameUI").gameObject.SetActive (true);
				// Reactivates every ball in both ballDic and ballDicRemove, and then every shadow,
				// so that balls hidden during the previous round are visible again.
				foreach (GameObject p in GameFactory.GetInstance().ballDic.Values) {
						if (!p.activeSelf) {
								p.SetActive (true);
						}
				}
				
				foreach (GameObject p in GameFactory.GetInstance().ballDicRemove.Values) {
						if (!p.activeSelf) {
								p.SetActive (true);
						}
				}
		
				for (int i=0; i<GameFactory.GetInstance().ballShadowList.Count; i++) {
						if (!GameFactory.GetInstance().ballShadowList [i].activeSelf) {
								GameFactory.GetInstance().ballShadowList [i].SetActive (true);
						}
				}
				// The cue ball (ballDic key 0) is reset to cueBallStartRota only while xuanDingObj
				// is inactive.
				if (!GameFactory.GetInstance().xuanDingObj.activeSelf) {
						GameFactory.GetInstance().ballDic [0].transform.eulerAngles = GameFactory.GetInstance().cueBallStartRota;
				}
		
				// Clearing these guards lets initMyData, initOtherData and Update's toast run
				// again for the new round.
				initMyDataBool = false;
				initOtherDataBool = false;
				initToast = false;
				// Nothing below runs when the model is null or gameMode is empty. Mode "0" shows
				// the free panel. "CreateRoom" shows a waiting match panel. "JoinRoom" shows the
				// match panel with only the local player's data. Modes "1", "3" and "5" show the
				// full match panel. Any other value leaves both titles as they were but still
				// reaches reStart.
				if (GameFactory.GetInstance().gamePlayModel != null && !GameFactory.GetInstance().gamePlayModel.gameMode.Equals (string.Empty)) {
						free = GameFactory.GetInstance().gameUI.transform.FindChild ("GameUI").FindChild ("Free_Title").gameObject;
						match = GameFactory.GetInstance().gameUI.transform.FindChild ("GameUI").FindChild ("Match_Title").gameObject;
						if (GameFactory.GetInstance().gamePlayModel.gameMode.Equals ("0")) {
								free.SetActive (true);
								match.SetActive (false);
								initMyFreeData ();
						} else if (GameFactory.GetInstance ().gamePlayModel.gameMode.Equals ("CreateRoom")) {
								// The room creator plays as Free with LineFreeBall. Once Update
								// sees a turn holder, initMyData replaces this playerType with
								// Batter or Match. The label reads StringConfig.roomName followed
								// by the player's userCode.
								GameFactory.GetInstance ().gamePlayModel.createRoomBool = false;
								GameFactory.GetInstance ().playerType = PlayerType.Free;
								GameFactory.GetInstance ().change = Change.LineFreeBall;
								free.SetActive (false);
								match.SetActive (true);
								match.transform.FindChild ("WaitOther_Label").gameObject.SetActive (true);
								match.transform.FindChild ("WaitOther_Label").GetComponent<UILabel> ().text = StringConfig.roomName + GameFactory.GetInstance().playerModel.userCode;
								match.transform.FindChild ("OtherData").gameObject.SetActive (false);
								initMyDataWait ();
						} else if (GameFactory.GetInstance ().gamePlayModel.gameMode.Equals ("JoinRoom")) {
								free.SetActive (false);
								match.SetActive (true);
								initMyDataWait ();
						} else if (GameFactory.GetInstance().gamePlayModel.gameMode.Equals ("1") ||
			               GameFactory.GetInstance().gamePlayModel.gameMode.Equals ("3") ||
			               GameFactory.GetInstance().gamePlayModel.gameMode.Equals ("5")) {
								// The toast tells the local player whether they strike first
								// (changeUserCode equals their own uid) or second. It is skipped
								// on reconnect. initToast is set here so that Update does not show
								// its own toast as well.
								if (!GameFactory.GetInstance().gamePlayModel.joinReconnectRoomBool) {
										initToast = true;
										if (GameFactory.GetInstance().gamePlayModel.changeUserCode.Equals (GameFactory.GetInstance().playerModel.uid)) {
												GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().showToast (StringConfig.firstStrike);
										} else {
												GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().showToast (StringConfig.secondStrike);
										}
								}
								free.SetActive (false);
								match.SetActive (true);
								match.transform.FindChild ("WaitOther_Label").gameObject.SetActive (false);
								match.transform.FindChild ("OtherData").gameObject.SetActive (true);
								initMyData ();
								initOtherData ();
						}
						// reStart runs only on a fresh entry. The reconnect flag is consumed
						// afterwards, so the next reset restarts normally.
						if (!GameFactory.GetInstance().gamePlayModel.joinReconnectRoomBool) {
								GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().reStart ();
						}
						if (GameFactory.GetInstance().gamePlayModel.joinReconnectRoomBool) {
								GameFactory.GetInstance().gamePlayModel.joinReconnectRoomBool = false;
						}
				}
		}

		private void initMyFreeData ()
		{
				// If the player's download flag is false, the free panel is left untouched, and
				// nothing retries this later.
				if (GameFactory.GetInstance().playerModel.download) {
						Transform my_Data = free.transform.FindChild ("MyData");
						GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().loadHead (GameFactory.GetInstance().playerModel, my_Data.FindChild ("Head"));
						my_Data.FindChild ("UserName").GetComponent<UILabel> ().text = GameFactory.GetInstance().playerModel.playerName;
				}
		}

		/// <summary>
		/// Uses the same layout as initMyData but hides Ball_Sort and TimeProgress. It does not set
		/// initMyDataBool, so initMyData can still fill the panel properly once a turn holder
		/// exists.
		/// </summary>
		private void initMyDataWait ()
		{
				if (GameFactory.GetInstance().playerModel.download) {
						match.transform.FindChild ("MyData").gameObject.SetActive (true);
						Transform my_Data = match.transform.FindChild ("MyData");
						GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().loadHead (GameFactory.GetInstance().playerModel, my_Data.FindChild ("Head"));
						my_Data.FindChild ("UserName").GetComponent<UILabel> ().text = GameFactory.GetInstance().playerModel.playerName;
						my_Data.FindChild ("Ball_Sort").gameObject.SetActive (false);
						my_Data.FindChild ("TimeProgress").gameObject.SetActive (false);
				}
		}

		public void initMyData ()
		{
				// Because Update keeps calling this, a download that finishes late still fills the
				// panel. After the first success the guard blocks any repeat until the next
				// initGame.
				if (GameFactory.GetInstance().playerModel.download && !initMyDataBool) {
						initMyDataBool = true;
						match.transform.FindChild ("MyData").gameObject.SetActive (true);
						Transform my_Data = match.transform.FindChild ("MyData");
						GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().loadHead (GameFactory.GetInstance().playerModel, my_Data.FindChild ("Head"));
						my_Data.FindChild ("UserName").GetComponent<UILabel> ().text = GameFactory.GetInstance().playerModel.playerName;

						// A sort of 0 hides Ball_Sort. Any other value leaves its current active
						// state as it is.
						if ((int)GameFactory.GetInstance().playerModel.sort == 0) {
								my_Data.FindChild ("Ball_Sort").gameObject.SetActive (false);
						}
						// The turn holder gets a visible timer and playerType Batter; otherwise
						// the player is Match. On reconnect, change keeps its restored value
						// instead of being set to LineFreeBall.
						if (GameFactory.GetInstance().gamePlayModel.changeUserCode.Equals (GameFactory.GetInstance().playerModel.uid)) {
								my_Data.FindChild ("TimeProgress").gameObject.SetActive (true);
								GameFactory.GetInstance().playerType = PlayerType.Batter;
								if (!GameFactory.GetInstance().gamePlayModel.joinReconnectRoomBool) {
										GameFactory.GetInstance().change = Change.LineFreeBall;
								}
						} else {
								my_Data.FindChild ("TimeProgress").gameObject.SetActive (false);
								GameFactory.GetInstance().playerType = PlayerType.Match;
						}
						// Every fill starts the timer bar full.
						my_Data.FindChild ("TimeProgress").GetComponent<UIProgressBar> ().value = 1;
				}
		}

		public void initOtherData ()
		{    
				// Mirrors initMyData for the opponent, except that playerType is not set. Hiding
				// WaitOther_Label and showing OtherData is how the CreateRoom waiting panel
				// switches over once the opponent's data has downloaded.
				if (GameFactory.GetInstance().playerModelAnother.download && !initOtherDataBool) {
						initOtherDataBool = true;
						match.transform.FindChild ("WaitOther_Label").gameObject.SetActive (false);
						match.transform.FindChild ("OtherData").gameObject.SetActive (true);
						Transform other_Data = match.transform.FindChild ("OtherData");
						GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().loadHead (GameFactory.GetInstance().playerModelAnother, other_Data.FindChild ("Head"));
						other_Data.FindChild ("UserName").GetComponent<UILabel> ().text = GameFactory.GetInstance().playerModelAnother.playerName;
						if ((int)GameFactory.GetInstance().playerModelAnother.sort == 0) {
								other_Data.FindChild ("Ball_Sort").gameObject.SetActive (false);
						}
						if (GameFactory.GetInstance().gamePlayModel.changeUserCode.Equals (GameFactory.GetInstance().playerModelAnother.uid)) {
								other_Data.FindChild ("TimeProgress").gameObject.SetActive (true);       
						} else {
								other_Data.FindChild ("TimeProgress").gameObject.SetActive (false);
						}                   
						other_Data.FindChild ("TimeProgress").GetComponent<UIProgressBar> ().value = 1;
				}
		}
		
		void Update ()
		{
				// Outside free mode "0", cannotConnect is called on every frame while loginNetWork
				// is false.
				if (!GameFactory.GetInstance().gamePlayModel.loginNetWork && !GameFactory.GetInstance().gamePlayModel.gameMode.Equals ("0")) {
						GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().cannotConnect ();
				}
				//重连离线，重新进入房间
				if (GameFactory.GetInstance().gamePlayModel.roomStatusBool) {
						// The flag is cleared first so that each raise triggers exactly one
						// rejoin. The room attribute "priority" and the user attribute are set
						// before reStart.
						GameFactory.GetInstance().gamePlayModel.roomStatusBool = false;				
						SmartFox.smartRoomAttribute (GameFactory.GetInstance().roomModel.roomNumber, "priority");
						SmartFox.smartUserAttribute (GameFactory.GetInstance().roomModel.roomNumber, GameFactory.GetInstance().playerModel.gameUserName);
						GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().reStart ();
				}
				// A non-empty changeUserCode means the turn holder is known. The toast fires at
				// most once per round, and the two calls below are no-ops after their guards are
				// set.
				if (!GameFactory.GetInstance().gamePlayModel.changeUserCode.Equals (string.Empty)) {
						if (!initToast) {
								initToast = true;
								if (GameFactory.GetInstance().gamePlayModel.changeUserCode.Equals (GameFactory.GetInstance().playerModel.uid)) {
										GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().showToast (StringConfig.JoinCreateRoomMyStart);
								} else {
										GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().showToast (StringConfig.JoinCreateRoomOtherStart);
								}
						}
						initMyData ();
						initOtherData ();
				}
				// Rewritten every frame as my_win:other_win; for example, 3 and 1 give "3:1".
				GameFactory.GetInstance().gameUI.transform.FindChild ("GameUI").FindChild ("Match_Title").FindChild ("Score").GetComponent<UILabel> ().text = 
            	GameFactory.GetInstance().gamePlayModel.my_win + ":" + GameFactory.GetInstance().gamePlayModel.other_win;
				// jiasaiBool is false only when the cue is visible, a ball is selected
				// (selectBallNum is not -1) and that ball lies less than three ball diameters from
				// the cue ball. For example, with a diameter of 1 and a distance of 2.5, the
				// threshold is 3, so jiasaiBool becomes false. Every other case sets it to true.
				if (GameFactory.GetInstance().cueObj.activeSelf && GameFactory.GetInstance().selectBallNum != -1) {
						Vector3 selectBallPos = GameFactory.GetInstance().ballDic [GameFactory.GetInstance().selectBallNum].transform.position;
						Vector3 whiteBallPos = GameFactory.GetInstance().ballDic [0].transform.position;
						float dis = (selectBallPos - whiteBallPos).magnitude;
						if (dis < Config.ballDiameter * 3) {
								GameFactory.GetInstance().gamePlayModel.jiasaiBool = false;
						} else {
								GameFactory.GetInstance().gamePlayModel.jiasaiBool = true;
						}
				} else {
						GameFactory.GetInstance().gamePlayModel.jiasaiBool = true;
				}
				// The Stop marker on Rotate_Button is shown exactly when jiasaiBool is false.
				if (GameFactory.GetInstance().gamePlayModel.jiasaiBool) {
						gameObject.transform.FindChild ("GameUI").FindChild ("Rotate_Button").FindChild ("Stop").gameObject.SetActive (false);
				} else {
						gameObject.transform.FindChild ("GameUI").FindChild ("Rotate_Button").FindChild ("Stop").gameObject.SetActive (true);
				}
				// A Batter in ChooseBall with FreeBall or LineFreeBall sees the free button,
				// animated only while xuanDingObj is inactive. A Batter in ChooseBall with any
				// other change value leaves the button unchanged. A Free player sees it only in
				// ChooseBall. Every other case hides it.
				if (GameFactory.GetInstance().playerType == PlayerType.Batter) {
						if (GameFactory.GetInstance().playMode == PlayMode.ChooseBall) {
								if (GameFactory.GetInstance().change == Change.FreeBall || 
				    				GameFactory.GetInstance().change == Change.LineFreeBall) {
										if (GameFactory.GetInstance().xuanDingObj.activeSelf) {
												OnClick.instance.free_Button.SetActive (true);
												OnClick.instance.free_Button.transform.FindChild ("Free_Button_Sprite").GetComponent<AnimationSprite> ().isPlay = false;
										} else {
												OnClick.instance.free_Button.SetActive (true);
												OnClick.instance.free_Button.transform.FindChild ("Free_Button_Sprite").GetComponent<AnimationSprite> ().isPlay = true;
										}
								}
						} else {
								OnClick.instance.free_Button.SetActive (false);
						}
				} else if (GameFactory.GetInstance().playerType == PlayerType.Free) {
						if (GameFactory.GetInstance().playMode == PlayMode.ChooseBall) {
								OnClick.instance.free_Button.SetActive (true);
						} else {
								OnClick.instance.free_Button.SetActive (false);
						}
				} else {
						OnClick.instance.free_Button.SetActive (false);
				}
		}
    
		public void UIActive (GameObject obj)
		{
				// Dispatches on the clicked object's name, and unknown names do nothing. Each head
				// button needs both the device network check and loginNetWork. It then stores
				// which model to show in playerModelInfo, opens PlayerInfo, records the page to
				// return to and hides GameUI. Otherwise cannotConnect is shown.
				switch (obj.name) {
				case "MyHead_Button":
						if (GameStatus.NetWorkStatus () && GameFactory.GetInstance().gamePlayModel.loginNetWork) {
								GameFactory.GetInstance().playerModelInfo = GameFactory.GetInstance().playerModel;
								GameFactory.GetInstance().otherUI.SetActive (true);
								GameFactory.GetInstance().otherUI.transform.FindChild ("PlayerInfo").gameObject.SetActive (true);
								// The match and free head buttons differ only in the player model
								// used and in the page recorded here.
								GameFactory.GetInstance().gamePlayModel.playerInfo_before = PageMode.GamePlay_Match;
								GameFactory.GetInstance().gameUI.transform.FindChild ("GameUI").gameObject.SetActive (false);
						} else {
								GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().cannotConnect ();
						}
						break;
				case "OtherHead_Button":
						if (GameStatus.NetWorkStatus () && GameFactory.GetInstance().gamePlayModel.loginNetWork) {
								GameFactory.GetInstance().playerModelInfo = GameFactory.GetInstance().playerModelAnother;
								GameFactory.GetInstance().otherUI.SetActive (true);
								GameFactory.GetInstance().otherUI.transform.FindChild ("PlayerInfo").gameObject.SetActive (true);
								GameFactory.GetInstance().gamePlayModel.playerInfo_before = PageMode.GamePlay_Match;
								GameFactory.GetInstance().gameUI.transform.FindChild ("GameUI").gameObject.SetActive (false);
						} else {
								GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().cannotConnect ();
						}
						break;
				case "MyHeadFree_Button":
						if (GameStatus.NetWorkStatus () && GameFactory.GetInstance().gamePlayModel.loginNetWork) {
								GameFactory.GetInstance().playerModelInfo = GameFactory.GetInstance().playerModel;
								GameFactory.GetInstance().otherUI.SetActive (true);
								GameFactory.GetInstance().otherUI.transform.FindChild ("PlayerInfo").gameObject.SetActive (true);
								GameFactory.GetInstance().gamePlayModel.playerInfo_before = PageMode.GamePlay_Free;
								GameFactory.GetInstance().gameUI.transform.FindChild ("GameUI").gameObject.SetActive (false);
						} else {
								GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().cannotConnect ();
						}
						break;
				case "Expression_Button":
						expression.SetActive (true);
						break;
				}
		}
    
		public void ExpressiOnClick (GameObject _obj)
		{
				expressionName = _obj.name;
				// When expressionBool is true, the local animation starts immediately, even if the
				// player is offline, and the name is then sent to the opponent's uid. When it is
				// false, no animation plays and the server is asked through
				// "emoticon_if_available_events" instead. In every case the picker closes at the
				// end.
				if (GameFactory.GetInstance ().expressionBool) {
						StartCoroutine (ShowExpression (true, expressionName));	
						if (GameStatus.NetWorkStatus () && GameFactory.GetInstance().gamePlayModel.loginNetWork) {				
								GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().showWaitSmartCallBack ();
								// The name is read back through the gameUI object's GameUI
								// component rather than from this instance's field.
								SmartFox.smartSendExpression ("emoticon_send_events", GameFactory.GetInstance().gameUI.GetComponent<GameUI> ().expressionName, GameFactory.GetInstance().playerModelAnother.uid);
						} else {
								GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().cannotConnect ();
						}
				} else {
						if (GameStatus.NetWorkStatus () && GameFactory.GetInstance().gamePlayModel.loginNetWork) {
								GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().showWaitSmartCallBack ();
								SmartFox.smartExtension ("emoticon_if_available_events", string.Empty, string.Empty);
						} else {
								GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().cannotConnect ();
						}
				}
				expression.SetActive (false);
		}
    
		public void showBuyExpression ()
		{
				// This only activates the BuyExpression panel under buyToApp.
				GameFactory.GetInstance().buyToApp.transform.FindChild ("BuyExpression").gameObject.SetActive (true);
		}
    
		/**
	 * 显示玩家聊天
	 */
		public IEnumerator ShowExpression (bool _isMe, string _expresssionName)
		{
				// Both branches run the same animation on different sprites. The sprite grows and
				// fades in together in steps of 0.1 up to the 1.1 bound, with 0.05 s per step. It
				// is held for 2 s and then hidden with zero scale and zero alpha. Two overlapping
				// runs for the same player write to the same sprite.
				if (_isMe) {
						expression_Me.GetComponent<UISprite> ().spriteName = _expresssionName;
						for (float i = 0; i <= 1.1f; i+=0.1f) {
								expression_Me.localScale = new Vector3 (i, i, i);
								expression_Me.GetComponent<UISprite> ().color = new Color (1, 1, 1, i);
								yield return new WaitForSeconds (0.05f);
						}
						yield return new WaitForSeconds (2);
						expression_Me.localScale = Vector3.zero;
						expression_Me.GetComponent<UISprite> ().color = new Color (1, 1, 1, 0);
				} else {
						expression_It.GetComponent<UISprite> ().spriteName = _expresssionName;
						for (float i = 0; i <= 1.1f; i+=0.1f) {
								expression_It.localScale = new Vector3 (i, i, i);
								expression_It.GetComponent<UISprite> ().color = new Color (1, 1, 1, i);
								yield return new WaitForSeconds (0.05f);
						}
						yield return new WaitForSeconds (2);
						expression_It.localScale = Vector3.zero;
						expression_It.GetComponent<UISprite> ().color = new Color (1, 1, 1, 0);
				}  
		}
		
		/**
	 * 切换左手模式
	 */
		public void leftHand ()
		{
				// Mirrors rightHand by flipping the sign of each x. BackHomePage_Button and
				// Menu_Button share x -290 here, and the back button is turned 180 degrees on Y.
				// Menu_Sprite goes to -486, the same position OnEnable restores.
				gameObject.transform.FindChild ("GameUI").FindChild ("BackHomePage_Button").localPosition = new Vector3 (-290f, -594f, 0f);
				gameObject.transform.FindChild ("GameUI").FindChild ("BackHomePage_Button").eulerAngles = new Vector3 (0f, 180f, 0f);
				gameObject.transform.FindChild ("GameUI").FindChild ("Expression_Button").localPosition = new Vector3 (290f, -594f, 0f);
				gameObject.transform.FindChild ("GameUI").FindChild ("Rotate_Button").localPosition = new Vector3 (160f, -594f, 0f);
				gameObject.transform.FindChild ("GameUI").FindChild ("Menu_Button").localPosition = new Vector3 (-290f, -594f, 0f);
				gameObject.transform.FindChild ("GameUI").FindChild ("Menu_Sprite").localPosition = new Vector3 (-486f, -554f, 0f);
				gameObject.transform.FindChild ("GameUI").FindChild ("Free_Button").localPosition = new Vector3 (290f, -480f, 0f);
				gameObject.transform.FindChild ("GameUI").FindChild ("Prompt_Sprite").FindChild ("Label").localPosition = new Vector3 (90f, -7f, 0f);
				// Left-hand mode shows shou and hides shou_L on xuanDingObj; rightHand does the
				// opposite.
				GameFactory.GetInstance().xuanDingObj.transform.FindChild ("shou").gameObject.SetActive (true);
				GameFactory.GetInstance().xuanDingObj.transform.FindChild ("shou_L").gameObject.SetActive (false);
		}
		
		/**
	 * 切换右手模式
	 */
		public void rightHand ()
		{
				// Restores the right-hand positions. Every x here is the negation of the one set
				// in leftHand, except the Prompt_Sprite label, which moves from 90 to -61, and the
				// back button, whose Y rotation returns to zero.
				gameObject.transform.FindChild ("GameUI").FindChild ("BackHomePage_Button").localPosition = new Vector3 (290f, -594f, 0f);
				gameObject.transform.FindChild ("GameUI").FindChild ("BackHomePage_Button").eulerAngles = new Vector3 (0f, 0f, 0f);
				gameObject.transform.FindChild ("GameUI").FindChild ("Expression_Button").localPosition = new Vector3 (-290f, -594f, 0f);
				gameObject.transform.FindChild ("GameUI").FindChild ("Rotate_Button").localPosition = new Vector3 (-160f, -594f, 0f);
				gameObject.transform.FindChild ("GameUI").FindChild ("Menu_Button").localPosition = new Vector3 (290f, -594f, 0f);
				gameObject.transform.FindChild ("GameUI").FindChild ("Menu_Sprite").localPosition = new Vector3 (486f, -554f, 0f);
				gameObject.transform.FindChild ("GameUI").FindChild ("Free_Button").localPosition = new Vector3 (-290f, -480f, 0f);
				gameObject.transform.FindChild ("GameUI").FindChild ("Prompt_Sprite").FindChild ("Label").localPosition = new Vector3 (-61f, -7f, 0f);
				GameFactory.GetInstance().xuanDingObj.transform.FindChild ("shou").gameObject.SetActive (false);
				GameFactory.GetInstance().xuanDingObj.transform.FindChild ("shou_L").gameObject.SetActive (true);
		}
}
