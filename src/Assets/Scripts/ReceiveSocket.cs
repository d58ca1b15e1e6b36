/*
 * Decodes incoming server messages and copies their contents into the shared GameFactory models.
 * receiveMessage reads msgType and routes each message to one handler, and most handlers end by
 * raising a boolean on gamePlayModel so that other code can react. Several messages carry a
 * "json_object" field that is itself a JSON-encoded string, so it is parsed a second time. Vectors
 * arrive as "x@y@z" text, the format SendSocket.posToString produces. When reconnectBool is true,
 * change and moveCueBall messages only bring the table up to date and raise no turn flags.
 */
using UnityEngine;
using System.Collections.Generic;
using System; //引用命名空间 
using System.Globalization;
using LitJson;


public class ReceiveSocket {
	
	/// <summary>
	/// Handlers for change, strike, chooseColor, heart and moveCueBall receive only the inner
	/// json_object string. loginOne, login, gameOver, reconnect and timeChange receive the whole
	/// message and read its "date" object. roundOver, and any msgType not listed here, are dropped
	/// without effect.
	/// </summary>
	public static void receiveMessage(string json, bool reconnectBool) {

		JsonData item = JsonMapper.ToObject(json);

		string json_object = string.Empty;
		// msgType must be a JSON integer for this cast to succeed.
		int msgType = (int)item["msgType"];
		switch (msgType){
			case (int)MessageOne.loginOne:
				ReceiveSocket.loginOneReceive(json);
				break; 
			case (int)Message.login:
				ReceiveSocket.loginReceive(json);
				break; 
			case (int)Message.change:
				json_object = (string)item["json_object"];
				ReceiveSocket.changeReceive(json_object, reconnectBool);
				break; 
			case (int)Message.strike:
				json_object = (string)item["json_object"];
				ReceiveSocket.strikeReceive(json_object);
				break; 
			case (int)Message.chooseColor:
				json_object = (string)item["json_object"];
				ReceiveSocket.chooseColorReceive(json_object);
				break; 
			case (int)Message.roundOver:
				break; 
			case (int)Message.gameOver:
				ReceiveSocket.gameOverReceive(json);
				break; 
			case (int)Message.heart:
				// After gameoverBool is set, heartbeats are ignored, so the round timers stop
				// being overwritten.
				if(!GameFactory.GetInstance().gameoverBool){
					json_object = (string)item["json_object"];
					ReceiveSocket.heart(json_object);
				}
				break; 
			case (int)Message.moveCueBall:
				json_object = (string)item["json_object"];
				ReceiveSocket.moveCueBall(json_object, reconnectBool);
				break; 
			case (int)Message.reconnect:
				
				ReceiveSocket.reconnect(json);				
				break; 
			case (int)Message.timeChange:
				ReceiveSocket.timeChange(json);				
				break; 

			} 
	}
	
	/// <summary>
	/// Fills only the local playerModel from date.login_user_json. The nickname gets the
	/// StringConfig.nicknameUI prefix, gold and sex must be JSON integers and the rank a string. It
	/// then raises loginOneMsg.
	/// </summary>
	public static void loginOneReceive(string json) {
		JsonData item = JsonMapper.ToObject(json);
		JsonData data = item["date"];
		JsonData login_user_json = data["login_user_json"];
		
		GameFactory.GetInstance().playerModel.playerName = StringConfig.nicknameUI + (string)login_user_json["userName"];
		GameFactory.GetInstance().playerModel.playerPhoto = (string)login_user_json["iconUrl"];
		GameFactory.GetInstance().playerModel.gold = (int)login_user_json["gold"];
		GameFactory.GetInstance().playerModel.playerRank = (string)login_user_json["my_fighting_capacity_rank"];
		GameFactory.GetInstance().playerModel.playerSex = (int)login_user_json["sex"];
		GameFactory.GetInstance().gamePlayModel.loginOneMsg = true;
	}
	
