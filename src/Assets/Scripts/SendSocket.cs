/*
 * Builds the outgoing JSON messages. Every message has msgType, clintId (the local playerCode),
 * mate_type and json_object. Apart from heart, json_object is a nested object that is serialized
 * first and then written as a string value, which is why ReceiveSocket parses it a second time.
 * Some builders also change local game or UI state before serializing, so calling them has side
 * effects beyond returning text. Positions go out as "x@y@z" through posToString.
 */
using UnityEngine;
using System; //引用命名空间 
using System.Text;
using System.Globalization;
using LitJson;


public class SendSocket {
	
	/// <summary>
	/// Returns an empty string for any msgType without a case, including heart, whose builder is
	/// called directly.
	/// </summary>
	public static string sendMessage(int msgType) {

		string messageStr = string.Empty;
		
		switch (msgType){
			case (int)Message.login:
				messageStr = SendSocket.loginMsg();
				break; 
			case (int)Message.strike:
				messageStr = SendSocket.strikeMsg();
				break; 
			case (int)Message.change:
				messageStr = SendSocket.changeMsg();
				break; 
			case (int)Message.chooseColor:
				messageStr = SendSocket.chooseColor();
				break; 
			case (int)Message.roundOver:
				messageStr = SendSocket.roundOver();
				break; 
			case (int)Message.gameCatch:
				messageStr = SendSocket.gameCatch();
				break; 
			case (int)Message.moveCueBall:
				messageStr = SendSocket.moveCueBall();
				break; 
			
		} 
		return messageStr;
	}
	
	/// <summary>
	/// The inner object carries userCode as a string. remoteAddr and issuer are fixed literals and
	/// are not read from game state.
	/// </summary>
	public static string loginMsg() {

		StringBuilder jsonStr = new StringBuilder();
		JsonWriter jsonWriter = new JsonWriter(jsonStr);

		jsonWriter.WriteObjectStart();

		jsonWriter.WritePropertyName("msgType");
		jsonWriter.Write((int)(Message.login));

		jsonWriter.WritePropertyName("clintId");
		jsonWriter.Write(GameFactory.GetInstance().playerModel.playerCode);

		jsonWriter.WritePropertyName("mate_type");
		jsonWriter.Write(GameFactory.GetInstance().gamePlayModel.mate_type);

		jsonWriter.WritePropertyName("json_object");

		StringBuilder json_object = new StringBuilder();
		JsonWriter json_object_won = new JsonWriter(json_object);
		json_object_won.WriteObjectStart();

		json_object_won.WritePropertyName("userCode");
		json_object_won.Write(GameFactory.GetInstance().playerModel.playerCode.ToString());

		json_object_won.WritePropertyName("remoteAddr");
		json_object_won.Write("192.168.1.1");

		json_object_won.WritePropertyName("issuer");
		json_object_won.Write("telnonor");

		json_object_won.WriteObjectEnd();
		
		// The inner object is written as an escaped string value, not as a nested JSON object.
		jsonWriter.Write(json_object.ToString());
		jsonWriter.WriteObjectEnd();

		return jsonStr.ToString();
	}
	
