/*
 * Holds the reward and cost settings of each game type as strings, along with the room titles.
 */
using UnityEngine;


   

    public class GameTypeModel 
    {
        /// <summary>
        /// Sets eight of the fifteen properties to empty strings; gameMode and the six from
        /// expend_silver_pk to emo_limit_time stay null until assigned.
        /// </summary>
        public GameTypeModel()
        {
            awardGold = string.Empty;
            expendGold = string.Empty;
            awardSilver = string.Empty;
            expendSilver = string.Empty;
            yb_title = string.Empty;
            gold_title = string.Empty;
            award_RMB_hb = string.Empty;
            expend_gold_hb = string.Empty;
        }
        //游戏类型
        public string gameMode { get; set; }
        //获胜金币数量
        public string awardGold { get; set; }
        //消耗金币数量
        public string expendGold { get; set; }
        //获胜银币数量
        public string awardSilver { get; set; }
        //消耗银币数量
        public string expendSilver { get; set; }
        //银币场地图名字
        public string yb_title { get; set; }
        //金币场地图名字
        public string gold_title { get; set; }
        public string award_RMB_hb { get; set; }
        public string expend_gold_hb { get; set; }
        public string expend_silver_pk { get; set; }
        public string pk_title { get; set; }
        public string timing_vip { get; set; }
        public string share_award_yb { get; set; }
        public string emo_buy_value { get; set; }
        public string emo_limit_time { get; set; }

    }