	/// <summary>
	/// The local player is located by comparing playerModel.playerCode with the userCode of the
	/// "1p" and "2p" slots. Slot 1p makes the local player the Batter and slot 2p makes them Match.
	/// The other slot's data is copied into playerModelAnother.
	/// </summary>
	public static void loginReceive(string json) {

		JsonData item = JsonMapper.ToObject(json);
		JsonData data = item["date"];

		// These two gold values arrive as strings and need int.Parse, unlike the per-player gold,
		// which is a JSON integer.
		GameFactory.GetInstance().gamePlayModel.subGold = int.Parse((string)data["competition_system_gold_value"]);
		GameFactory.GetInstance().gamePlayModel.addGold = int.Parse((string)data["competition_system_award_gold_value"]);


		JsonData p1 = data["1p"];
		JsonData p2 = data["2p"];
		
		if(GameFactory.GetInstance().playerModel.playerCode == (int)p1["userCode"]){
			GameFactory.GetInstance().playerType = PlayerType.Batter;
			
			GameFactory.GetInstance().playerModel.playerName = StringConfig.nicknameUI + (string)p1["userName"];
			GameFactory.GetInstance().playerModel.playerPhoto = (string)p1["iconUrl"];
			GameFactory.GetInstance().playerModel.playerRank = (string)p1["my_fighting_capacity_rank"];
			GameFactory.GetInstance().playerModel.gold = (int)p1["gold"];
			GameFactory.GetInstance().playerModel.playerSex = (int)p1["sex"];

			GameFactory.GetInstance().playerModelAnother.playerCode = (int)p2["userCode"];
			GameFactory.GetInstance().playerModelAnother.playerName = StringConfig.nicknameUI + (string)p2["userName"];
			GameFactory.GetInstance().playerModelAnother.playerPhoto = (string)p2["iconUrl"];
			GameFactory.GetInstance().playerModelAnother.playerRank = (string)p2["my_fighting_capacity_rank"];
			GameFactory.GetInstance().playerModelAnother.gold = (int)p2["gold"];
			GameFactory.GetInstance().playerModelAnother.playerSex = (int)p2["sex"];
		}
		else if(GameFactory.GetInstance().playerModel.playerCode == (int)p2["userCode"]){
			GameFactory.GetInstance().playerType = PlayerType.Match;

			GameFactory.GetInstance().playerModelAnother.playerCode = (int)p1["userCode"];
			GameFactory.GetInstance().playerModelAnother.playerName = StringConfig.nicknameUI + (string)p1["userName"];
			GameFactory.GetInstance().playerModelAnother.playerPhoto = (string)p1["iconUrl"];
			GameFactory.GetInstance().playerModelAnother.playerRank = (string)p1["my_fighting_capacity_rank"];
			GameFactory.GetInstance().playerModelAnother.gold = (int)p1["gold"];
			GameFactory.GetInstance().playerModelAnother.playerSex = (int)p1["sex"];
		
			GameFactory.GetInstance().playerModel.playerName = StringConfig.nicknameUI + (string)p2["userName"];
			GameFactory.GetInstance().playerModel.playerPhoto = (string)p2["iconUrl"];
			GameFactory.GetInstance().playerModel.playerRank = (string)p2["my_fighting_capacity_rank"];
			GameFactory.GetInstance().playerModel.gold = (int)p2["gold"];
			GameFactory.GetInstance().playerModel.playerSex = (int)p2["sex"];
		}
		// loginMsg is raised even when neither slot matches the local code; in that case only the
		// gold values have been updated.
		GameFactory.GetInstance().gamePlayModel.loginMsg = true;
	}
	
