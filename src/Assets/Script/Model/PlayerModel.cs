/*
 * Holds one player's profile, currency, rank statistics, per-match choices and online status. The
 * constructor runs init, which gives selected strings empty or default values and clears the ball
 * sort and pocket choice. Every other member keeps its type default, so strings such as token and
 * playerName stay null.
 */
using UnityEngine;




    public class PlayerModel
    {


        //是否下载过
        public bool download { get; set; }

        public string uid { get; set; }
     //游戏用户名
        public string gameUserName { get; set; }
     //用户代码
        public string userCode { get; set; }
     //玩家代码
        public int playerCode { get; set; }
     //玩家名字
        public string playerName { get; set; }
     // 玩家段位
        public string playerRank { get; set; }
     // 玩家头像
        public string playerPhoto { get; set; }
     // 玩家性别
        public int playerSex { get; set; }
        // 玩家金币
        public int gold { get; set; }
        // 玩家银币
        public int silver { get; set; }
        //玩家是否vip
        public string if_vip { get; set; }
        //玩家头像类型
        public int playerPhotoType { get; set; }
        //游戏胜利金币数
        public float gameWinCoin { get; set; }
        //游戏游戏失败金币数
        public float gameLoseCoin { get; set; }
        //游戏局时
        public int roundTime { get; set; }
        //玩家球类型
        public PoolEightBallSort sort { get; set; }
        //玩家袋口选择
        public TableHole tableHole { get; set; }
        //玩家上次袋口选择
        public TableHole tableHoleCache { get; set; }
        //游戏类型是否存在
        public string gameMode { get; set; }
        //房间名
        public string roomName { get; set; }
        public string circleName { get; set; }
        public int if_captain { get; set; }
        public double win_rate { get; set; }
        public double run_away_rate { get; set; }
        public int comprehensive { get; set; }
        public int total_number { get; set; }
        public string token { get; set; }
        public string zhaqing { get; set; }
        public string jieqing { get; set; }
        public string three_win_streak { get; set; }
        public string zhaqing_GameOver { get; set; }
        public string jieqing_GameOver { get; set; }
        public string three_win_streak_GameOver { get; set; }
        public string champion_user { get; set; }
        public string champion_jc_value { get; set; }
        public string otherUserCode { get; set; }
        public string team_code { get; set; }
        public string bleAddress { get; set; }
        public bool ownerBool { get; set; }
        public string onLine_status { get; set; }
        public string leizhu { get; set; }
        public string whether_online_status { get; set; }
        public PlayerModel()
        {
            init();
        }

        /// <summary>
        /// Calling init again resets the same subset only: userCode, uid, room and circle names,
        /// photo, bleAddress, zhaqing and jieqing become empty; roundTime becomes 30, gameMode "1"
        /// and if_vip "0"; sort and tableHole become Null; download and ownerBool become false.
        /// Gold, silver, tableHoleCache and the statistics are kept.
        /// </summary>
        public void init()
        {
            userCode = string.Empty;
            // Matches GamePlayModel's default roundTime of 30.
            roundTime = 30;
            sort = PoolEightBallSort.Null;
            tableHole = TableHole.Null;
            download = false;
            gameMode = "1";
            circleName = string.Empty;
            zhaqing = string.Empty;
            jieqing = string.Empty;
            uid = string.Empty;
            // VIP status is a string flag, reset to "0".
            if_vip = "0";
            playerPhoto = string.Empty;
            roomName = string.Empty;
            bleAddress = string.Empty;
            ownerBool = false;
        }
    }
