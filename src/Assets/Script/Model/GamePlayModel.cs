/*
 * Shared mutable state for a match session: connection and login flags, turn and round flags, UI
 * page switches, win counts, match and coin-mode selections, and lists of balls touched or
 * pocketed. The constructor leaves everything at type defaults, so the ball lists are null until
 * gamePlayModel() runs. That method resets most flags to false, most strings to empty and the mode
 * strings to "1".
 */
using UnityEngine;
using System.Collections.Generic;

   

    public class GamePlayModel
    {
        public string changeUserCode;
        public bool connectionNetWork;//重链IP成功
        /// <summary>
        /// HomePageOnClick requires this flag together with GameStatus.NetWorkStatus() before any
        /// server-backed button acts.
        /// </summary>
        public bool loginNetWork;//重链服务器成功
        public bool callbackLoginBool;//重链成功回调函数状态

        public int my_win;
        public int other_win;
        /// <summary>
        /// Initialised once to 30; gamePlayModel() does not touch it.
        /// </summary>
        public int roundTime = 30;

        public bool loginOneMsg { get; set; }//ios第一次登陆成功
        public bool loginMsg { get; set; }//ios第一次登陆成功
        public bool strike { get; set; }
        public bool change { get; set; }//换人
        public bool chooseColor { get; set; }//选球  
        public bool roundOver { get; set; }//盘结束
        public bool gameover { get; set; }//这局比赛结束
        public bool sendChange { get; set; }//由服务器发送换人
        public bool moveCueBall { get; set; }//母球可移动状态
        public bool reconnect { get; set; }//掉线重新连接
        public bool strike_player { get; set; }

        public bool matchOtherMessage { get; set; }//返回大厅时换人函数
        public bool returnMode { get; set; }//代表模式归零
        public bool roundOverBool { get; set; }
        public bool gameOverBool { get; set; }
        public bool createRoomBool { get; set; }
        public bool roomStatusBool { get; set; }
        public bool againResultBool { get; set; }//再来一局回复
        public bool joinReconnectRoomBool { get; set; }//重链后加入房间状态
        public bool followSuccess { get; set; }//关注成功
        public bool cancelFollowSuccess { get; set; }//取消关注成功
        /// <summary>
        /// Stored as a string; gamePlayModel() resets it to "1", the single-match value.
        /// </summary>
        public string mate_type { get; set; }//赛制类型(1代表单挑 2代表战队 3亲友PK)
        //关闭比赛模式的倒计时
        public float modeCountDown { get; set; }
        //第一次开局要放球
        public bool serveCueBall { get; set; }

        public GameObject collisionBall { get; set; }

        /// <summary>
        /// Null until gamePlayModel() creates a fresh list, and each later call replaces it with a
        /// new empty one.
        /// </summary>
        public List<GameObject> edgeBallNum { get; set; }

        /// <summary>
        /// Same lifecycle as edgeBallNum: null at construction, then replaced by every
        /// gamePlayModel() call.
        /// </summary>
        public List<GameObject> potBall { get; set; }
        //赛制赢家的代码
        public string winnerUsercode { get; set; }
        //金币奖励
        public int addGold { get; set; }
        //金币罚款
        public int subGold { get; set; }
        //观战
        public bool watchBool { get; set; }
        //镜头时刻
        public float moment { get; set; }
        //匹配真实用户
        public bool matchBool { get; set; }
        //匹配到哪个房间
        public MatchType matchType { get; set; }

        /// <summary>
        /// gameMode is a string that is reset to "1" and set to "0" for the test-mode free game,
        /// while game_mode is a separate integer that gamePlayModel() leaves alone.
        /// </summary>
        public string gameMode { get; set; }
        public int game_mode { get; set; }
        public string roundUserCode { get; set; }
        //比赛输家的代码
        public int gameOverUserCode { get; set; }
        //再来一局的标志位
        public int againGame { get; set; }
        //过去对战信息
        public bool historyInfoBool { get; set; }
        //今日对战信息
        public bool battleinfoBool { get; set; }
        //排行界面开启
        public bool rankBool { get; set; }
        //关注列表开启
        public bool followBool { get; set; }
        /// <summary>
        /// Records the page that opened the player info view; HomePageOnClick sets it to HomePage.
        /// </summary>
        public PageMode playerInfo_before { get; set; }
        //母球滚动判定
        public bool ballRollingBool { get; set; }
        //判断使用哪种游戏模式所需要的费用
        public GameNeedCoin gameNeedCoin { get; set; }
        //需要判断的消耗金额的按钮
        public UseCoinButton useCoinButton { get; set; }
        //标记是否进球
        public bool putBlackBall { get; set; }
        //白球发杆带出
        public bool cueBallExceed { get; set; }
        //加载资源
        public bool jiasaiBool { get; set; }
        //没有连线
        public bool lineFreeRuleBool { get; set; }
        //sf上的房间名字
        public string create_room_uname { get; set; }
        //上一盘打法
        public bool lastHistory { get; set; }
        public bool canShowlastHistory { get; set; }
        public string lastHistoryString { get; set; }
        public bool homePageRoomList { get; set; }
        public bool joinMemoryRoom { get; set; }
        //断网重新加载
        public bool reLoading { get; set; }

        /// <summary>
        /// Leaves every member at its default of false, 0 or null, except roundTime at 30.
        /// </summary>
        public GamePlayModel()
        {
            
        }

        /// <summary>
        /// Must run before edgeBallNum or potBall are used. Flags such as connectionNetWork,
        /// loginNetWork, callbackLoginBool, roundOverBool, gameOverBool, roomStatusBool and
        /// followSuccess are not reset here, and neither are addGold, subGold nor the coin-mode
        /// selections.
        /// </summary>
        public void gamePlayModel()
        {
            serveCueBall = false;
            edgeBallNum = new List<GameObject>();
            potBall = new List<GameObject>();
            loginOneMsg = false;
            loginMsg = false;
            strike = false;
            change = false;
            chooseColor = false;
            roundOver = false;
            gameover = false;
            sendChange = false;
            moveCueBall = false;
            reconnect = false;
            strike_player = false;
            winnerUsercode = string.Empty;
            mate_type = "1";
            watchBool = false;
            matchBool = false;
            matchOtherMessage = false;
            returnMode = false;
            createRoomBool = false;
            againResultBool = false;
            // The mode-closing countdown restarts at 5 on each reset.
            modeCountDown = 5;
            gameMode = "1";
            changeUserCode = string.Empty;
            joinReconnectRoomBool = false;
            // Win counters return to zero, so a call in the middle of a series clears the running
            // score.
            my_win = 0;
            other_win = 0;
            historyInfoBool = false;
            battleinfoBool = false;
            rankBool = false;
            ballRollingBool = false;
            putBlackBall = false;
            cueBallExceed = false;
            lineFreeRuleBool = false;
            lastHistory = false;
            canShowlastHistory = false;
            lastHistoryString = string.Empty;
            homePageRoomList = false;
            joinMemoryRoom = false;
            reLoading = false;
            create_room_uname = string.Empty;
        }
    }
