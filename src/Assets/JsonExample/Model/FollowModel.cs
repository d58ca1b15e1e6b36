/*
 * Plain data holder for one followed user's profile; its constructor makes user_name, icon and
 * circleName empty strings rather than null, while phone stays null.
 */
using UnityEngine;



    public class FollowModel
    {

        public string user_name { get; set; }
        public string icon { get; set; }
        public int iconType { get; set; }
        //1代表男 0代表女
        public int sex { get; set; }
        public string circleName { get; set; }
        //是否战队队长 1代表是 0代表不是
        public int if_captain { get; set; }
        public string phone { get; set; }

        public FollowModel()
        {
            user_name = string.Empty;
            icon = string.Empty;
            circleName = string.Empty;
        }

    }
