/*
 * Holds the game's shared state in one lazily created instance: the player, room, strike and
 * config models, the balls and cue on the table, turn and input flags, lobby lists, and references
 * to scene objects. The constructor allocates the collections once and loads the swing settings
 * from Config. initGame runs when the game scene starts and must run before any scene-object field
 * is used: it creates any model still null, empties the per-scene lists, resets turn state and
 * finds the scene objects again. strikeWithServer, changeDroit, chooseColor and moveCueBall each
 * build a payload with SendSocket.sendMessage for one Message value and send it through SmartFox
 * to roomModel.roomNumber. roundOver sends the winner instead, and login sends its payload over a
 * new SocketClient.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 游戏全局数据（单例，切换场景不丢失）
/// </summary>
public class GameFactory
{
    /// <summary>
    /// Static, so it lives for the whole process; this is why the data survives scene changes.
    /// </summary>
    private static GameFactory instance;

    /// <summary>
    /// The first call creates the instance, and every later call returns that same object.
    /// </summary>
    public static GameFactory GetInstance()
    {
        if (instance == null)
        {
            instance = new GameFactory();
        }
        return instance;
    }

    //********** 数据模型 **********
    //自己
    public PlayerModel playerModel;
    //对手
    public PlayerModel playerModelAnother;
    //玩家信息界面显示的玩家（playerModel 或 playerModelAnother）
    public PlayerModel playerModelInfo;
    //游戏玩法
    public GamePlayModel gamePlayModel;
    //房间
    public RoomModel roomModel;
    //发杆信息
    public StrikeModel strikeModel;
    //提示
    public TipsModel tipsModel;
    //游戏模式配置，key 为模式 "1" "3" "5"
    public Dictionary<string, GameTypeModel> gameTypeModelDic;

    //********** 球台、球、球杆 **********
    //台上的球，key 为球的编号
    public Dictionary<int, GameObject> ballDic;
    //进袋的球
    public Dictionary<int, GameObject> ballDicRemove;
    //球的影子
    public List<GameObject> ballShadowList;
    //球杆
    public GameObject cueObj;
    //球台
    public GameObject table;
    //球杆已初始化
    public bool cueInitBool;
    //母球开始时的角度
    public Vector3 cueBallStartRota;
    //母球进袋
    public bool cueBallHole;
    //击球力度
    public float cueForce;
    //加塞（击球点）
    public Vector3 rotateBallPos;
    //对手移动母球的位置
    public Vector3 moveCueBallVec3;
    //实际进的袋
    public TableHole factHole;
    //自己的合法球
    public List<GameObject> myBallList;
    public int myBallIndex;
    //规则判定
    public Pot pot;
    //选中的目标球，-1 为没有
    public int selectBallNum;
    //目标球光圈
    public GameObject ballLight;

    //********** 对局状态 **********
    public PlayerType playerType;
    public PlayMode playMode;
    public PlayMode playModeBefore;
    //换人方式
    public Change change;
    //瞄准状态
    public bool isReadHit;
    //拿起母球
    public bool pickUp;
    //调整球杆
    public bool adjustCue;
    //移动了球杆
    public bool isMoveClub;
    //游戏结束
    public bool gameoverBool;
    //表情
    public bool expressionBool;
    //新手教程中
    public bool isNovice;
    //操作手 "left" / "right"
    public string operationHand;
    //球杆类型 0 / 1
    public int clubType;
    //击球方式 0 手机，1 蓝牙球杆
    public int useCue;
    //出杆前的时间
    public float beforeHitTime;
    //挥杆的阈值与力度修正（按球杆类型）
    public float strikeTemp_0;
    /// <summary>
    /// These four values are set from Config in the constructor only; initGame does not reset them,
    /// so changes made during play carry across scenes.
    /// </summary>
    public float strikeTemp_1;
    public float strikeValue_0;
    public float strikeValue_1;
    //手机的角度
    public float phoneAngle;
    //指南针基准方向，-1000 为未设置
    public float directionBenchmark;

    //********** 程序状态 **********
    public bool gameTest;
    public bool testLog;
    //调试信息
    public string OnGUI;
    public int gameCode;
    //玩家信息已初始化
    public bool initPlayerModel;
    //活动红包赛
    public bool activity_hb;
    //回调队列可执行
    public bool queueExecutable;
    //SmartFox 回调队列
    public List<List<string>> smartFoxCallBackQueue;
    //提示信息队列
    public List<string> toastString;
    //大厅房间列表
    public List<RoomModel> roomList;
    public List<RoomModel> goldRoomList;
    public List<RoomModel> hongBaoRoomList;
    public List<RoomModel> allRoomList;
    public List<GameObject> roomObjList;
    //战绩
    public List<HistoryModel> historyList;
    public List<GameObject> historyObjList;
    //排行榜
    public List<RankModel> rankingList;
    public List<GameObject> rankingObjList;
    //关注列表
    public List<FollowModel> followList;
    public List<GameObject> followObjList;
    //截图
    public Texture2D screenshotTexture;
    public string filename;
    //SocketClient
    public System.Net.Sockets.Socket clientSocket;
    public System.Threading.Timer t;

    //********** 场景对象 **********
    public GameObject initGameObj;
    public GameObject onClickObj;
    public GameObject gameUI;
    public GameObject homePageUI;
    public GameObject otherUI;
    public GameObject scrollView;
    public GameObject gameoverUI;
    public GameObject buyToApp;
    public GameObject noticeObj;
    public GameObject joinMemoryRoomUI;
    public GameObject toastUI;
    public GameObject waitSmartCallBack;
    public GameObject disConnectLogo;
    public GameObject noviceCourse;
    public GameObject blueTouthLEObj;
    public GameObject UICameraobj;
    public GameObject xuanDingObj;

    /// <summary>
    /// Private, so GetInstance is the only way to obtain an instance.
    /// </summary>
    private GameFactory()
    {
        ballDic = new Dictionary<int, GameObject>();
        ballDicRemove = new Dictionary<int, GameObject>();
        ballShadowList = new List<GameObject>();
        myBallList = new List<GameObject>();
        pot = new Pot();
        // Sentinels: -1 means no target ball is selected and -1000 means no compass reference is
        // set. initGame restores both.
        selectBallNum = -1;
        directionBenchmark = -1000;
        strikeTemp_0 = Config.strikeTemp_0;
        strikeValue_0 = Config.strikeValue_0;
        strikeTemp_1 = Config.strikeTemp_1;
        strikeValue_1 = Config.strikeValue_1;

        OnGUI = string.Empty;
        queueExecutable = true;
        smartFoxCallBackQueue = new List<List<string>>();
        toastString = new List<string>();
        goldRoomList = new List<RoomModel>();
        hongBaoRoomList = new List<RoomModel>();
        allRoomList = new List<RoomModel>();
        // roomList starts as the same list object as allRoomList, so anything filled into
        // allRoomList shows through roomList until roomList is reassigned.
        roomList = allRoomList;
        roomObjList = new List<GameObject>();
        historyList = new List<HistoryModel>();
        historyObjList = new List<GameObject>();
        rankingList = new List<RankModel>();
        rankingObjList = new List<GameObject>();
        followList = new List<FollowModel>();
        followObjList = new List<GameObject>();
    }

    /// <summary>
    /// 进入游戏场景时初始化（InitGame.Awake 调用）
    /// </summary>
    public void initGame()
    {
        //没有经过 Android 启动时的玩家
        if (playerModel == null)
        {
            // Models are created only when null, so a playerModel filled in an earlier scene is
            // kept. A new one gets an empty gameUserName so later string comparisons on it have a
            // value.
            playerModel = new PlayerModel();
            playerModel.gameUserName = string.Empty;
        }
        if (playerModelAnother == null)
        {
            playerModelAnother = new PlayerModel();
        }
        if (gamePlayModel == null)
        {
            gamePlayModel = new GamePlayModel();
            // A new GamePlayModel also needs its gamePlayModel() setup call before it is used.
            gamePlayModel.gamePlayModel();
        }
        if (roomModel == null)
        {
            roomModel = new RoomModel();
        }
        if (strikeModel == null)
        {
            strikeModel = new StrikeModel();
        }
        if (tipsModel == null)
        {
            tipsModel = new TipsModel();
        }
        if (gameTypeModelDic == null)
        {
            gameTypeModelDic = new Dictionary<string, GameTypeModel>();
        }
        //MainGame 已断开连接，重新登录
        gamePlayModel.loginNetWork = false;

        //上一个场景的对象
        ballDic.Clear();
        // Lists of objects from the previous scene are emptied and a fresh Pot replaces the old
        // rule state. The data lists (rooms, history, rankings, follows) keep their content; only
        // their GameObject lists are cleared.
        ballDicRemove.Clear();
        ballShadowList.Clear();
        myBallList.Clear();
        roomObjList.Clear();
        historyObjList.Clear();
        rankingObjList.Clear();
        followObjList.Clear();
        toastString.Clear();
        pot = new Pot();
        cueInitBool = false;
        cueBallHole = false;
        ballLight = null;
        selectBallNum = -1;
        directionBenchmark = -1000;
        queueExecutable = true;
        // Turn state restarts with this player as Batter, no play mode and no change pending.
        playerType = PlayerType.Batter;
        playMode = PlayMode.Null;
        change = Change.Null;

        //场景中的对象，隐藏的对象从父对象中找
        initGameObj = GameObject.Find("InitGame");
        // GameObject.Find only returns active objects, so these roots must be active. The panels
        // below them are reached with Transform.Find, which also returns inactive children.
        blueTouthLEObj = GameObject.Find("BluetoothLE");
        table = GameObject.FindGameObjectWithTag("PoolEightTable");
        // XuanDing is looked up under the table found by tag just above, so the table must exist
        // with that tag.
        xuanDingObj = table.transform.Find("XuanDing").gameObject;
        UICameraobj = GameObject.Find("UI Root").transform.Find("Camera").gameObject;
        Transform ui = UICameraobj.transform;
        onClickObj = ui.Find("OnClick").gameObject;
        gameUI = ui.Find("GameUI").gameObject;
        homePageUI = ui.Find("homePageUI").gameObject;
        otherUI = ui.Find("otherUI").gameObject;
        scrollView = ui.Find("scrollView").gameObject;
        gameoverUI = ui.Find("gameoverUI").gameObject;
        buyToApp = ui.Find("buyToApp").gameObject;
        noticeObj = ui.Find("noticeObj").gameObject;
        joinMemoryRoomUI = noticeObj.transform.Find("JoinMemoryRoom").gameObject;
        toastUI = ui.Find("toastUI").gameObject;
        waitSmartCallBack = ui.Find("waitSmartCallBack").gameObject;
        disConnectLogo = ui.Find("disConnectLogo").gameObject;
        noviceCourse = ui.Find("noviceCourse").gameObject;
    }

    /// <summary>
    /// 把发杆信息发给对手
    /// </summary>
    public void strikeWithServer()
    {
        // Depends on roomModel, which initGame creates when it is missing.
        SmartFox.smartServer("server_message", roomModel.roomNumber, "message", SendSocket.sendMessage((int)Message.strike));
    }

    /// <summary>
    /// 交换击球权
    /// </summary>
    public void changeDroit()
    {
        // A pending GoOn is reset to Null and isMoveClub is cleared before the change message is
        // built and sent.
        if (change == Change.GoOn)
        {
            change = Change.Null;
        }
        isMoveClub = false;
        string message = SendSocket.sendMessage((int)Message.change);
        // Along with the payload, SmartFox receives the changeUserCode currently held in
        // gamePlayModel.
        SmartFox.smartChange("change", roomModel.roomNumber, "message", message, gamePlayModel.changeUserCode);
    }

    /// <summary>
    /// 选定花色
    /// </summary>
    public void chooseColor()
    {
        SmartFox.smartServer("server_message", roomModel.roomNumber, "message", SendSocket.sendMessage((int)Message.chooseColor));
    }

    /// <summary>
    /// 一盘结束
    /// </summary>
    public void roundOver()
    {
        // Sends only the room and winnerUsercode; JsonParse.returnGameOver fills winnerUsercode
        // from the server's winner field.
        SmartFox.smartRoundOver(roomModel.roomNumber, gamePlayModel.winnerUsercode);
    }

    /// <summary>
    /// 移动母球
    /// </summary>
    public void moveCueBall()
    {
        SmartFox.smartServer("server_message", roomModel.roomNumber, "message", SendSocket.sendMessage((int)Message.moveCueBall));
    }

    /// <summary>
    /// SocketClient 连接后登录
    /// </summary>
    public void login()
    {
        // Builds a new SocketClient on every call and sends the login payload through it
        // immediately.
        new SocketClient().ClientSendMessage(SendSocket.sendMessage((int)Message.login));
    }
}