	/// <summary>
	/// Order matters: it publishes the room variable, applies the local turn outcome, resets both
	/// round timers, freezes the cue ball and only then serializes. A non-Null change hands the
	/// turn to the opponent: the camera tweens to the overview pose, the cue is hidden and
	/// changeUserCode becomes the opponent's uid. Null keeps the turn local: the UI returns to ball
	/// choosing and the cue is shown.
	/// </summary>
	public static string changeMsg() {
		SmartFox.addRoomVariableUid("user_status", GameFactory.GetInstance().change.ToString());
		
		if(GameFactory.GetInstance().change != Change.Null){
			GameFactory.GetInstance().gamePlayModel.sendChange = true;

			iTween.MoveTo(Camera.main.gameObject,new Vector3(Config.startNewLayPosX,Config.startNewLayPosY,Config.startNewLayPosZ),Config.itweenTime);
			iTween.RotateTo(Camera.main.gameObject,new Vector3(Config.startNewLayRotX,Config.startNewLayRotY,Config.startNewLayRotZ),Config.itweenTime);
			
			GameFactory.GetInstance().gamePlayModel.changeUserCode = GameFactory.GetInstance().playerModelAnother.uid;
			
			GameFactory.GetInstance().cueObj.SetActive(false);

		}
		else{
			// In StrikeBall mode the Bluetooth flag is cleared and the cue model is re-centred on
			// its local x axis before the mode switches to ChooseBall.
			if(GameFactory.GetInstance().playMode == PlayMode.StrikeBall){
				GameFactory.GetInstance().blueTouthLEObj.GetComponent<BluetoothLE>().flag = string.Empty;

				Transform qiuGan = GameFactory.GetInstance().cueObj.transform.FindChild("QiuGan").FindChild("QiuGan").FindChild("Model");
				qiuGan.transform.localPosition = new Vector3(0,qiuGan.transform.localPosition.y,qiuGan.transform.localPosition.z);
			}

			OnClick.instance.readHit_Button.SetActive(false);
			GameFactory.GetInstance().playMode = PlayMode.ChooseBall;
			OnClick.instance.strikeBall_Button.SetActive(true);
			
			GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cueShow();
			
			GameFactory.GetInstance().gamePlayModel.changeUserCode = GameFactory.GetInstance().playerModel.uid;
		}
		
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().changeTitleProgress();

		GameFactory.GetInstance().playerModel.roundTime = GameFactory.GetInstance().gamePlayModel.roundTime;
		GameFactory.GetInstance().playerModelAnother.roundTime = GameFactory.GetInstance().gamePlayModel.roundTime;

		// The cue ball (key 0) must still be in ballDic. It is made kinematic and a trigger so
		// that physics will not move it while the turn changes.
		GameFactory.GetInstance().ballDic [0].transform.GetComponent<Rigidbody>().isKinematic = true;
		GameFactory.GetInstance().ballDic [0].transform.GetComponent<SphereCollider>().isTrigger = true;

		StringBuilder jsonStr = new StringBuilder();
		JsonWriter jsonWriter = new JsonWriter(jsonStr);
		
		jsonWriter.WriteObjectStart();
		
		jsonWriter.WritePropertyName("msgType");
		jsonWriter.Write((int)(Message.change));
		
		jsonWriter.WritePropertyName("clintId");
		jsonWriter.Write(GameFactory.GetInstance().playerModel.playerCode);
		
		jsonWriter.WritePropertyName("mate_type");
		jsonWriter.Write(GameFactory.GetInstance().gamePlayModel.mate_type);

		jsonWriter.WritePropertyName("json_object");
		
		StringBuilder json_object = new StringBuilder();
		JsonWriter json_object_won = new JsonWriter(json_object);
		json_object_won.WriteObjectStart();
		
		json_object_won.WritePropertyName("change");
		json_object_won.Write(GameFactory.GetInstance().change.ToString());

		json_object_won.WritePropertyName("serveCueBall");
		json_object_won.Write(GameFactory.GetInstance().gamePlayModel.serveCueBall.ToString());

		// Balls on the table are written both as "k":"k" and as "kPos", while removed balls only
		// get "kPos". changeReceive relies on this difference to tell which balls are gone.
		foreach (int key in GameFactory.GetInstance().ballDic.Keys){
				json_object_won.WritePropertyName(key.ToString());
				json_object_won.Write(key.ToString());
				json_object_won.WritePropertyName(key + "Pos");
				json_object_won.Write(posToString(GameFactory.GetInstance().ballDic[key].transform.position,true));
		}
		foreach (int key in GameFactory.GetInstance().ballDicRemove.Keys){
			json_object_won.WritePropertyName(key + "Pos");
			json_object_won.Write(posToString(GameFactory.GetInstance().ballDicRemove[key].transform.position,true));
		}
		
		// userCode names whoever plays next: the local uid when change is Null, otherwise the
		// opponent's uid. This matches the changeUserCode value set above.
		json_object_won.WritePropertyName("userCode");

		if(GameFactory.GetInstance().change == Change.Null){
			json_object_won.Write(GameFactory.GetInstance().playerModel.uid.ToString());
		}
		else{
			json_object_won.Write(GameFactory.GetInstance().playerModelAnother.uid.ToString());
		}


		json_object_won.WriteObjectEnd();
		
		jsonWriter.Write(json_object.ToString());
		jsonWriter.WriteObjectEnd();



		return jsonStr.ToString();
	}
	
