/*
 * Waiting screen for joining a room with a chosen opponent. OnEnable fills in both players' names
 * and avatars and sets a status message from the opponent's online status and whether the local
 * player owns the room. Update animates dots on Point_Label while showPoint is true, and closes
 * the screen once the game-over UI appears. The owner answers with Agree or Refuse, which set a
 * user variable. otherOnLine updates the view when the opponent comes online.
 */
using UnityEngine;

public class JoinMemoryRoomUI : MonoBehaviour {
		
		// Use this for initialization
		void Start ()
		{
	
		}
	
		void OnEnable ()
		{
				// Nothing is filled in unless the network is up and the player is logged in.
				// gamePlayModel is checked for null before loginNetWork is read from it.
				if (GameStatus.NetWorkStatus () && GameFactory.GetInstance ().gamePlayModel != null && GameFactory.GetInstance ().gamePlayModel.loginNetWork) {
						transform.FindChild ("MyHead").FindChild ("Name_Label").GetComponent <UILabel> ().text = GameFactory.GetInstance ().playerModel.playerName;
						// A sex value of 0 loads the woman texture and 1 loads the man texture.
						// Any other value keeps whatever texture is already set. In all cases the
						// photo download below is then asked to replace it.
						if (GameFactory.GetInstance ().playerModel.playerSex == 0) {
								transform.FindChild ("MyHead").GetComponent<UITexture> ().mainTexture = Resources.Load ("Textures/woman") as Texture;
						} else if (GameFactory.GetInstance ().playerModel.playerSex == 1) {
								transform.FindChild ("MyHead").GetComponent<UITexture> ().mainTexture = Resources.Load ("Textures/man") as Texture;
						}
						AsyncImageDownload.Instance.SetAsyncImage (GameFactory.GetInstance ().playerModel.playerPhoto, transform.FindChild ("MyHead").GetComponent<UITexture> ());
						transform.FindChild ("OtherHead").FindChild ("Name_Label").GetComponent <UILabel> ().text = GameFactory.GetInstance ().playerModelAnother.playerName;
						if (GameFactory.GetInstance ().playerModelAnother.playerSex == 0) {
								transform.FindChild ("OtherHead").GetComponent<UITexture> ().mainTexture = Resources.Load ("Textures/woman") as Texture;
						} else if (GameFactory.GetInstance ().playerModelAnother.playerSex == 1) {
								transform.FindChild ("OtherHead").GetComponent<UITexture> ().mainTexture = Resources.Load ("Textures/man") as Texture;
						}
						AsyncImageDownload.Instance.SetAsyncImage (GameFactory.GetInstance ().playerModelAnother.playerPhoto, transform.FindChild ("OtherHead").GetComponent<UITexture> ());
						// The dot animation is switched back on at each fill. The owner case below
						// can turn it off again.
						showPoint = true;
						// An onLine_status of "1" hides the offline marker Sprite. The owner is
						// prompted to accept, and the dots are stopped. A non-owner is told to
						// wait for the owner. Any other status shows the marker and an "opponent
						// coming online" message.
						if (GameFactory.GetInstance ().playerModelAnother.onLine_status.Equals ("1")) {
								transform.FindChild ("OtherHead").FindChild ("Sprite").gameObject.SetActive (false);
								if (GameFactory.GetInstance ().playerModel.ownerBool) {
										transform.FindChild ("Point_Label").FindChild ("Label").GetComponent <UILabel> ().text = "快点接受挑战吧!";
										showPoint = false;
								} else {
										transform.FindChild ("Point_Label").FindChild ("Label").GetComponent <UILabel> ().text = "等待房主同意";
								}
						} else {
								transform.FindChild ("OtherHead").FindChild ("Sprite").gameObject.SetActive (true);
								transform.FindChild ("Point_Label").FindChild ("Label").GetComponent <UILabel> ().text = "对手正在上线";
						}
			
						// Only the room owner gets Agree and Refuse. The owner also asks the
						// server about the opponent's online status by uid. A reply that reports
						// the opponent online would lead to otherOnLine.
						if (GameFactory.GetInstance ().playerModel.ownerBool) {
								transform.FindChild ("Agree_Button").gameObject.SetActive (true);
								transform.FindChild ("Refuse_Button").gameObject.SetActive (true);
								
								SmartFox.smartExtension ("get_whether_online_events", "by_user_name", GameFactory.GetInstance ().playerModelAnother.uid);
						} else {
								transform.FindChild ("Agree_Button").gameObject.SetActive (false);
								transform.FindChild ("Refuse_Button").gameObject.SetActive (false);
						}
				}
		}
		/// <summary>
		/// Seconds left until the next dot step.
		/// </summary>
		float time = 0.5f;
		/// <summary>
		/// The dot step to show next: 1 means ".", 2 means "..", and 3 means "...", after which it
		/// wraps back to 1.
		/// </summary>
		int index = 1;
		/// <summary>
		/// When true, Point_Label shows the animated dots. When false, Point_Label is cleared each
		/// frame. Its child Label, which holds the status message, is left alone.
		/// </summary>
		bool showPoint = true;

