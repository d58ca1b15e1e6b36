/*
 * Shows a reconnect overlay with a pulsing icon and a spinning sprite. When enabled, it may
 * restart the server connection. It then waits until the login result flag is raised or 10 seconds
 * pass, shows a success or failure toast, rejoins the saved room if the game screen is up, and
 * closes itself.
 */
using UnityEngine;
using System.Collections;

public class DisConnectLogoUI : MonoBehaviour
{
		/// <summary>
		/// Unity calls the first OnEnable before Start. So this stays false on the first enable,
		/// and the reconnect and animation are skipped for it.
		/// </summary>
		bool init;
		/// <summary>
		/// This is the countdown in seconds before a timeout is treated as a login callback. It is
		/// reset on each enable and on each handled callback.
		/// </summary>
		float time = 10;
	
		void OnEnable ()
		{
				time = 10;
				
				// This branch runs from the second enable on.
				if (init) {
						//判断网络环境。
						if (GameStatus.NetWorkStatus () && !GameFactory.GetInstance ().gamePlayModel.loginNetWork) {
								//重新开启连接
								SmartFox.smartInit ();
								SmartFox.smartConnect ();
						}
						
						Hashtable hash = new Hashtable ();
						hash.Add ("scale", new Vector3 (0.7f, 0.7f, 0.7f));
						hash.Add ("time", 1);
						hash.Add ("loopType", iTween.LoopType.pingPong);
						// A fresh ping-pong scale tween is started on Icon every time the overlay
						// opens.
						iTween.ScaleTo (transform.FindChild ("Icon").gameObject, hash);
					
						if (!GameStatus.NetWorkStatus ()) {
								transform.FindChild ("Desc_Label").GetComponent <UILabel> ().text = StringConfig.needConnectNet;
						} else if (!GameFactory.GetInstance ().gamePlayModel.loginNetWork) {
								transform.FindChild ("Desc_Label").GetComponent <UILabel> ().text = StringConfig.reconnectionServer;
						}

				}
				
				// The wait overlay is hidden so it does not stack on top of this one.
				if (GameFactory.GetInstance ().waitSmartCallBack.activeSelf) {
						GameFactory.GetInstance ().waitSmartCallBack.SetActive (false);
				}
		}

		// Use this for initialization
		void Start ()
		{
				if (!init) {
						init = true;
				}
		}
	

	
		// Update is called once per frame
		void Update ()
		{
				// The callback flag is cleared as soon as it is seen, so each login result is
				// handled only once.
				if (GameFactory.GetInstance ().gamePlayModel.callbackLoginBool) {
						GameFactory.GetInstance ().gamePlayModel.callbackLoginBool = false;
						time = 10;
						if (GameFactory.GetInstance ().gamePlayModel.loginNetWork) {
								GameFactory.GetInstance ().initGameObj.GetComponent<InitGame> ().showToast (StringConfig.loginSucess);
								// Rejoining is tried only while the game screen is active and a
								// room name was saved. An empty roomName means there is nothing to
								// rejoin.
								if (GameFactory.GetInstance ().gameUI.activeSelf && !GameFactory.GetInstance ().playerModel.roomName.Equals (string.Empty)) {
										SmartFox.smartJoinReconnectRoom (GameFactory.GetInstance ().playerModel.roomName);
										GameFactory.GetInstance ().gamePlayModel.joinReconnectRoomBool = true;
								}
						} else
								GameFactory.GetInstance ().initGameObj.GetComponent<InitGame> ().showToast (StringConfig.loginFail);

						gameObject.SetActive (false);
				}

				if (time > 0) {
						time -= Time.deltaTime;
				} else {
						// When the timer runs out, a login callback is forced. On the next frame
						// the block above reads loginNetWork and reports either success or
						// failure.
						GameFactory.GetInstance ().gamePlayModel.callbackLoginBool = true;
				}

				gameObject.transform.FindChild ("Sprite").Rotate (new Vector3 (0f, 0f, 1f), 100 * Time.deltaTime);
		}
}
