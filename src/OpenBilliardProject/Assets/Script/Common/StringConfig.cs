/// <summary>
/// Holds the Chinese text the game shows to players: connection and Bluetooth notices, matchmaking
/// and room messages, game-over prompts, foul rulings and currency shortfalls. It also holds the
/// object names of buttons and follow-list widgets. Most entries are public static strings that can
/// be reassigned at runtime, and only the button names are const. Several entries are fragments
/// that end with a colon, "No." or an opening parenthesis, and are meant to be joined with a value
/// before display.
/// </summary>
public class StringConfig
{
    /// <summary>
    /// Network and Bluetooth-peripheral status notices.
    /// </summary>
    public static string disconnectNet = "您的比赛由于断线而中断，正在重新连接";
    public static string connectNet = "网络连接成功，正在恢复游戏数据";
    public static string notFindBLE = "未发现可用蓝牙外设，请确保您的唯一设备已开启并可正常使用";
    public static string connectBLE = "蓝牙外设已成功连接";
    public static string waitPlayer = "对手正在进入游戏，即将进入练习模式";
    public static string gameStart = "游戏3s后正式开始";
    /// <summary>
    /// Label prefixes that end in a separator, with the value appended after them.
    /// </summary>
    public static string nicknameUI = "昵称: ";
    public static string rankUI = "排行: No.";
    public static string needConnectNet = "请连接网络后再重试";
    public static string reconnectionServer = "正在连接网络，请稍后...";
    public static string matchSuccess = "匹配成功";
    public static string matchFail = "玩家们正在激烈角逐，稍等一会儿再试试吧";
    /// <summary>
    /// The embedded \n splits the message into two lines.
    /// </summary>
    public static string gameModeAtypism = "由于对手的选择与您不一致,\n系统采用默认模式：自由之战";
    public static string gameMode = "游戏模式为: ";
    public static string winString = "赢";
    public static string HB_Describe = "元现金红包赛";
    public static string gold_Describe = "公平对战赢金币";
    public static string consume = "消耗:";
    public static string choose_gameMode = "(至少需";
    public static string firstStrike = "竞赛开始，您先击球";
    public static string secondStrike = "竞赛开始，对方开球";
    public static string joinCreateRoom = "欢迎来到你的房间，让我们擦擦球杆，\n练练手感，等等那个慢悠悠的家伙!";
    public static string JoinCreateRoomMyStart = "您的对手已经入座，\n快点和TA较量较量吧!";
    public static string JoinCreateRoomOtherStart = "房间的主人已经快不耐烦了，\n快点和TA较量一番吧!";
    public static string joinPrivateRoomFail = "请输入房间编号";
    public static string inputRoomName = "请输入好友房间号";

    /// <summary>
    /// Game-over prompts for a win and a loss, each ending with an offer of another round.
    /// </summary>
    public static string gameover_Win = "您赢得了比赛,是否再来一局?";
    public static string gameover_Lose = "您输掉了比赛,是否再来一局?";

    /// <summary>
    /// Names of room types and match formats. gameover_gold has the same text as gold_room.
    /// </summary>
    public static string gameover_gold = "金币场";
    public static string gameover_silver = "银币场";
    public static string gameover_mode1 = "自由之战";
    public static string gameover_mode3 = "三局两胜";
    public static string gameover_mode5 = "五局三胜";
    public static string gameover_friendPK = "好友PK赛";

    public static string followSuccess = "关注成功";
    public static string dontFollowSuccess = "已取消关注";

    public static string gold = "金币";
    public static string silver = "银币";
    public static string gold_room = "金币场";
    public static string silver_room = "银币场";
    public static string HB_room = "红包赛";
    public static string PK_room = "好友PK赛";
    public static string gold_minimum = "金币起";
    public static string silver_minimum = "银币起";
    public static string captain = "队长";
    public static string member = "队员";

    public static string loginSucess = "登录成功";
    public static string loginFail = "登录失败";

    public static string roomName = "房间编号:";

    /// <summary>
    /// Shortfall messages, one per action, for gold and silver.
    /// </summary>
    public static string needMoveGoldMatching = "金币不足，无法进行匹配";
    public static string needMoveGoldCreateRoom = "金币不足，无法创建房间";
    public static string needMoveGoldAgainGame = "金币不足，无法再来一局";
    public static string needMoveGoldExpression = "金币不足，无法开通表情包";