		// Update is called once per frame
		void Update ()
		{
				// This screen closes itself as soon as the game-over UI becomes active.
				if (GameFactory.GetInstance ().gameoverUI.activeSelf) {
						gameObject.SetActive (false);
				}
				if (showPoint) {
						// With a 0.5 s step, the dots go ".", "..", "...", and then "." again, so
						// a full cycle takes 1.5 s. The time and index values carry over between
						// enables.
						if (time > 0) {
								time -= Time.deltaTime;
						} else {
								if (index == 1) {
										transform.FindChild ("Point_Label").GetComponent <UILabel> ().text = ".";
										index = 2;
								} else if (index == 2) {
										transform.FindChild ("Point_Label").GetComponent<UILabel> ().text = "..";
										index = 3;
								} else if (index == 3) {
										transform.FindChild ("Point_Label").GetComponent<UILabel> ().text = "...";
										index = 1;
								}
								time = 0.5f;
						}
				}else{
					transform.FindChild("Point_Label").GetComponent<UILabel>().text = string.Empty;
				}
		}

		void OnActive (GameObject obj)
		{
				switch (obj.name) {
				// Agree and Refuse both show the wait overlay and then set the user variable
				// "operation", to "1" for Agree and "0" for Refuse. When offline, they only show
				// the cannot-connect notice.
				case "Agree_Button":
						//发送数据 1
						if (GameStatus.NetWorkStatus () && GameFactory.GetInstance ().gamePlayModel.loginNetWork) {
								GameFactory.GetInstance ().initGameObj.GetComponent <InitGame> ().showWaitSmartCallBack ();
								SmartFox.addUserVariable ("operation", "1");
						} else {
								GameFactory.GetInstance ().initGameObj.GetComponent <InitGame> ().cannotConnect ();
						}
						break; 
				case "Refuse_Button":
						//发送数据
						if (GameStatus.NetWorkStatus () && GameFactory.GetInstance ().gamePlayModel.loginNetWork) {
								GameFactory.GetInstance ().initGameObj.GetComponent <InitGame> ().showWaitSmartCallBack ();
								SmartFox.addUserVariable ("operation", "0");
						} else {
								GameFactory.GetInstance ().initGameObj.GetComponent <InitGame> ().cannotConnect ();
						}
						break;
				default:
						break;
				}
		}
    
		/// <summary>
		/// Sets the same view as the non-owner online case in OnEnable. It does not change
		/// showPoint, so the dots keep running.
		/// </summary>
		public void otherOnLine ()
		{
				transform.FindChild ("OtherHead").FindChild ("Sprite").gameObject.SetActive (false);
				transform.FindChild ("Point_Label").FindChild ("Label").GetComponent <UILabel> ().text = "等待房主同意";
		}
}
