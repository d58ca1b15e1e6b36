//游戏中用到的枚举（只含代码用到的成员）

//操作模式
public enum PlayMode
{
    Null,
    ChooseBall,//选球（摆放母球、瞄准）
    StrikeBall,//击球
    Watch//观看（球在滚动或对手操作）
}

//玩家身份
public enum PlayerType
{
    Batter,//击球者
    Match,//等待者（对手击球）
    Free//练习模式
}

//换人方式，成员名会发送给服务器（SendSocket / ReceiveSocket 按名字解析）
public enum Change
{
    Null,
    Common,//常规交换击球权
    FreeBall,//自由球
    LineFreeBall,//线后自由球
    GoOn//继续击球
}

//房间类型，成员名即 SmartFox 房间名
public enum MatchType
{
    Mathing = 0,//匹配中
    Null,
    gold_room,//金币场
    yb_room,//银币场
    hb_room,//红包赛
    activity_room,//活动红包赛
    friend_pk//好友PK赛
}

//八球的花色，成员名会发送给服务器
public enum PoolEightBallSort
{
    Null = 0,//未选定
    CueBall,//母球
    SolidBall,//全色球
    StripeBall,//花色球
    BlackEight//黑八
}

//音效
public enum SoundType
{
    Into_Hole,
    Trigger_Ball,
    Trigger_Cue,
    Trigger_Edge
}

//球袋
public enum TableHole
{
    Null,
    LeftTop,
    LeftMiddle,
    LeftBottom,
    RightTop,
    RightMiddle,
    RightBottom
}

//受力来源
public enum Power
{
    Cue,
    Ball,
    TableEdge
}

//击球后镜头看向的球袋
public enum HoleType
{
    LeftTopHole,
    RightTopHole,
    LeftBottomHole,
    RightBottomHole
}

//消耗金币的按钮
public enum UseCoinButton
{
    Login_Button,
    GoldGame_Button,
    SilverGame_Button,
    HongBaoGame_Button,
    HongBaoAgainGame_Button,
    CreateRoom_Button,
    JoinRoom_Botton
}

//提示类型
public enum TipsType
{
    Null
}

//球台弧形边
public enum TableEdgeType
{
    ArcTopLeft,
    ArcTopRight,
    ArcBottomLeft,
    ArcBottomRight,
    ArcLeftTopTop,
    ArcLeftTopBottom,
    ArcLeftBottomTop,
    ArcLeftBottomBottom,
    ArcRightTopTop,
    ArcRightTopBottom,
    ArcRightBottomTop,
    ArcRightBottomBottom
}

//玩家信息页从哪里打开
public enum PageMode
{
    HomePage,
    GamePlay_Free,
    GamePlay_Match
}

//新手教程步骤
public enum NoviceCourseType
{
    First,
    Second,
    Third,
    Fourth,
    Fifth,
    Sixth,
    Seventh,
    Eighth,
    Ninth,
    Tenth,
    Eleventh,
    Twelfth
}

//手势种类
public enum Gesture
{
    Gesture_0,
    Gesture_1,
    Gesture_2,
    Gesture_3
}

//需要消耗金币的场合
public enum GameNeedCoin
{
    Null,
    LoginMode,
    ResumeMode,
    GoldMode1,
    SilverMode1,
    HongBaoMode,
    PK_1,
    PK_3,
    PK_5,
    Expression
}

//球台方向
public enum BallTableDirection
{
    ZhengMian,//正面
    FanMian//反面
}

//消息协议号（与 Config.cs 的常量相同）
public enum Message
{
    login = 1,
    strike = 2,
    change = 3,
    chooseColor = 4,
    roundOver = 5,
    gameOver = 6,
    gameCatch = 7,
    moveCueBall = 8,
    reconnect = 9,
    timeChange = 10,
    heart = 1000
}

//第一次登录的消息协议号
public enum MessageOne
{
    loginOne = 0
}

//SmartFox 房间属性的种类，成员名会发送给服务器
public enum SmartFoxType
{
    reconnectInfo
}