	/// <summary>
	/// Serializes the strikeModel filled before the shot. The cue vectors keep their real y value,
	/// while ball positions are flattened to Config.ballHigh. Only balls in strikeModel.ballPos are
	/// written, and strikeReceive treats any ball left out as removed.
	/// </summary>
	public static string strikeMsg() {
		StrikeModel strikeModel = GameFactory.GetInstance().strikeModel;

		StringBuilder jsonStr = new StringBuilder();
		JsonWriter jsonWriter = new JsonWriter(jsonStr);
		
		jsonWriter.WriteObjectStart();
		
		jsonWriter.WritePropertyName("msgType");
		jsonWriter.Write((int)(Message.strike));
		
		jsonWriter.WritePropertyName("clintId");
		jsonWriter.Write(GameFactory.GetInstance().playerModel.playerCode);
		
		jsonWriter.WritePropertyName("mate_type");
		jsonWriter.Write(GameFactory.GetInstance().gamePlayModel.mate_type);

		jsonWriter.WritePropertyName("json_object");
		
		StringBuilder json_object = new StringBuilder();
		JsonWriter json_object_won = new JsonWriter(json_object);
		json_object_won.WriteObjectStart();
		
		json_object_won.WritePropertyName("cuePos");
		json_object_won.Write(posToString(strikeModel.cuePos,false));

		json_object_won.WritePropertyName("cueRotate");
		json_object_won.Write(posToString(strikeModel.cueRotate,false));

		json_object_won.WritePropertyName("cueStrikePos");
		json_object_won.Write(posToString(strikeModel.cueStrikePos,false));

		json_object_won.WritePropertyName("cueForce");
		json_object_won.Write(strikeModel.cueForce.ToString(CultureInfo.InvariantCulture));

		json_object_won.WritePropertyName("jiasaiBool");
		// Written as a JSON boolean, which strikeReceive casts directly.
		json_object_won.Write(GameFactory.GetInstance().gamePlayModel.jiasaiBool);

		json_object_won.WritePropertyName("rotateBallPosX");
		json_object_won.Write(GameFactory.GetInstance().rotateBallPos.x.ToString(CultureInfo.InvariantCulture));
		json_object_won.WritePropertyName("rotateBallPosY");
		json_object_won.Write(GameFactory.GetInstance().rotateBallPos.y.ToString(CultureInfo.InvariantCulture));



		foreach (int key in strikeModel.ballPos.Keys){
			json_object_won.WritePropertyName(key + "Pos");
			json_object_won.Write(posToString(strikeModel.ballPos[key],true));
		}


		json_object_won.WriteObjectEnd();
		
		jsonWriter.Write(json_object.ToString());
		jsonWriter.WriteObjectEnd();
		
		return jsonStr.ToString();
	}
	
	/// <summary>
	/// Calls showBallSort before serializing. It writes the group opposite to the local sort
	/// together with the opponent's uid, so the receiver assigns that group to the opponent and the
	/// local sort back to this player. An unassigned local sort sends Null, which the receiver
	/// ignores.
	/// </summary>
	public static string chooseColor() {
		
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showBallSort();
		
		StringBuilder jsonStr = new StringBuilder();
		JsonWriter jsonWriter = new JsonWriter(jsonStr);
		
		jsonWriter.WriteObjectStart();
		
		jsonWriter.WritePropertyName("msgType");
		jsonWriter.Write((int)(Message.chooseColor));
		
		jsonWriter.WritePropertyName("clintId");
		jsonWriter.Write(GameFactory.GetInstance().playerModel.playerCode);

		jsonWriter.WritePropertyName("mate_type");
		jsonWriter.Write(GameFactory.GetInstance().gamePlayModel.mate_type);

		jsonWriter.WritePropertyName("json_object");
		
		StringBuilder json_object = new StringBuilder();
		JsonWriter json_object_won = new JsonWriter(json_object);
		json_object_won.WriteObjectStart();
		
		json_object_won.WritePropertyName("chooseColor");
		if(GameFactory.GetInstance().playerModel.sort == PoolEightBallSort.SolidBall){
			json_object_won.Write(PoolEightBallSort.StripeBall.ToString());
		}
		else if(GameFactory.GetInstance().playerModel.sort == PoolEightBallSort.StripeBall){
			json_object_won.Write(PoolEightBallSort.SolidBall.ToString());
		}
		else{
			json_object_won.Write(PoolEightBallSort.Null.ToString());
		}

		json_object_won.WritePropertyName("uid");
		json_object_won.Write(GameFactory.GetInstance().playerModelAnother.uid);


		json_object_won.WriteObjectEnd();
		
		jsonWriter.Write(json_object.ToString());
		jsonWriter.WriteObjectEnd();
		
		return jsonStr.ToString();
	}
	
	/// <summary>
	/// Sends gamePlayModel.winnerUsercode as the winner. ReceiveSocket accepts roundOver messages
	/// but takes no action on them.
	/// </summary>
	public static string roundOver() {

		StringBuilder jsonStr = new StringBuilder();
		JsonWriter jsonWriter = new JsonWriter(jsonStr);
		
		jsonWriter.WriteObjectStart();
		
		jsonWriter.WritePropertyName("msgType");
		jsonWriter.Write((int)(Message.roundOver));
		
		jsonWriter.WritePropertyName("clintId");
		jsonWriter.Write(GameFactory.GetInstance().playerModel.playerCode);

		jsonWriter.WritePropertyName("mate_type");
		jsonWriter.Write(GameFactory.GetInstance().gamePlayModel.mate_type);

		jsonWriter.WritePropertyName("json_object");
		
		StringBuilder json_object = new StringBuilder();
		JsonWriter json_object_won = new JsonWriter(json_object);
		json_object_won.WriteObjectStart();
		
		json_object_won.WritePropertyName("winner");
		json_object_won.Write(GameFactory.GetInstance().gamePlayModel.winnerUsercode);
		
		json_object_won.WriteObjectEnd();
		
		jsonWriter.Write(json_object.ToString());
		jsonWriter.WriteObjectEnd();
		
		return jsonStr.ToString();
	}
	