	/// <summary>
	/// Both round timers are reset to the configured roundTime, and then the change enum and the
	/// serveCueBall flag are parsed from their string forms as SendSocket.changeMsg writes them.
	/// During a reconnect replay the payload is used to resynchronise the balls. Otherwise it
	/// records whose turn it is and raises the change flag.
	/// </summary>
	public static void changeReceive(string json_object, bool reconnectBool) {

		GameFactory.GetInstance().playerModel.roundTime = GameFactory.GetInstance().gamePlayModel.roundTime;
		GameFactory.GetInstance().playerModelAnother.roundTime = GameFactory.GetInstance().gamePlayModel.roundTime;

		JsonData item = JsonMapper.ToObject(json_object);
		GameFactory.GetInstance().change = (Change)System.Enum.Parse(typeof(Change), (string)item["change"]);
		GameFactory.GetInstance().gamePlayModel.serveCueBall = bool.Parse((string) item["serveCueBall"]);
		
		if(reconnectBool){
			List<int> strikeRemoveBallIdList = new List<int>();
			// The payload built by SendSocket.changeMsg lists each ball still on the table both as
			// a "k":"k" pair and as "kPos", but a removed ball only as "kPos". A ballDic key whose
			// quoted form is missing is therefore treated as off the table. For example, if
			// "\"7\"" is absent, key 7 is queued for removal.
			foreach (int key in GameFactory.GetInstance().ballDic.Keys){
				if(!json_object.Contains("\"" + key + "\"")){
					strikeRemoveBallIdList.Add(key);
				}
				// A ball that is still present is placed at its sent position directly, with no
				// physics involved.
				if(json_object.Contains("\"" + key + "Pos\"")){
					GameFactory.GetInstance().ballDic[key].transform.position = stringToVect3((string)item[key + "Pos"]);
				}
			}
			// Removal happens after the foreach loop because changing ballDic while enumerating
			// its keys would throw. Keys already in ballDicRemove are skipped, so a ball is never
			// moved twice.
			for (int i = 0; i < strikeRemoveBallIdList.Count; i++) {
				if(!GameFactory.GetInstance().ballDicRemove.ContainsKey(strikeRemoveBallIdList[i])){
					GameFactory.GetInstance().ballDicRemove.Add(strikeRemoveBallIdList[i],GameFactory.GetInstance().ballDic[strikeRemoveBallIdList[i]]);
					GameFactory.GetInstance().ballDic.Remove(strikeRemoveBallIdList[i]);
					// If the sender gave a position for a removed ball, the ball is put there and
					// becomes a solid, physics-driven body again.
					if(json_object.Contains("\"" + strikeRemoveBallIdList[i] + "Pos\"")){
						GameFactory.GetInstance().ballDicRemove[strikeRemoveBallIdList[i]].transform.position = stringToVect3((string)item[strikeRemoveBallIdList[i] + "Pos"]);
	
						GameFactory.GetInstance().ballDicRemove[strikeRemoveBallIdList[i]].GetComponent<Rigidbody>().isKinematic = false;
						GameFactory.GetInstance().ballDicRemove[strikeRemoveBallIdList[i]].GetComponent<SphereCollider>().isTrigger = false;
					}
				}
			}
		}
		else{
			// Outside a reconnect, userCode names the player who takes the next turn.
			GameFactory.GetInstance().gamePlayModel.changeUserCode = (string) item["userCode"];
			GameFactory.GetInstance().gamePlayModel.change = true;
		}
	}
	
