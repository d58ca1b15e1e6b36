/*
 * Holds one ball's identity together with its spin and direction values. initData, which the
 * constructor also runs, zeroes only the direction and angular fields, so ballType, ballNum,
 * waitLineTime, angularVerticalType and the initX, initY and initZ values survive a reset.
 */
using UnityEngine;


    public class BallModel
    {
        public BallModel()
        {
            initData();
        }

        //类型
        public PoolEightBallSort ballType { get; set; }
        //编号
        public int ballNum { get; set; }
        //线方向
        public Vector3 lineDirection { get; set; }
        //总的角速度
        public float angularVerticalTotal { get; set; }
        //内角line方向
        public Vector3 insideLineDirection { get; set; }
        //角速度
        public float angularSpeed { get; set; }
        //垂直方向角速度
        public float angularVertical { get; set; }
        //垂直方向初始角速度
        public float angularVerticalInitial { get; set; }
        //水平方向角速度
        public float angularHorizontal { get; set; }
        //角方向
        public Vector3 angularRotate { get; set; }
        public Vector3 angularVerticalVect3 { get; set; }
        //线渲染开启等待时间
        public float waitLineTime { get; set; }
        //角方向类型
        public bool angularVerticalType { get; set; }

       
        /// <summary>
        /// initData does not set these, so they stay 0 until assigned.
        /// </summary>
        public float initX { get; set; }
        public float initY { get; set; }
        public float initZ { get; set; }

        /// <summary>
        /// Clears motion state, angularVerticalVect3 included, while keeping identity and the
        /// stored starting coordinates.
        /// </summary>
        public void initData()
        {
            lineDirection = Vector3.zero;
            angularVerticalTotal = 0;
            angularSpeed = 0;
            insideLineDirection = Vector3.zero;
            angularVerticalVect3 = Vector3.zero;
            angularVertical = 0;
            angularVerticalInitial = 0;
            angularHorizontal = 0;
            angularRotate = Vector3.zero;
        }

    }
