/*
 * Holds one leaderboard row; every value except the integer rank is a string, including sex and
 * iconType, and the empty constructor leaves them all null.
 */
using UnityEngine;



    public class RankModel
    {
        public RankModel()
        {
        }

        public string uname { get; set; }//用户名
        public string successPercent { get; set; }//成功率
        public string sex { get; set; }
        public string icon { get; set; }//图片
        public string userCode { get; set; }//玩家代码
        public string user_fighting_capacity { get; set; }//玩家战斗力
        public string iconType { get; set; }
        //排名
        public int rank { get; set; }
        public string isCaptain { get; set; }
        public string circleName { get; set; }
    
    }