	/// <summary>
	/// The only builder without a nested object: json_object is written as an empty string.
	/// </summary>
	public static string heart() {
		
		StringBuilder jsonStr = new StringBuilder();
		JsonWriter jsonWriter = new JsonWriter(jsonStr);
		
		jsonWriter.WriteObjectStart();
		
		jsonWriter.WritePropertyName("msgType");
		jsonWriter.Write((int)(Message.heart));
		
		jsonWriter.WritePropertyName("clintId");
		jsonWriter.Write(GameFactory.GetInstance().playerModel.playerCode);
		
		jsonWriter.WritePropertyName("mate_type");
		jsonWriter.Write(GameFactory.GetInstance().gamePlayModel.mate_type);
		
		jsonWriter.WritePropertyName("json_object");
		
		jsonWriter.Write(string.Empty);
		
		jsonWriter.WriteObjectEnd();
		
		return jsonStr.ToString();
	}
	
	/// <summary>
	/// Sends the positions of the balls still in ballDic, each flattened to ballHigh. Balls in
	/// ballDicRemove are left out.
	/// </summary>
	public static string gameCatch() {
		
		StringBuilder jsonStr = new StringBuilder();
		JsonWriter jsonWriter = new JsonWriter(jsonStr);
		
		jsonWriter.WriteObjectStart();
		
		jsonWriter.WritePropertyName("msgType");
		jsonWriter.Write((int)(Message.gameCatch));
		
		jsonWriter.WritePropertyName("clintId");
		jsonWriter.Write(GameFactory.GetInstance().playerModel.playerCode);
		
		jsonWriter.WritePropertyName("mate_type");
		jsonWriter.Write(GameFactory.GetInstance().gamePlayModel.mate_type);
		
		jsonWriter.WritePropertyName("json_object");

		StringBuilder json_object = new StringBuilder();
		JsonWriter json_object_won = new JsonWriter(json_object);
		json_object_won.WriteObjectStart();

		foreach (int key in GameFactory.GetInstance().ballDic.Keys){
			json_object_won.WritePropertyName(key + "Pos");
			json_object_won.Write(posToString(GameFactory.GetInstance().ballDic[key].transform.position,true));
		}

		json_object_won.WriteObjectEnd();
		jsonWriter.Write(json_object.ToString());
		jsonWriter.WriteObjectEnd();
		
		return jsonStr.ToString();
	}
	
	/// <summary>
	/// Sends the cue ball's current position, which must be under key 0 in ballDic. The receiver
	/// stores it in moveCueBallVec3.
	/// </summary>
	public static string moveCueBall() {
		StrikeModel strikeModel = GameFactory.GetInstance().strikeModel;

		StringBuilder jsonStr = new StringBuilder();
		JsonWriter jsonWriter = new JsonWriter(jsonStr);
		
		jsonWriter.WriteObjectStart();
		
		jsonWriter.WritePropertyName("msgType");
		jsonWriter.Write((int)(Message.moveCueBall));
		
		jsonWriter.WritePropertyName("clintId");
		jsonWriter.Write(GameFactory.GetInstance().playerModel.playerCode);
		
		jsonWriter.WritePropertyName("mate_type");
		jsonWriter.Write(GameFactory.GetInstance().gamePlayModel.mate_type);
		
		jsonWriter.WritePropertyName("json_object");
		
		StringBuilder json_object = new StringBuilder();
		JsonWriter json_object_won = new JsonWriter(json_object);
		json_object_won.WriteObjectStart();

		json_object_won.WritePropertyName("moveCueBall");
		json_object_won.Write(posToString(GameFactory.GetInstance().ballDic [0].transform.position,true));
		
		json_object_won.WriteObjectEnd();
		jsonWriter.Write(json_object.ToString());
		jsonWriter.WriteObjectEnd();
		
		return jsonStr.ToString();
	}

	public static string posToString(Vector3 vect3, bool ball){
		string vect3Str = string.Empty;
		if(ball){
			vect3Str = vect3.x.ToString(CultureInfo.InvariantCulture) + "@" + Config.ballHigh.ToString(CultureInfo.InvariantCulture) + "@" + vect3.z.ToString(CultureInfo.InvariantCulture);
		}
		else{
			vect3Str = vect3.x.ToString(CultureInfo.InvariantCulture) + "@" + vect3.y.ToString(CultureInfo.InvariantCulture) + "@" + vect3.z.ToString(CultureInfo.InvariantCulture);
		}
		return  vect3Str;
	}

}