	/// <summary>
	/// Stores the opponent's shot in strikeModel so the shot can be replayed locally. The cue
	/// vectors keep their y value, and the force and spin offsets are parsed with the invariant
	/// culture to match how they were written.
	/// </summary>
	public static void strikeReceive(string json_object) {
		GameFactory.GetInstance().isMoveClub = true;
		
		JsonData item = JsonMapper.ToObject(json_object);
	
		GameFactory.GetInstance().strikeModel.cuePos = stringToVect3((string) item["cuePos"]);
		GameFactory.GetInstance().strikeModel.cueRotate = stringToVect3((string) item["cueRotate"]);
		GameFactory.GetInstance().strikeModel.cueStrikePos = stringToVect3((string) item["cueStrikePos"]);
		GameFactory.GetInstance().strikeModel.cueForce = float.Parse((string) item["cueForce"], CultureInfo.InvariantCulture);
		
		// jiasaiBool is sent as a real JSON boolean, so it is cast rather than parsed from a
		// string.
		GameFactory.GetInstance().gamePlayModel.jiasaiBool = (bool)item["jiasaiBool"];

		GameFactory.GetInstance().rotateBallPos.x = float.Parse((string) item["rotateBallPosX"], CultureInfo.InvariantCulture);
		GameFactory.GetInstance().rotateBallPos.y = float.Parse((string) item["rotateBallPosY"], CultureInfo.InvariantCulture);

		// ballPos is rebuilt from scratch, so it holds only the balls whose "kPos" key is present
		// in this message.
		GameFactory.GetInstance().strikeModel.ballPos.Clear();
		GameFactory.GetInstance().strikeModel.ballRotate.Clear();

		List<int> strikeRemoveBallIdList = new List<int>();
		// Any ball in ballDic without a "kPos" entry is taken to be gone from the table at the
		// time of the shot.
		foreach (int key in GameFactory.GetInstance().ballDic.Keys){
			if(json_object.Contains("\"" + key + "Pos\"")){
				GameFactory.GetInstance().strikeModel.ballPos.Add(key,stringToVect3((string) item[key + "Pos"]));
			}
			else{
				strikeRemoveBallIdList.Add(key);
			}
		}
		// Removal is deferred until the enumeration ends, for the same reason as in changeReceive.
		for (int i = 0; i < strikeRemoveBallIdList.Count; i++) {
			if(!GameFactory.GetInstance().ballDicRemove.ContainsKey(strikeRemoveBallIdList[i])){
				GameFactory.GetInstance().ballDicRemove.Add(strikeRemoveBallIdList[i],GameFactory.GetInstance().ballDic[strikeRemoveBallIdList[i]]);
				GameFactory.GetInstance().ballDic.Remove(strikeRemoveBallIdList[i]);
				if(json_object.Contains("\"" + strikeRemoveBallIdList[i] + "Pos\"")){
					GameFactory.GetInstance().ballDicRemove[strikeRemoveBallIdList[i]].transform.position = stringToVect3((string) item[strikeRemoveBallIdList[i] + "Pos"]);

					GameFactory.GetInstance().ballDicRemove[strikeRemoveBallIdList[i]].GetComponent<Rigidbody>().isKinematic = false;
					GameFactory.GetInstance().ballDicRemove[strikeRemoveBallIdList[i]].GetComponent<SphereCollider>().isTrigger = false;
				}
			}
		}


		// The strike flag is raised only after ballPos and the removal lists are complete.
		GameFactory.GetInstance().gamePlayModel.strike = true;


	}
	
	/// <summary>
	/// The sender writes the colour meant for the uid it names. The recipient of the colour gets
	/// chooseColor and the other player gets the opposite group. For example, payload {uid: local
	/// uid, chooseColor: "StripeBall"} gives the local player StripeBall and the opponent
	/// SolidBall. A Null choice changes nothing and raises no flag. Enum.Parse throws on a name
	/// that PoolEightBallSort does not define.
	/// </summary>
	public static void chooseColorReceive(string json_object) {

		JsonData item = JsonMapper.ToObject(json_object);

		string uid =  (string)item["uid"];
		PoolEightBallSort chooseColor =  (PoolEightBallSort)System.Enum.Parse(typeof(PoolEightBallSort), (string)item["chooseColor"]);
		if(chooseColor != PoolEightBallSort.Null){
			if(uid.Equals(GameFactory.GetInstance().playerModel.uid)) {
				GameFactory.GetInstance().playerModel.sort = chooseColor;
				
				if(chooseColor == PoolEightBallSort.SolidBall) {
					GameFactory.GetInstance().playerModelAnother.sort = PoolEightBallSort.StripeBall;
				} else if(chooseColor == PoolEightBallSort.StripeBall) {
					GameFactory.GetInstance().playerModelAnother.sort = PoolEightBallSort.SolidBall;
				}
			} else {
				
				GameFactory.GetInstance().playerModelAnother.sort = chooseColor;
				
				if(chooseColor == PoolEightBallSort.SolidBall) {
					GameFactory.GetInstance().playerModel.sort = PoolEightBallSort.StripeBall;
				} else if(chooseColor == PoolEightBallSort.StripeBall) {
					GameFactory.GetInstance().playerModel.sort = PoolEightBallSort.SolidBall;
				}
			}
			GameFactory.GetInstance().gamePlayModel.chooseColor = true;
		}
	}
	
