/*
 * Turns JSON text from SmartFox callbacks into state on the GameFactory singleton. Each public
 * method parses one message with LitJson and copies its fields into the shared models
 * (playerModel, playerModelAnother, roomModel, gamePlayModel) or lists. It then either raises a
 * bool flag on gamePlayModel for the UI to act on, or directly shows and hides panels under
 * homePageUI, scrollView and gameUI. The helpers player and room build data used by several
 * messages, and optional/optionalInt cover keys the server may omit. coinValue checks fresh
 * balances against costs in gameTypeModelDic, so configValue must have filled that dictionary
 * first; what it does next depends on gameNeedCoin and useCoinButton.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;

/// <summary>
/// 解析 SmartFox 回调（SmartFoxCallBack）收到的 json
/// </summary>
public class JsonParse
{
    //登录与用户数据

    /// <summary>
    /// 是否为登录用户自己的完整信息（uid 即登录名）
    /// </summary>
    public static bool userAttributeFirst(PlayerModel playerModel, string attribute)
    {
        // Only uid is read. gameUserName must be non-null, which GameFactory.initGame ensures when
        // it creates the model.
        JsonData json = JsonMapper.ToObject(attribute);
        return playerModel.gameUserName.Equals((string)json["uid"]);
    }

    public static void userAttribute(PlayerModel playerModel, string attribute)
    {
        // Fills every field through player, which also sets download.
        player(playerModel, JsonMapper.ToObject(attribute));
    }

    public static void userAttributeUpdate(PlayerModel playerModel, string attribute)
    {
        // Same fill as userAttribute.
        userAttribute(playerModel, attribute);
        // The lobby's RoomList then refreshes so its display follows the new coin, silver and VIP
        // values.
        refreshRoom();
    }

    /// <summary>
    /// "1" token 有效；否则同登录失败
    /// </summary>
    public static void validation_token(string message)
    {
        // A valid "1" changes nothing here. Any other reply drops loginNetWork and raises
        // callbackLoginBool.
        if (!message.Equals("1"))
        {
            GameFactory.GetInstance().gamePlayModel.loginNetWork = false;
            GameFactory.GetInstance().gamePlayModel.callbackLoginBool = true;
        }
    }

    /// <summary>
    /// 游戏模式 "1" "3" "5" 的消耗、奖励与名字
    /// </summary>
    public static void configValue(string message)
    {
        JsonData json = JsonMapper.ToObject(message);
        // Each top-level key is a mode ("1", "3", "5") mapping to an object of string fields. Each
        // entry is replaced whole, so a later config message overwrites a mode completely. Costs
        // stay strings here and are parsed to int in pay.
        foreach (string mode in json.Keys)
        {
            JsonData item = json[mode];
            GameTypeModel gameTypeModel = new GameTypeModel();
            gameTypeModel.gameMode = (string)item["gameMode"];
            gameTypeModel.awardGold = (string)item["awardGold"];
            gameTypeModel.expendGold = (string)item["expendGold"];
            gameTypeModel.awardSilver = (string)item["awardSilver"];
            gameTypeModel.expendSilver = (string)item["expendSilver"];
            gameTypeModel.yb_title = (string)item["yb_title"];
            gameTypeModel.gold_title = (string)item["gold_title"];
            gameTypeModel.award_RMB_hb = (string)item["award_RMB_hb"];
            gameTypeModel.expend_gold_hb = (string)item["expend_gold_hb"];
            gameTypeModel.expend_silver_pk = (string)item["expend_silver_pk"];
            gameTypeModel.pk_title = (string)item["pk_title"];
            gameTypeModel.timing_vip = (string)item["timing_vip"];
            gameTypeModel.share_award_yb = (string)item["share_award_yb"];
            gameTypeModel.emo_buy_value = (string)item["emo_buy_value"];
            gameTypeModel.emo_limit_time = (string)item["emo_limit_time"];
            GameFactory.GetInstance().gameTypeModelDic[mode] = gameTypeModel;
        }
    }

    /// <summary>
    /// 金币、银币；按 gameNeedCoin 继续
    /// </summary>
    public static void coinValue(string message)
    {
        JsonData json = JsonMapper.ToObject(message);
        // Balances are stored before the switch, so every branch compares against the values just
        // received.
        GameFactory.GetInstance().playerModel.gold = (int)json["gold"];
        GameFactory.GetInstance().playerModel.silver = (int)json["silver"];
        // gameNeedCoin records why the coin query was sent. Login, resume and Null only refresh
        // the lobby; the other cases go on to the request that was waiting for this balance check.
        switch (GameFactory.GetInstance().gamePlayModel.gameNeedCoin)
        {
            case GameNeedCoin.LoginMode:
            case GameNeedCoin.ResumeMode:
            case GameNeedCoin.Null:
                refreshRoom();
                break;
            case GameNeedCoin.GoldMode1:
                // All calls in this branch use mode "1" costs. match acts only when its button
                // equals gamePlayModel.useCoinButton, and the buttons within each branch differ,
                // so at most one request per branch is sent.
                match(UseCoinButton.GoldGame_Button, GameFactory.GetInstance().playerModel.gold, GameFactory.GetInstance().gameTypeModelDic["1"].expendGold, StringConfig.needMoveGoldMatching, homePageOnClick().matchGold);
                //金币房间：界面标的是银币
                match(UseCoinButton.CreateRoom_Button, GameFactory.GetInstance().playerModel.silver, GameFactory.GetInstance().gameTypeModelDic["1"].expendGold, StringConfig.needMoveSilverCreateRoom, () => SmartFox.smartCreateMemoryRoom("1", GameFactory.GetInstance().roomModel.roomName));
                // Gold memory rooms pass type "1"; the hong bao branch passes "2" for the same
                // commands.
                match(UseCoinButton.JoinRoom_Botton, GameFactory.GetInstance().playerModel.silver, GameFactory.GetInstance().gameTypeModelDic["1"].expendGold, StringConfig.needMoveSilverMatching, () => SmartFox.smartJoinOrDelMemoryRoom(joinMemoryRoomCmd, GameFactory.GetInstance().roomModel.roomNumber, "1"));
                break;
            case GameNeedCoin.SilverMode1:
                match(UseCoinButton.SilverGame_Button, GameFactory.GetInstance().playerModel.silver, GameFactory.GetInstance().gameTypeModelDic["1"].expendSilver, StringConfig.needMoveSilverMatching, homePageOnClick().matchSilver);
                break;
            case GameNeedCoin.HongBaoMode:
                match(UseCoinButton.HongBaoGame_Button, GameFactory.GetInstance().playerModel.gold, GameFactory.GetInstance().gameTypeModelDic["1"].expend_gold_hb, StringConfig.needMoveHBMatching, homePageOnClick().matchHongBao);
                // Playing again after a hong bao game costs the same gold as a new hong bao match.
                // On success it calls againGame on the game-over panel.
                match(UseCoinButton.HongBaoAgainGame_Button, GameFactory.GetInstance().playerModel.gold, GameFactory.GetInstance().gameTypeModelDic["1"].expend_gold_hb, StringConfig.needMoveGoldAgainGame, GameFactory.GetInstance().gameoverUI.GetComponent<GameOverUI>().againGame);
                match(UseCoinButton.CreateRoom_Button, GameFactory.GetInstance().playerModel.gold, GameFactory.GetInstance().gameTypeModelDic["1"].expend_gold_hb, StringConfig.needMoveGoldCreateRoom, () => SmartFox.smartCreateMemoryRoom("2", GameFactory.GetInstance().roomModel.roomName));
                match(UseCoinButton.JoinRoom_Botton, GameFactory.GetInstance().playerModel.gold, GameFactory.GetInstance().gameTypeModelDic["1"].expend_gold_hb, StringConfig.needMoveHBMatching, () => SmartFox.smartJoinOrDelMemoryRoom(joinMemoryRoomCmd, GameFactory.GetInstance().roomModel.roomNumber, "2"));
                break;
            case GameNeedCoin.PK_1:
            case GameNeedCoin.PK_3:
            case GameNeedCoin.PK_5:
                //好友房：PK_1 / PK_3 / PK_5 即模式 "1" "3" "5"
                string mode = GameFactory.GetInstance().gamePlayModel.gameNeedCoin.ToString().Substring(3);
                // mode comes from the enum name: for PK_3, "PK_3".Substring(3) is "3". Both the
                // silver cost check and createRoom therefore use mode "3".
                match(UseCoinButton.CreateRoom_Button, GameFactory.GetInstance().playerModel.silver, GameFactory.GetInstance().gameTypeModelDic[mode].expend_silver_pk, StringConfig.needMoveSilverCreateRoom, () => GameFactory.GetInstance().homePageUI.transform.FindChild("CreateRoom").GetComponent<CreateRoomUI>().createRoom(mode));
                match(UseCoinButton.JoinRoom_Botton, GameFactory.GetInstance().playerModel.silver, GameFactory.GetInstance().gameTypeModelDic[mode].expend_silver_pk, StringConfig.needMoveSilverMatching, () => SmartFox.smartJoinPrivateRoom(GameFactory.GetInstance().roomModel.roomNumber));
                break;
            case GameNeedCoin.Expression:
                // Buying the emoticon pack is not tied to a button: pay runs directly with the
                // gold balance and emo_buy_value from mode "1".
                pay(GameFactory.GetInstance().playerModel.gold, GameFactory.GetInstance().gameTypeModelDic["1"].emo_buy_value, StringConfig.needMoveGoldExpression, () => SmartFox.smartExtension(buyExpressionCmd, string.Empty, string.Empty));
                break;
        }
        // Reset after every branch, including a failed balance check, so a later coin reply with
        // no new request only refreshes the lobby.
        GameFactory.GetInstance().gamePlayModel.gameNeedCoin = GameNeedCoin.Null;
    }

    //挑战他人的缓存房间（del_cache_room_events 的对应）
    public const string joinMemoryRoomCmd = "join_cache_room_events";

    //开通表情包（回调 smartCallbackBuyExpression）
    public const string buyExpressionCmd = "emoticon_buy_events";

    //是这个按钮的请求时：钱够就匹配，不够提示
    private static void match(UseCoinButton button, int coin, string need, string toast, Action matchRoom)
    {
        // With a different button, nothing happens and no toast is shown.
        if (GameFactory.GetInstance().gamePlayModel.useCoinButton == button)
        {
            pay(coin, need, toast, matchRoom);
        }
    }

    //钱够就继续，不够提示
    private static void pay(int coin, string need, string toast, Action next)
    {
        // need must be a numeric string, or int.Parse throws. Example with need "300": coin 500 or
        // 300 runs next, while coin 200 shows the toast and sends nothing.
        if (coin >= int.Parse(need))
        {
            next();
        }
        else
        {
            GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(toast);
        }
    }

    private static HomePageOnClick homePageOnClick()
    {
        // Found again on every call; Transform.FindChild also finds inactive children.
        return GameFactory.GetInstance().homePageUI.transform.FindChild("HomePageOnClick").GetComponent<HomePageOnClick>();
    }

    /// <summary>
    /// 大厅房间列表，lobby_type "1" 金币房 "2" 红包房 "3" 全部
    /// </summary>
    public static void roomList(string message)
    {
        JsonData json = JsonMapper.ToObject(message);
        // Any lobby_type other than "1" or "2", "3" included, fills allRoomList, the list
        // GameFactory.roomList initially points to.
        List<RoomModel> list = GameFactory.GetInstance().allRoomList;
        switch ((string)json["lobby_type"])
        {
            case "1":
                list = GameFactory.GetInstance().goldRoomList;
                break;
            case "2":
                list = GameFactory.GetInstance().hongBaoRoomList;
                break;
        }
        // Cleared first, so each message replaces the whole list. An empty roomList array leaves
        // the list empty but still raises homePageRoomList.
        list.Clear();
        JsonData rooms = json["roomList"];
        for (int i = 0; i < rooms.Count; i++)
        {
            list.Add(room(rooms[i]));
        }
        GameFactory.GetInstance().gamePlayModel.homePageRoomList = true;
    }

    /// <summary>
    /// 自己创建的缓存房间
    /// </summary>
    public static void hasMemoryRoom(string message)
    {
        // Only number, type and name go into the shared roomModel; the creator that room parsed is
        // dropped.
        RoomModel memoryRoom = room(JsonMapper.ToObject(message));
        GameFactory.GetInstance().roomModel.roomNumber = memoryRoom.roomNumber;
        GameFactory.GetInstance().roomModel.roomType = memoryRoom.roomType;
        GameFactory.GetInstance().roomModel.roomName = memoryRoom.roomName;
        GameFactory.GetInstance().homePageUI.transform.FindChild("Room").GetComponent<RoomList>().showMyMemoryRoom();
    }

    /// <summary>
    /// 上一盘的结果（SocketRespond 解析）："json@赢家uid@炸清@接清@三连胜"
    /// </summary>
    public static void lastHistory(string message)
    {
        // Kept as the raw string; this method does not split the @-separated fields.
        GameFactory.GetInstance().gamePlayModel.lastHistoryString = message;
        GameFactory.GetInstance().gamePlayModel.canShowlastHistory = true;
    }

    /// <summary>
    /// Every key here is required: LitJson throws on a missing key and on a cast to the wrong JSON
    /// type. download is set only after all ten fields are copied.
    /// </summary>
    private static void player(PlayerModel playerModel, JsonData json)
    {
        playerModel.uid = (string)json["uid"];
        playerModel.userCode = (string)json["userCode"];
        playerModel.playerCode = (int)json["playerCode"];
        playerModel.playerName = (string)json["playerName"];
        playerModel.playerSex = (int)json["playerSex"];
        playerModel.playerPhoto = (string)json["playerPhoto"];
        playerModel.gold = (int)json["gold"];
        playerModel.silver = (int)json["silver"];
        playerModel.if_vip = (string)json["if_vip"];
        playerModel.leizhu = (string)json["leizhu"];
        playerModel.download = true;
    }

    private static RoomModel room(JsonData json)
    {
        // player writes into roomModel.createPlayer instead of creating it, so a new RoomModel
        // must already have that field set.
        RoomModel roomModel = new RoomModel();
        roomModel.roomNumber = (string)json["roomNumber"];
        roomModel.roomName = (string)json["roomName"];
        // roomType must spell a MatchType member name exactly, or Enum.Parse throws.
        roomModel.roomType = (MatchType)Enum.Parse(typeof(MatchType), (string)json["roomType"]);
        player(roomModel.createPlayer, json["createPlayer"]);
        return roomModel;
    }

    //大厅金币、银币、VIP
    private static void refreshRoom()
    {
        GameFactory.GetInstance().homePageUI.transform.FindChild("Room").GetComponent<RoomList>().refresh();
    }

    //匹配

    /// <summary>
    /// 匹配结果：房间类型（"Null" 失败）、游戏房间、先开球的人、模式；MatchingUI 看 roomType
    /// </summary>
    public static void matchRequest(string message)
    {
        JsonData json = JsonMapper.ToObject(message);
        // On failure the server sends "Null", which parses to MatchType.Null and leaves the game
        // fields untouched.
        MatchType roomType = (MatchType)Enum.Parse(typeof(MatchType), (string)json["roomType"]);
        if (roomType != MatchType.Null)
        {
            game(json);
        }
        // Written after game(json), so by the time roomType turns non-Null, the room number, first
        // striker and mode are already set.
        GameFactory.GetInstance().roomModel.roomType = roomType;
    }

    //对局开始：游戏房间、先开球的人、模式
    private static void game(JsonData json)
    {
        GameFactory.GetInstance().roomModel.roomNumber = (string)json["roomNumber"];
        // The game room number also serves as the player's roomName.
        GameFactory.GetInstance().playerModel.roomName = (string)json["roomNumber"];
        GameFactory.GetInstance().gamePlayModel.changeUserCode = (string)json["changeUserCode"];
        GameFactory.GetInstance().gamePlayModel.gameMode = (string)json["gameMode"];
        GameFactory.GetInstance().gameoverBool = false;
    }

    /// <summary>
    /// 双方选择后服务器定的模式 "1" "3" "5"
    /// </summary>
    public static void returnMode(string message)
    {
        GameFactory.GetInstance().gamePlayModel.gameMode = message;
        GameFactory.GetInstance().gamePlayModel.returnMode = true;
    }

    /// <summary>
    /// 出杆倒计时剩下的秒数
    /// </summary>
    public static void countTimeJson(string message)
    {
        JsonData json = JsonMapper.ToObject(message);
        GameFactory.GetInstance().playerModel.roundTime = (int)json["countDown"];
        // One countdown value drives both players' timers.
        GameFactory.GetInstance().playerModelAnother.roundTime = (int)json["countDown"];
    }

    //游戏中

    /// <summary>
    /// 对手的消息（击球、换人、选花色、移动母球），由 ReceiveSocket 解析
    /// </summary>
    public static void serverMessage(string message)
    {
        // false marks a live message; roomAttribute passes the reconnect snapshot with true.
        ReceiveSocket.receiveMessage(message, false);
    }

    /// <summary>
    /// 出杆超时，服务器换人：{"msgType":10,"date":{"userCode":新的击球者}}
    /// </summary>
    public static void changeStrikeUser(string message)
    {
        ReceiveSocket.timeChange(message);
    }

    /// <summary>
    /// 一盘结束：下一盘开球的人与比分 {"roundUserCode":uid,"wins":{uid:盘数}}
    /// </summary>
    public static void returnRoundOver(string message)
    {
        JsonData json = JsonMapper.ToObject(message);
        GameFactory.GetInstance().gamePlayModel.roundUserCode = (string)json["roundUserCode"];
        // Scores are read by each player's uid in the wins object. Both uids must already be
        // filled and present there, or the lookup throws before roundOverBool is raised.
        GameFactory.GetInstance().gamePlayModel.my_win = (int)json["wins"][GameFactory.GetInstance().playerModel.uid];
        GameFactory.GetInstance().gamePlayModel.other_win = (int)json["wins"][GameFactory.GetInstance().playerModelAnother.uid];
        GameFactory.GetInstance().gamePlayModel.roundOverBool = true;
    }

    /// <summary>
    /// 整局结束：赢家、炸清/接清/三连胜、擂主、对手断线、消耗与奖励、自己的金币银币
    /// </summary>
    public static void returnGameOver(string message)
    {
        JsonData json = JsonMapper.ToObject(message);
        PlayerModel playerModel = GameFactory.GetInstance().playerModel;
        GameFactory.GetInstance().gamePlayModel.winnerUsercode = (string)json["winner"];
        playerModel.zhaqing_GameOver = (string)json["zhaqing"];
        playerModel.jieqing_GameOver = (string)json["jieqing"];
        playerModel.three_win_streak_GameOver = (string)json["three_win_streak"];
        playerModel.champion_user = (string)json["champion_user"];
        // champion_value arrives as an integer and is stored as a string.
        playerModel.champion_jc_value = ((int)json["champion_value"]).ToString();
        playerModel.whether_online_status = (string)json["whether_online_status"];
        GameFactory.GetInstance().gamePlayModel.addGold = (int)json["addGold"];
        GameFactory.GetInstance().gamePlayModel.subGold = (int)json["subGold"];
        playerModel.gold = (int)json["gold"];
        playerModel.silver = (int)json["silver"];
        // Both game-over flags are raised only after the balances are stored.
        GameFactory.GetInstance().gameoverBool = true;
        GameFactory.GetInstance().gamePlayModel.gameOverBool = true;
    }

    //再来一局、关注

    /// <summary>
    /// 再来一局的回复：againGame 0 对手已离开或不再来，1 双方都再来（同一房间的新一局，赢家开球）
    /// </summary>
    public static void againGame(string message)
    {
        JsonData json = JsonMapper.ToObject(message);
        GameFactory.GetInstance().gamePlayModel.againGame = (int)json["againGame"];
        //双方都再来：新的一局开始
        GameFactory.GetInstance().gameoverBool = GameFactory.GetInstance().gamePlayModel.againGame == 0;
        // Example: againGame 1 sets gameoverBool to false, while 0 sets it to true.
        // againResultBool is raised after both values are set.
        GameFactory.GetInstance().gamePlayModel.againResultBool = true;
    }

    /// <summary>
    /// 关注：gz_type "0" 查询是否已关注 "1" 关注 "2" 取消关注；result "1" 是/成功
    /// </summary>
    public static void follow(string message)
    {
        JsonData json = JsonMapper.ToObject(message);
        // Any result other than "1" returns with no flag and no toast.
        if (!((string)json["result"]).Equals("1"))
        {
            return;
        }
        switch ((string)json["gz_type"])
        {
            case "0":
                // A query that finds an existing follow raises the same followSuccess as a new
                // follow, but without a toast.
                GameFactory.GetInstance().gamePlayModel.followSuccess = true;
                break;
            case "1":
                GameFactory.GetInstance().gamePlayModel.followSuccess = true;
                GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.followSuccess);
                break;
            case "2":
                GameFactory.GetInstance().gamePlayModel.cancelFollowSuccess = true;
                GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.dontFollowSuccess);
                break;
        }
    }

    //房间

    /// <summary>
    /// 好友房创建成功：房主在 "CreateRoom" 模式练习，等好友加入（房间号即 userCode）
    /// </summary>
    public static void createRoom(string message)
    {
        JsonData json = JsonMapper.ToObject(message);
        GameFactory.GetInstance().roomModel.roomNumber = (string)json["roomNumber"];
        GameFactory.GetInstance().playerModel.roomName = (string)json["roomNumber"];
        GameFactory.GetInstance().gamePlayModel.matchType = MatchType.friend_pk;
        // No striker is chosen yet, so changeUserCode is emptied.
        GameFactory.GetInstance().gamePlayModel.changeUserCode = string.Empty;
        // Switches to the table in "CreateRoom" mode, then shows the toast.
        openPrivateRoom("CreateRoom");
        GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.joinCreateRoom);
    }

    /// <summary>
    /// 进入好友房（房间号已在 roomModel.roomNumber），等房主开局
    /// </summary>
    public static void joinPrivateRoom(string message)
    {
        // The message is not read. The room number already stored in roomModel becomes the
        // player's roomName.
        GameFactory.GetInstance().playerModel.roomName = GameFactory.GetInstance().roomModel.roomNumber;
        GameFactory.GetInstance().gamePlayModel.matchType = MatchType.friend_pk;
        GameFactory.GetInstance().gamePlayModel.changeUserCode = string.Empty;
        openPrivateRoom("JoinRoom");
    }

    private static void openPrivateRoom(string gameMode)
    {
        // gameMode gets the label "CreateRoom" or "JoinRoom" instead of "1", "3" or "5". The lobby
        // and its Room list are then hidden and the game UI shown.
        GameFactory.GetInstance().gamePlayModel.gameMode = gameMode;
        GameFactory.GetInstance().homePageUI.SetActive(false);
        GameFactory.GetInstance().scrollView.transform.FindChild("Room").gameObject.SetActive(false);
        GameFactory.GetInstance().gameUI.SetActive(true);
    }

    /// <summary>
    /// 缓存房间（金币 / 红包）创建成功
    /// </summary>
    public static void createMemoryRoom(string message)
    {
        RoomModel memoryRoom = room(JsonMapper.ToObject(message));
        GameFactory.GetInstance().roomModel.roomNumber = memoryRoom.roomNumber;
        GameFactory.GetInstance().roomModel.roomType = memoryRoom.roomType;
        GameFactory.GetInstance().roomModel.roomName = memoryRoom.roomName;
        GameFactory.GetInstance().homePageUI.transform.FindChild("CreateRoom").GetComponent<NewCreateRoomUI>().createRoomSuccess();
    }

    public static void delMemoryRoom(string message)
    {
        // MatchType.Null marks that the player has no memory room; the message itself is not read.
        GameFactory.GetInstance().roomModel.roomType = MatchType.Null;
        GameFactory.GetInstance().homePageUI.transform.FindChild("Room").GetComponent<RoomList>().delMemory();
    }

    /// <summary>
    /// 挑战缓存房间：双方都收到对方的信息与 ownerBool（房主 true）
    /// </summary>
    public static void joinMemoryRoom(string message)
    {
        JsonData json = JsonMapper.ToObject(message);
        player(GameFactory.GetInstance().playerModelAnother, json["other"]);
        GameFactory.GetInstance().playerModelAnother.onLine_status = (string)json["onLine_status"];
        // ownerBool is cast as a JSON boolean, so a string value throws.
        GameFactory.GetInstance().playerModel.ownerBool = (bool)json["ownerBool"];
        GameFactory.GetInstance().gamePlayModel.joinMemoryRoom = true;
    }

    /// <summary>
    /// 房主同意：缓存房间的对局开始（同 matchRequest 的结果）
    /// </summary>
    public static void joinGame(string message)
    {
        JsonData json = JsonMapper.ToObject(message);
        game(json);
        // Besides the room fields set by game, the match type is parsed from the same roomType
        // key.
        GameFactory.GetInstance().gamePlayModel.matchType = (MatchType)Enum.Parse(typeof(MatchType), (string)json["roomType"]);
        GameFactory.GetInstance().joinMemoryRoomUI.SetActive(false);
        GameFactory.GetInstance().homePageUI.SetActive(false);
        GameFactory.GetInstance().scrollView.transform.FindChild("Room").gameObject.SetActive(false);
        GameFactory.GetInstance().gameUI.SetActive(true);
        // Lets the queued SmartFox callbacks run again.
        GameFactory.GetInstance().queueExecutable = true;
    }

    //玩家信息

    /// <summary>
    /// 战绩（填 playerModelInfo）；没有战队时不带 circleName、if_captain；胜率、逃跑率为字符串
    /// </summary>
    public static void battleinfo(string message)
    {
        JsonData json = JsonMapper.ToObject(message);
        PlayerModel playerModel = GameFactory.GetInstance().playerModelInfo;
        playerModel.comprehensive = (int)json["comprehensive"];
        // The rates come as strings. InvariantCulture keeps "." as the decimal point on every
        // device locale, so "0.65" parses as 0.65.
        playerModel.win_rate = double.Parse((string)json["win_rate"], CultureInfo.InvariantCulture);
        playerModel.run_away_rate = double.Parse((string)json["run_away_rate"], CultureInfo.InvariantCulture);
        playerModel.total_number = (int)json["total_number"];
        // Without a team these keys are absent, giving an empty name and captain flag 0.
        playerModel.circleName = optional(json, "circleName");
        playerModel.if_captain = optionalInt(json, "if_captain");
        playerModel.zhaqing = (string)json["zhaqing"];
        playerModel.jieqing = (string)json["jieqing"];
        playerModel.three_win_streak = (string)json["three_win_streak"];
        GameFactory.GetInstance().gamePlayModel.battleinfoBool = true;
    }

    /// <summary>
    /// 历史战绩的一页（替换 historyList）；头像地址、头像类型可缺
    /// </summary>
    public static void historyInfo(string message)
    {
        JsonData json = JsonMapper.ToObject(message);
        // Each message replaces historyList, and historyInfoBool is raised even for an empty
        // array.
        GameFactory.GetInstance().historyList.Clear();
        for (int i = 0; i < json.Count; i++)
        {
            JsonData item = json[i];
            HistoryModel historyModel = new HistoryModel();
            historyModel.id = (int)item["id"];
            historyModel.type = (int)item["type"];
            historyModel.mateType = (int)item["mateType"];
            historyModel.createDate = (string)item["createDate"];
            historyModel.winner_ucode = (string)item["winner_ucode"];
            historyModel.winner_uname = (string)item["winner_uname"];
            historyModel.winner_icon_url = optional(item, "winner_icon_url");
            historyModel.winner_icon_type = optionalInt(item, "winner_icon_type");
            historyModel.winner_sex = (int)item["winner_sex"];
            historyModel.winner_award_value = (int)item["winner_award_value"];
            historyModel.loser_ucode = (string)item["loser_ucode"];
            historyModel.loser_uname = (string)item["loser_uname"];
            historyModel.loser_icon_url = optional(item, "loser_icon_url");
            historyModel.loser_icon_type = optionalInt(item, "loser_icon_type");
            historyModel.loser_sex = (int)item["loser_sex"];
            historyModel.loser_expend_value = (int)item["loser_expend_value"];
            GameFactory.GetInstance().historyList.Add(historyModel);
        }
        GameFactory.GetInstance().gamePlayModel.historyInfoBool = true;
    }

    /// <summary>
    /// 关注列表的一页（替换 followList）；phone 即对方 uid；头像、战队可缺
    /// </summary>
    public static void followList(string message)
    {
        JsonData json = JsonMapper.ToObject(message);
        // Same rule as historyInfo: the page replaces followList, and followBool is raised even
        // when it is empty.
        GameFactory.GetInstance().followList.Clear();
        for (int i = 0; i < json.Count; i++)
        {
            JsonData item = json[i];
            FollowModel followModel = new FollowModel();
            followModel.phone = (string)item["phone"];
            followModel.user_name = (string)item["user_name"];
            followModel.sex = (int)item["sex"];
            followModel.icon = optional(item, "icon");
            followModel.iconType = optionalInt(item, "iconType");
            followModel.circleName = optional(item, "circleName");
            followModel.if_captain = optionalInt(item, "if_captain");
            GameFactory.GetInstance().followList.Add(followModel);
        }
        GameFactory.GetInstance().gamePlayModel.followBool = true;
    }

    private static string optional(JsonData json, string key)
    {
        // Checks the key first because indexing a missing key throws. A present key with another
        // JSON type still throws on the cast.
        return json.Keys.Contains(key) ? (string)json[key] : string.Empty;
    }

    private static int optionalInt(JsonData json, string key)
    {
        // A missing key reads as 0, the same value a real 0 would give.
        return json.Keys.Contains(key) ? (int)json[key] : 0;
    }

    //断线重连

    /// <summary>
    /// 房间属性 "reconnectInfo"：服务器最后看到的换杆消息，按重连恢复球的位置、进袋的球、change、是否已开球
    /// </summary>
    public static void roomAttribute(string message)
    {
        // true tells ReceiveSocket this is the reconnect snapshot rather than a live message.
        ReceiveSocket.receiveMessage(message, true);
    }

    /// <summary>
    /// 重新进入游戏房间：对手、该谁击球、房间类型、模式、比分
    /// </summary>
    public static void reconnectOtherInfo(string message)
    {
        JsonData json = JsonMapper.ToObject(message);
        player(GameFactory.GetInstance().playerModelAnother, json["other"]);
        GameFactory.GetInstance().gamePlayModel.changeUserCode = (string)json["changeUserCode"];
        GameFactory.GetInstance().gamePlayModel.matchType = (MatchType)Enum.Parse(typeof(MatchType), (string)json["roomType"]);
        GameFactory.GetInstance().gamePlayModel.gameMode = (string)json["gameMode"];
        GameFactory.GetInstance().gamePlayModel.my_win = (int)json["my_win"];
        GameFactory.GetInstance().gamePlayModel.other_win = (int)json["other_win"];
        // Runs after the scores and mode are stored, so the title uses the restored values.
        GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().changeTitleProgress();
        GameFactory.GetInstance().gamePlayModel.joinReconnectRoomBool = false;
        //重启后从 Break 继续：关掉 Break 与首页，回到球桌
        GameFactory.GetInstance().otherUI.transform.FindChild("Break").gameObject.SetActive(false);
        GameFactory.GetInstance().homePageUI.SetActive(false);
        GameFactory.GetInstance().gameUI.SetActive(true);
    }
}