    public static string needMoveSilverMatching = "银币不足，无法进行匹配";
    public static string needMoveSilverCreateRoom = "银币不足，无法创建房间";
    public static string needMoveSilverAgainGame = "银币不足，无法再来一局";

    public static string needMoveHBMatching = "金币不足，无法进行红包赛";
    public static string HBMode = "模式:自由之战 消耗:";

    public static string zhaqing = "炸清";
    public static string jieqing = "接清";
    public static string three_win = "三连胜";

    public static string into_FreeGame = "欢迎来到练习模式，\n练好手感后再去和他们挑战，加油~";
    // 对象
    public static string shareAPPQuan = "请输入标题，游戏结果会发送到对方的圈圈呦";


    // 判罚
    public static string timeLimitFree = "(限时免费)";

    /// <summary>
    /// Fouls and turn changes come in pairs. The plain field is for the local player's own action,
    /// and the Other field is for the opponent's action as this player sees it.
    /// </summary>
    public static string changeStrike_NotServeCueBall_ToPlayer = "时间到，由对方开球";
    public static string changeStrike_NotServeCueBall_ToOther = "对方开球超时，由您开球";

    public static string kaiQiuFoul = "开球犯规，对方获得线后自由球";
    public static string kaiQiuFoulOther = "对方开球犯规，\n您获得线后自由球";

    public static string jiQiuFoul = "击球犯规，\n对方获得自由球";
    public static string jiQiuFoulOther = "对方击球犯规，\n您获得自由球";

    public static string wuRuFoul = "误入黑8，游戏结束，\n您输掉了比赛!";
    public static string wuRuFoulOther = "对方误入黑8，游戏结束，\n您获得了胜利！";

    public static string changGui = "常规击球，交换击球权";
    public static string changGuiOther = "该你击球了";

    public static string hao = "号";

    /// <summary>
    /// Sentence openings completed by a ball-group name such as quanSeQiu or huaSeQiu.
    /// </summary>
    public static string dingHuaSe = "球入袋，您的合法球为";
    public static string dingHuaSeOther = "您的合法球为";
    public static string quanSeQiu = "全色球";
    public static string huaSeQiu = "花色球";

    public static string biFen = "当前比分";
    /// <summary>
    /// di and biSaiKaiShi form one sentence only when a round number is placed between them.
    /// </summary>
    public static string di = "第";
    public static string biSaiKaiShi = "局比赛开始";

    public static string giveUp = "认输";
    public static string backHomePage = "返回";

    // 每日任务
    public static string share_gift_yb = "分享可得";

    // 好友PK赛
    // 房间不可用
    public static string noRoom = "该房间已有人加入或不存在，试试其他房间吧";
    public static string roomNoBody = "对手不在线，试试其他房间吧";

    // 显示在线人数
    public static string onlineNumber = "在线人数:";
    // 拒绝及被拒绝
    public static string my_refuse = "你拒绝了挑战";
    public static string other_refuse = "房主拒绝了你的挑战,\n试试其他房间吧!";

    // 按钮对象名（switch 的 case 标签，必须是常量）
    public const string BACK_BUTTON = "Back_Button";
    public const string AGAINGAME_BUTTON = "AgainGame_Button";
    public const string FLAUNT_BUTTON = "Flaunt_Button";
    public const string FOLLOW_BUTTON = "Follow_Button";
    public const string SENDTOAPP_BUTTON = "SendToApp_Button";
    public const string WEIXINSHARE_BUTTON = "WeiXinShare_Button";
    public const string WEIXIN_BUTTON = "WeiXin_Button";
    public const string PENGYOUQUAN_BUTTON = "PengYouQuan_Button";
    public const string Rotate_Button = "Rotate_Button";

    // 关注列表
    public static string Follow = "Follow";
    public static string Grid = "Grid";
    public static string Head = "Head";
    public static string Name_Label = "Name_Label";
    public static string Group_Label = "Group_Label";
    public static string Group_Post_Label = "Group_Post_Label";
    public static string Cancel_Button = "Cancel_Button";
    public static string my_tracking_list = "my_tracking_list";
}