	/// <summary>
	/// Reads the winner's code from date.userCode and raises gameover.
	/// </summary>
	public static void gameOverReceive(string json_object) {

		JsonData item = JsonMapper.ToObject(json_object);
		JsonData data = item["date"];
		
		GameFactory.GetInstance().gamePlayModel.winnerUsercode = (string)data["userCode"];
		GameFactory.GetInstance().gamePlayModel.gameover = true;
	}
	
	/// <summary>
	/// A countDown value is applied to both players' timers only when success equals the exact
	/// string "success".
	/// </summary>
	public static void heart(string json_object) {

		JsonData item = JsonMapper.ToObject(json_object);
		
		string success = (string) item["success"];
		int countDown = (int) item["countDown"];
		if(success.Equals("success")){
			GameFactory.GetInstance().playerModel.roundTime = countDown;
			GameFactory.GetInstance().playerModelAnother.roundTime = countDown;
		}
	}
	
	/// <summary>
	/// During a reconnect replay the cue-ball move is ignored, because reconnect provides positions
	/// of its own.
	/// </summary>
	public static void moveCueBall(string json_object, bool reconnectBool) {
		JsonData item = JsonMapper.ToObject(json_object);
		if(!reconnectBool){
			GameFactory.GetInstance().moveCueBallVec3 = stringToVect3((string) item["moveCueBall"]);
			GameFactory.GetInstance().gamePlayModel.moveCueBall = true;
		}
	}
	
