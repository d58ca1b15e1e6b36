/*
 * Receives string results from the SmartFox layer on Android and turns them into game-state and UI
 * changes on the GameFactory singleton. Most handlers first hide the wait indicator through
 * InitGame.hideWaitSmartCallBack. They then either act on short codes such as "1", "0" or "true",
 * or hand the JSON to a JsonParse method. Login runs as a chain: a successful connection sends
 * smartLogin, and a successful login joins "lobby" and requests configuration, guidance, coins and
 * lobby events. Joining the lobby then asks for the user's room name. Results for joining a memory
 * room or a game are not handled at once. They are queued in smartFoxCallBackQueue, and
 * SmartFoxCallBackExecutable holds the static handlers that carry them out.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Smart fox call back. 回调函数（Android）.
/// </summary>
public class SmartFoxCallBack : MonoBehaviour
{
    /// <summary>
    /// 验证新手教程是否通过
    /// </summary>
    public void smartCallbackNoviceCourse(string message)
    {
		// "1" means the tutorial was passed. Any other string, including an empty one, sets
		// isNovice and shows the tutorial in place of the room list and the home page.
		GameFactory.GetInstance ().initGameObj.GetComponent<InitGame> ().hideWaitSmartCallBack ();
        if (message.Equals("1"))
        {
			GameFactory.GetInstance().isNovice = false;
        }
        else
        {
			GameFactory.GetInstance().isNovice = true;
        }
		if (GameFactory.GetInstance ().isNovice)
		{
			GameFactory.GetInstance ().noviceCourse.SetActive(true);
			GameFactory.GetInstance ().scrollView.transform.FindChild ("Room").gameObject.SetActive(false);
			GameFactory.GetInstance().homePageUI.SetActive(false);
		}
		else
		{
			// Only for players past the tutorial: when activity_hb is set, matchActivityHongBao is
			// started from the home page.
			if(GameFactory.GetInstance().activity_hb)
			{
				GameFactory.GetInstance().homePageUI.transform.FindChild("HomePageOnClick").GetComponent<HomePageOnClick>().matchActivityHongBao();
			}
		}
    }
    /// <summary>
    /// 监听客户度是否连接上服务器
    /// </summary>
    public void smartCallbackConnection(string boolString)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().hideWaitSmartCallBack ();
        // Only the exact string "true" counts as connected. On success, login starts at once with
        // the stored user name and token and an empty second argument.
        if (boolString.Equals("true"))
        {
            SmartFox.smartLogin(GameFactory.GetInstance().playerModel.gameUserName, string.Empty, Config.zoon, GameFactory.GetInstance().playerModel.token);
            GameFactory.GetInstance().gamePlayModel.connectionNetWork = true;
        }
        else
        {
            GameFactory.GetInstance().gamePlayModel.connectionNetWork = false;
        }
    }
    /// <summary>
    /// Smarts the callback reconnection.
    /// </summary>
    /// <param name="message">Message.</param>
    public void smartCallbackReconnection(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().hideWaitSmartCallBack ();
        // Unknown messages leave loginNetWork unchanged; only CONNECTION_RESUME sets it to true.
        switch (message)
        {
            case "CONNECTION_RETRY": GameFactory.GetInstance().gamePlayModel.loginNetWork = false;
                break;
            case "CONNECTION_RESUME": GameFactory.GetInstance().gamePlayModel.loginNetWork = true;
                break;
            case "CONNECTION_LOST": GameFactory.GetInstance().gamePlayModel.loginNetWork = false;
                break;
        }
    }
    /// <summary>
    /// 监听客户度是否登录成功
    /// </summary>
    public void smartCallbackLogin(string boolString)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame> ().hideWaitSmartCallBack ();
        // On success the requests below go out in this order. gameNeedCoin and useCoinButton are
        // set to their login values before get_gold_and_yb_Info is sent, just as onResume sets
        // ResumeMode before sending the same request.
        if (boolString.Equals("true"))
        {
            GameFactory.GetInstance().gamePlayModel.callbackLoginBool = true;
            GameFactory.GetInstance().gamePlayModel.loginNetWork = true;
            SmartFox.addUserVariable("token", GameFactory.GetInstance().playerModel.token);
            SmartFox.smartJoinReconnectRoom("lobby");
            SmartFox.smartExtension("get_configuration_value", string.Empty, string.Empty);
            GameFactory.GetInstance().gamePlayModel.gameNeedCoin = GameNeedCoin.LoginMode;
            //登录请求完成后获取银币和金币
            GameFactory.GetInstance().gamePlayModel.useCoinButton = UseCoinButton.Login_Button;
            SmartFox.smartExtension("getting_started_guidance", "type", "select");
			SmartFox.smartExtension("get_gold_and_yb_Info", string.Empty, string.Empty);
			SmartFox.smartExtension("lobby_events", "lobby_type", "3");
        }
        else
        {
            // callbackLoginBool is set on failure too, so it marks that a login reply arrived, not
            // that it succeeded; loginNetWork carries the result.
            GameFactory.GetInstance().gamePlayModel.callbackLoginBool = true;
            GameFactory.GetInstance().gamePlayModel.loginNetWork = false;
        }
    }
    /// <summary>
    /// 监听客户度是否加入房间
    /// </summary>
    public void smartCallbackRoomJoin(string roomName)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        // An empty room name is ignored.
        if (!roomName.Equals(string.Empty))
        {
            // Joining gold_room, yb_room or hb_room sends a match request for that game type at
            // once and stores the room name.
            if (roomName.Equals(MatchType.gold_room.ToString()) ||
                roomName.Equals(MatchType.yb_room.ToString()) ||
                roomName.Equals(MatchType.hb_room.ToString()))
            {
                SmartFox.smartExtension("match", "gameType", roomName);
                GameFactory.GetInstance().roomModel.roomNumber = roomName;
            }
            else if (roomName.Equals(MatchType.activity_room.ToString()))
            {
                // The activity room matches by the player's team_code instead.
                SmartFox.smartMatchActivity("team_math", GameFactory.GetInstance().playerModel.team_code);
                GameFactory.GetInstance().roomModel.roomNumber = roomName;
            }
            else if (roomName.Equals("lobby"))
            {
                // Joining the lobby, which a successful login requests, asks for the user's room
                // name by uid.
                SmartFox.smartUserRoomName(GameFactory.GetInstance().playerModel.uid);
            }
            else
            {
                // Any other name is treated as a room to rejoin, but only while
                // joinReconnectRoomBool is set. In that case the user's data and the room's
                // reconnectInfo attribute are requested.
                if (GameFactory.GetInstance().gamePlayModel.joinReconnectRoomBool)
                {
                    GameFactory.GetInstance().roomModel.roomNumber = roomName;
                    SmartFox.smartServer("get_db_user_Info", GameFactory.GetInstance().roomModel.roomNumber, "userName", GameFactory.GetInstance().playerModel.uid);
                    SmartFox.smartRoomAttribute(roomName, SmartFoxType.reconnectInfo.ToString());
                }
            }
        }
    }
    /// <summary>
    /// 监听客户度是否加入房间
    /// </summary>
    public bool smartCallbackUserRoom(string boolString)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        // True only for the exact string "true".
        if (boolString.Equals("true"))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Smarts the callback public message.
    /// </summary>
    /// <returns>
    /// The callback public message.
    /// </returns>
    /// <param name='message'>
    /// Message.
    /// </param>
    public string smartCallbackPublicMessage(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        // Returns the text unchanged; the only side effect is hiding the wait indicator.
        return message;
    }
    /// <summary>
    /// 匹配请求响应
    /// </summary>
    /// <returns>
    /// The callback match response.
    /// </returns>
    /// <param name='message'>
    /// Message.
    /// </param>
    public bool smartCallbackMatchResponse(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        // The JSON is parsed for its side effects, and the method always returns false.
        JsonParse.matchRequest(message);
        return false;
    }
    public void smartCallbackCountTimeResponse(string message)
    {
		// From here on, most handlers only hide the wait indicator and pass the raw string to the
		// JsonParse method of the same topic; other cases are noted where they occur.
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.countTimeJson(message);
    }
    public string smartCallbackExtensionResponse(string json)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        return json;
    }
    public void smartCallbackRoomAdd(string boolString)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        if (boolString.Equals("true"))
        {
        }
    }
    /// <summary>
    /// Smarts the callback room attribute.
    /// </summary>
    public void smartCallbackRoomAttribute(string attribute)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.roomAttribute(attribute);
    }
    public void smartCallbackUserAttribute(string attribute)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        // Until initPlayerModel is set, each attribute message goes through userAttributeFirst.
        // The first message it accepts fills the player model in full and sets loginOneMsg, and
        // later messages take the update path.
        if (!GameFactory.GetInstance().initPlayerModel)
        {
            if (JsonParse.userAttributeFirst(GameFactory.GetInstance().playerModel, attribute))
            {
                JsonParse.userAttribute(GameFactory.GetInstance().playerModel, attribute);
                GameFactory.GetInstance().initPlayerModel = true;
                GameFactory.GetInstance().gamePlayModel.loginOneMsg = true;
            }
        }
        else
        {
            JsonParse.userAttributeUpdate(GameFactory.GetInstance().playerModel, attribute);
        }
    }

    public void smartCallbackOtherUserAttribute(string attribute)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        // Fills the opponent's model rather than the player's, and flags that the opponent's data
        // has arrived.
        JsonParse.userAttribute(GameFactory.GetInstance().playerModelAnother, attribute);
        GameFactory.GetInstance().gamePlayModel.matchOtherMessage = true;
    }
    public void smartCallbackUpdateRoomTime(string time)
    {
    }
    /// <summary>
    /// Smarts the callback server.
    /// </summary>
    /// <param name='message'>
    /// Message.
    /// </param>
    public void smartCallbackServer(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.serverMessage(message);
    }
    /// <summary>
    /// Smarts the callback mode.
    /// </summary>
    /// <param name='mode'>
    /// Mode.
    /// </param>
    public void smartCallbackMode(string mode)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.returnMode(mode);
    }
    /// <summary>
    /// Smarts the callback round over.
    /// </summary>
    /// <param name='roundOver'>
    /// Round over.
    /// </param>
    public void smartCallbackRoundOver(string roundOver)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.returnRoundOver(roundOver);
    }
    /// <summary>
    /// Smarts the callback game over.
    /// </summary>
    /// <param name='gameOver'>
    /// Game over.
    /// </param>
    public void smartCallbackGameOver(string gameOver)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.returnGameOver(gameOver);
    }
    public void smartCallbackCreateRoom(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.createRoom(message);
    }
    public void smartCallbackCreateMemoryRoom(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.createMemoryRoom(message);
    }
    public void smartCallbackJoinPrivateRoom(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.joinPrivateRoom(message);
    }
    public void smartCallbackChangeStrikeUser(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.changeStrikeUser(message);
    }
    public void smartCallbackReconnectOtherInfo(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.reconnectOtherInfo(message);
    }
    public void smartCallbackAgainGame(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.againGame(message);
    }
    public void smartCallbackHistoryInfo(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.historyInfo(message);
    }
    public void smartCallbackBattleinfo(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.battleinfo(message);
    }
    public void smartCallbackFollow(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.follow(message);
    }
    public void smartCallbackConfigValue(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.configValue(message);
    }
	public void smartCallbackCoinValue(string message)
	{
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
		JsonParse.coinValue(message);
	}
	public void smartCallbackValidation_token(string message)
	{
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
		JsonParse.validation_token(message);
	}
    public void smartCallbackFollowList(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.followList(message);
    }
    public void smartCallbackHasRoomName(string roomName)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        if (roomName.Equals(string.Empty))
        {
            //判断服务器游戏有没有结束
            SmartFox.smartExtension("reconnect_on_loss", string.Empty, string.Empty);
        }
        else
        {
            // A non-empty name is stored, and the Break prompt is shown only while the game UI is
            // hidden.
            GameFactory.GetInstance().playerModel.roomName = roomName;
            GameFactory.GetInstance().otherUI.transform.FindChild("Break").gameObject.SetActive(!GameFactory.GetInstance().gameUI.activeSelf);
        }
    }
    public void smartCallbackLastHistory(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.lastHistory(message);
    }
    public void smartCallbackRoomList(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.roomList(message);
    }
	public void smartCallbackJoinMemoryRoom(string message)
	{
		// Not handled here. The handler name and the message are queued as a two-item list, and
		// the name matches a static method of SmartFoxCallBackExecutable. The wait indicator is
		// hidden when that method runs, not now.
		List<string> messageCallback = new List<string>();
		messageCallback.Add ("smartCallbackJoinMemoryRoom");
		messageCallback.Add (message);
		GameFactory.GetInstance().smartFoxCallBackQueue.Add (messageCallback);
	}
	public void smartCallbackDelMemoryRoom(string message)
	{
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        JsonParse.delMemoryRoom(message);
	}
    public void smartCallbackHasMemoryRoom(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
    	// An empty reply removes the memory room from the room list; otherwise the JSON is parsed.
    	if (message.Equals(string.Empty))
    	{
			GameFactory.GetInstance().homePageUI.transform.FindChild("Room").GetComponent<RoomList>().delMemory();
    	}
    	else
    	{
			JsonParse.hasMemoryRoom(message);
		}
    }
	public void smartCallbackJoinGame(string message)
	{
		List<string> messageCallback = new List<string>();
		messageCallback.Add ("smartCallbackJoinGame");
		// Queued the same way as smartCallbackJoinMemoryRoom.
		messageCallback.Add (message);
		GameFactory.GetInstance().smartFoxCallBackQueue.Add (messageCallback);
	}
    /// <summary>
    /// 道具使用后的道具编号
    /// </summary>
    /// <param name="message"></param>
    public void smartCallbackExpression(string message)
    {
		// "0" means the item is not owned, so the buy dialog opens and nothing is sent. Any other
		// value shows the expression locally first. It then sends it to the opponent when online
		// and logged in, or else shows the cannot-connect notice.
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        //没有使用过该道具
        if (message.Equals("0"))
        {
            GameFactory.GetInstance().gameUI.GetComponent<GameUI>().showBuyExpression();
            return;
        }
        else
        {
            StartCoroutine(GameFactory.GetInstance().gameUI.GetComponent<GameUI>().ShowExpression(true, GameFactory.GetInstance().gameUI.GetComponent<GameUI>().expressionName));
        }
        if (GameStatus.NetWorkStatus() && GameFactory.GetInstance().gamePlayModel.loginNetWork)
        {
        	SmartFox.smartSendExpression("emoticon_send_events", GameFactory.GetInstance().gameUI.GetComponent<GameUI>().expressionName, GameFactory.GetInstance().playerModelAnother.uid);
		}
		else
		{
			GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
		}
    }

    public void smartCallbackShowExpression(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        // Shows an expression with false as the first argument, where the player's own expressions
        // pass true.
        StartCoroutine(GameFactory.GetInstance().gameUI.GetComponent<GameUI>().ShowExpression(false, message));
    }
    /// <summary>
    /// 购买道具后
    /// </summary>
    /// <param name="message"></param>
    public void smartCallbackBuyExpression(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        //道具购买成功
		if (message.Equals("1"))
		{
			GameFactory.GetInstance().buyToApp.transform.FindChild("BuyExpression").gameObject.SetActive(false);
			StartCoroutine(GameFactory.GetInstance().gameUI.GetComponent<GameUI>().ShowExpression(true, GameFactory.GetInstance().gameUI.GetComponent<GameUI>().expressionName));
			if (GameStatus.NetWorkStatus()  && GameFactory.GetInstance().gamePlayModel.loginNetWork)
			{
				SmartFox.smartSendExpression("emoticon_send_events", GameFactory.GetInstance().gameUI.GetComponent<GameUI>().expressionName, GameFactory.GetInstance().playerModelAnother.uid);
			}
			else
			{
				GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
			}
		}
    }

    public void smartCallbackjoinRoomError(string message)
    {
		GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().hideWaitSmartCallBack();
        // "0" shows the no-room toast and requests the lobby list again for the room list's
        // current type; other values are ignored.
        if (message.Equals("0"))
        {
            GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.noRoom);
            if (GameStatus.NetWorkStatus() && GameFactory.GetInstance().gamePlayModel.loginNetWork)
            {
                SmartFox.smartExtension("lobby_events", "lobby_type", GameFactory.GetInstance().homePageUI.transform.FindChild("Room").GetComponent<RoomList>().type);
            }
            else
            {
                GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
            }
        }
    }
    public void log(string log)
    {
        // Appends to the GameFactory.OnGUI string, with each entry wrapped as log=...=.
        GameFactory.GetInstance().OnGUI += "log=" + log + "=";
    }
    /// <summary>
    /// 同步对方球杆位置
    /// </summary>
    public void SmartFoxCallBackClub(string _message)
    {
        // Mirrors the opponent's cue only in Match play, and not while isMoveClub is set.
        if (GameFactory.GetInstance().playerType == PlayerType.Match)
        {
            if (GameFactory.GetInstance().isMoveClub)
            {
                return;
            }

            // "1" hides the cue. Otherwise the message holds three Euler angles as "x@y@z"; for
            // example, "0@90@0" gives a 90° turn about Y. float.Parse uses the current culture,
            // and fewer than three parts throw.
            if (_message.Equals("1"))
            {
                GameFactory.GetInstance().cueObj.SetActive(false);
            }
            else
            {
                string[] clubRtoas = _message.Split('@');
                float clubX = float.Parse(clubRtoas[0]);
                float clubY = float.Parse(clubRtoas[1]);
                float clubZ = float.Parse(clubRtoas[2]);
                GameFactory.GetInstance().cueObj.SetActive(true);
                // The cue is moved to ball 0 and its model's local offset is reset. The rotation
                // is only stored in InitGame.instance.clubRota and is not applied here.
                GameFactory.GetInstance().cueObj.transform.position = GameFactory.GetInstance().ballDic[0].transform.position;
                GameFactory.GetInstance().cueObj.transform.FindChild("QiuGan").FindChild("QiuGan").FindChild("Model").localPosition = new Vector3(0, 0, 0);
                InitGame.instance.clubRota = Quaternion.Euler(clubX, clubY, clubZ);
            }

        }
    }
    /// <summary>
    /// 设置房间号输入框文字
    /// </summary>
    public void ReceiveIosKey(string _message)
    {
        // Empty text restores the two labels' placeholder texts. Otherwise the same text goes into
        // both the room-number search label and the room-name label.
        if (_message.Equals(string.Empty))
        {
            GameFactory.GetInstance().homePageUI.transform.Find("Room").Find("SearchRoom").Find("InputRoomNum").Find("Label").GetComponent<UILabel>().text = "请输入好友房间号";
            GameFactory.GetInstance().homePageUI.transform.Find("CreateRoom").Find("RoomName").Find("RoomName_Input").Find("Label").GetComponent<UILabel>().text = "公平竞技，实力对决";
        }
        else
        {
            GameFactory.GetInstance().homePageUI.transform.Find("Room").Find("SearchRoom").Find("InputRoomNum").Find("Label").GetComponent<UILabel>().text = _message;
            GameFactory.GetInstance().homePageUI.transform.Find("CreateRoom").Find("RoomName").Find("RoomName_Input").Find("Label").GetComponent<UILabel>().text = _message;
        }
    }
	/// <summary>
	/// 回调函数会关是否加入已约房间或者关闭弹框
	/// </summary>
	public void SmartFoxCallBackReceiveAndRefuse(string message)
	{
		// The message is "status@uid", and only status "0" is handled. The join dialog closes, and
		// the toast depends on whether uid is this player's, in which case the memory room is also
		// deleted. The list is then redrawn for type "1", "2" or "3".
		string[] messageCallback = message.Split('@');
		if(messageCallback[0].Equals("0"))
		{
			GameFactory.GetInstance().noticeObj.transform.FindChild("JoinMemoryRoom").gameObject.SetActive(false);
			if(messageCallback[1].Equals(GameFactory.GetInstance().playerModel.uid))
			{
				GameFactory.GetInstance().homePageUI.transform.FindChild("Room").GetComponent<RoomList>().delMemory();
				GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.my_refuse);
			}
			else
			{
				GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.other_refuse);
			}
			switch(GameFactory.GetInstance().homePageUI.transform.FindChild("Room").GetComponent<RoomList>().type)
			{
			case "1":GameFactory.GetInstance().homePageUI.transform.FindChild("Room").GetComponent<RoomList> ().showGold();break;
			case "2":GameFactory.GetInstance().homePageUI.transform.FindChild("Room").GetComponent<RoomList> ().showHongBao();break;
			case "3":GameFactory.GetInstance().homePageUI.transform.FindChild("Room").GetComponent<RoomList> ().showAllRoom();break;
			}
		}
	}
	public void SmartFoxCallBackWhetherOnlineStatus(string message)
	{
		// Only "1" is acted on, by calling otherOnLine on the join dialog.
		if(message.Equals("1"))
		{
			GameFactory.GetInstance().noticeObj.transform.FindChild("JoinMemoryRoom").GetComponent<JoinMemoryRoomUI>().otherOnLine();
		}
	}
    /// <summary>
    /// 返回游戏
    /// </summary>
    public void onResume(string message)
    {
        // An empty message refreshes coins if the player is online and logged in. Otherwise the
        // message is "userName@token". A different user name replaces the stored credentials and
        // sets reLoading, while the same name refreshes coins as in the empty case.
        if (message.Equals(string.Empty))
        {
            // Nothing happens before gamePlayModel exists.
            if (GameFactory.GetInstance().gamePlayModel != null)
            {
				if (GameStatus.NetWorkStatus() && GameFactory.GetInstance().gamePlayModel.loginNetWork )
                {
                    GameFactory.GetInstance().gamePlayModel.gameNeedCoin = GameNeedCoin.ResumeMode;
					SmartFox.smartExtension("get_gold_and_yb_Info", string.Empty, string.Empty);
                }
                else
                {
                    GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
                }
            }
        }
        else
        {
            if (GameFactory.GetInstance().gamePlayModel != null)
            {
                //解析 userName和token
                string[] userNameAndToken = message.Split('@');
                if (!GameFactory.GetInstance().playerModel.gameUserName.Equals(userNameAndToken[0]))
                {
                    GameFactory.GetInstance().playerModel.gameUserName = userNameAndToken[0];
                    GameFactory.GetInstance().playerModel.token = userNameAndToken[1];
                    GameFactory.GetInstance().gamePlayModel.reLoading = true;
                    //进场景 登录游戏
                }
                else
                {
                    if (GameFactory.GetInstance().gamePlayModel != null)
                    {
						if (GameStatus.NetWorkStatus()  && GameFactory.GetInstance().gamePlayModel.loginNetWork )
						{
                            GameFactory.GetInstance().gamePlayModel.gameNeedCoin = GameNeedCoin.ResumeMode;
							SmartFox.smartExtension("get_gold_and_yb_Info", string.Empty, string.Empty);
                        }
						else
						{
							GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
						}
                    }
                }
            }
        }
    }
}

/// <summary>
/// Smart Callbacks function execute in GL thread
/// 解析服务器数据 须在unity GL线程中执行
/// </summary>
public class SmartFoxCallBackExecutable
{
	/// <summary>
	/// 加入房间
	/// </summary>
	public static void smartCallbackJoinMemoryRoom(string message)
	{
		// Runs what smartCallbackJoinMemoryRoom queued: it hides the wait indicator, then parses
		// the JSON.
		GameFactory.GetInstance ().initGameObj.GetComponent<InitGame> ().hideWaitSmartCallBack ();
		JsonParse.joinMemoryRoom (message);
	}
	public static void smartCallbackJoinGame(string message)
	{
		// Runs what smartCallbackJoinGame queued, in the same way.
		GameFactory.GetInstance ().initGameObj.GetComponent<InitGame> ().hideWaitSmartCallBack ();
		JsonParse.joinGame(message);
	}
}
