/*
 * Holds status flags for tips: the network starts as available, Bluetooth, login and game start as
 * false, and the tip type as Null.
 */
using UnityEngine;




    public class TipsModel
    {

        public TipsType tipsType { get; set; }
        //网络状态
        public bool netWork { get; set; }
        //蓝牙状态
        public bool blueLE { get; set; }
        //登陆状态
        public bool loginOne { get; set; }
        //游戏开始
        public bool gameStart { get; set; }

        public TipsModel()
        {
            netWork = true;
            blueLE = false;
            loginOne = false;
            gameStart = false;
            tipsType = TipsType.Null;
        }
    }