	/// <summary>
	/// date.synchronous_data is a JSON string holding a stored message, and that message's
	/// data.json_object is JSON encoded a third time. An empty synchronous_data skips the ball
	/// sync, but the turn and player details are still applied.
	/// </summary>
	public static void reconnect(string json_object) {

		JsonData item = JsonMapper.ToObject(json_object);
		JsonData data = item["date"];
		string synchronous_data = (string)data["synchronous_data"];

		if(synchronous_data.Length > 0){
			JsonData items_synchronous_data = JsonMapper.ToObject(synchronous_data);
			JsonData items_data = items_synchronous_data["data"];
			string items_json_object = (string)items_data["json_object"];

			GameFactory.GetInstance().strikeModel.ballPos.Clear();

			List<int> strikeRemoveBallIdList = new List<int>();
			JsonData items_json = JsonMapper.ToObject(items_json_object);
			foreach (int key in GameFactory.GetInstance().ballDic.Keys){
				// Ball sync only takes place when the snapshot has a cue-ball position "0Pos"; in
				// that case serveCueBall is forced true. The check does not depend on the loop
				// key, so it either passes for every ball or for none.
				if(items_json_object.Contains("\"" + 0 + "Pos\"")){
					if(!GameFactory.GetInstance().gamePlayModel.serveCueBall){
						GameFactory.GetInstance().gamePlayModel.serveCueBall = true;
					}
					if(items_json_object.Contains("\"" + key + "Pos\"")){
						// Balls with a stored position go into strikeModel.ballPos, and the others
						// are collected for removal.
						GameFactory.GetInstance().strikeModel.ballPos.Add(key,stringToVect3((string) items_json[key + "Pos"]));
					}
					else{
						strikeRemoveBallIdList.Add(key);
					}
				}
			}
			for (int i = 0; i < strikeRemoveBallIdList.Count; i++) {
				if(!GameFactory.GetInstance().ballDicRemove.ContainsKey(strikeRemoveBallIdList[i])){
					GameFactory.GetInstance().ballDicRemove.Add(strikeRemoveBallIdList[i],GameFactory.GetInstance().ballDic[strikeRemoveBallIdList[i]]);
					GameFactory.GetInstance().ballDic.Remove(strikeRemoveBallIdList[i]);
				}
			}
			// A stored moveCueBall payload supplies the cue ball's position under key 0.
			if(items_json_object.Contains("moveCueBall")){
				GameFactory.GetInstance().strikeModel.ballPos.Add(0,stringToVect3((string) items_json["moveCueBall"]));
			}
		}
		
		// data.strike holds, as a string, the playerCode of the player whose turn it is. A match
		// makes the local player the Batter.
		if(GameFactory.GetInstance().playerModel.playerCode == int.Parse((string)data["strike"])){
			GameFactory.GetInstance().playerType = PlayerType.Batter;
		}
		else{
			GameFactory.GetInstance().playerType = PlayerType.Match;
		}
		GameFactory.GetInstance().gamePlayModel.subGold = int.Parse((string)data["competition_system_gold_value"]);
		GameFactory.GetInstance().gamePlayModel.addGold = int.Parse((string)data["competition_system_award_gold_value"]);

		
		
		JsonData p1 = data["1p"];
		JsonData p2 = data["2p"];
		
		// Player details are matched by slot as in loginReceive, but playerType has already been
		// set from data.strike and is not changed here.
		if(GameFactory.GetInstance().playerModel.playerCode == (int)p1["userCode"]){
			
			GameFactory.GetInstance().playerModel.playerName = StringConfig.nicknameUI + (string)p1["userName"];
			GameFactory.GetInstance().playerModel.playerPhoto = (string)p1["iconUrl"];
			GameFactory.GetInstance().playerModel.playerRank = (string)p1["my_fighting_capacity_rank"];
			GameFactory.GetInstance().playerModel.gold = (int)p1["gold"];
			GameFactory.GetInstance().playerModel.playerSex = (int)p1["sex"];

			GameFactory.GetInstance().playerModelAnother.playerCode = (int)p2["userCode"];
			GameFactory.GetInstance().playerModelAnother.playerName = StringConfig.nicknameUI + (string)p2["userName"];
			GameFactory.GetInstance().playerModelAnother.playerPhoto = (string)p2["iconUrl"];
			GameFactory.GetInstance().playerModelAnother.playerRank = (string)p2["my_fighting_capacity_rank"];
			GameFactory.GetInstance().playerModelAnother.gold = (int)p2["gold"];
			GameFactory.GetInstance().playerModelAnother.playerSex = (int)p2["sex"];
		}
		else if(GameFactory.GetInstance().playerModel.playerCode == (int)p2["userCode"]){
			
			GameFactory.GetInstance().playerModelAnother.playerCode = (int)p1["userCode"];
			GameFactory.GetInstance().playerModelAnother.playerName = StringConfig.nicknameUI + (string)p1["userName"];
			GameFactory.GetInstance().playerModelAnother.playerPhoto = (string)p1["iconUrl"];
			GameFactory.GetInstance().playerModelAnother.playerRank = (string)p1["my_fighting_capacity_rank"];
			GameFactory.GetInstance().playerModelAnother.gold = (int)p1["gold"];
			GameFactory.GetInstance().playerModelAnother.playerSex = (int)p1["sex"];
			
			GameFactory.GetInstance().playerModel.playerName = StringConfig.nicknameUI + (string)p2["userName"];
			GameFactory.GetInstance().playerModel.playerPhoto = (string)p2["iconUrl"];
			GameFactory.GetInstance().playerModel.playerRank = (string)p2["my_fighting_capacity_rank"];
			GameFactory.GetInstance().playerModel.gold = (int)p2["gold"];
			GameFactory.GetInstance().playerModel.playerSex = (int)p2["sex"];
		}
	
		
		// The reconnect flag is raised last, once every model field has been written.
		GameFactory.GetInstance().gamePlayModel.reconnect = true;

	}
	
	/// <summary>
	/// Records the player named in date.userCode and raises strike_player to signal a turn
	/// handover.
	/// </summary>
	public static void timeChange(string json_object) {

		JsonData item = JsonMapper.ToObject(json_object);
		JsonData data = item["date"];
		GameFactory.GetInstance().gamePlayModel.changeUserCode = (string) data["userCode"];
		GameFactory.GetInstance().gamePlayModel.strike_player = true;
		
	}

	public static Vector3 stringToVect3(string vect3){
		string[] items = vect3.Split('@');
		return new Vector3(float.Parse(items[0], CultureInfo.InvariantCulture),float.Parse(items[1], CultureInfo.InvariantCulture),float.Parse(items[2], CultureInfo.InvariantCulture));
	}
}
