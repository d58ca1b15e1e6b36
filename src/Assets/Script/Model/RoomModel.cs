/*
 * Describes a room: its number, name, type, player counts and creator.
 */
using UnityEngine;




    public class RoomModel
    {
        public RoomModel()
        {
            roomType = MatchType.Mathing;
            roomNumber = string.Empty;
            roomName = string.Empty;
            roomPlayerTotalScene = 0;
            // Each room gets its own PlayerModel, already passed through init, so createPlayer is
            // non-null right after construction, while JoinOnePlayer starts at 0.
            createPlayer = new PlayerModel();
        }

        //房间代码
        public string roomNumber { get; set; }
        //房间名字
        public string roomName { get; set; }
        //房间类型
        public MatchType roomType { get; set; }
        //房间场景总人数
        public int roomPlayerTotalScene { get; set; }
        //进入房间的人数
        public int JoinOnePlayer { get; set; }
        //创建房间人的信息
        public PlayerModel createPlayer { get; set; }
    }
