/*
 * Handles the two buttons of a dialog for a game that was cut off. One button rejoins the saved
 * room and the other gives up the match. Both need the network to be up and the player to be
 * logged in; otherwise they show the cannot-connect notice.
 */
using UnityEngine;

public class BreakUI : MonoBehaviour {
		
		// Use this for initialization
		void Start ()
		{
	
		}
		// Update is called once per frame
		void Update ()
		{
	
		}
	
		public void OnActive (GameObject obj)
		{
				switch (obj.name) {
				case "GoOnGame_Button":
						// Both this check and the one under GiveUp_Button take the same fallback.
						// If either condition is false, nothing goes to the server.
						if (GameStatus.NetWorkStatus () && GameFactory.GetInstance ().gamePlayModel.loginNetWork) {
								SmartFox.smartJoinReconnectRoom (GameFactory.GetInstance ().playerModel.roomName);
								// The flag is raised only after the rejoin request is sent, so
								// another part of the code can tell that the next room reply
								// belongs to a reconnect.
								GameFactory.GetInstance ().gamePlayModel.joinReconnectRoomBool = true;
						} else {
								GameFactory.GetInstance ().initGameObj.GetComponent <InitGame> ().cannotConnect ();
						}
						break;
				case "GiveUp_Button":
						if (GameStatus.NetWorkStatus () && GameFactory.GetInstance ().gamePlayModel.loginNetWork) {
								// The give-up request names the room by playerModel.roomName and
								// sends the local uid as loser_user_id.
								SmartFox.smartServer ("give_up", GameFactory.GetInstance ().playerModel.roomName, "loser_user_id", GameFactory.GetInstance ().playerModel.uid.ToString ());
						} else {
								GameFactory.GetInstance ().initGameObj.GetComponent<InitGame> ().cannotConnect ();
						}
						break;
				default:
						break;
				}
		}
}
