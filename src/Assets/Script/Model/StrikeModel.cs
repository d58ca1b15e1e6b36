/*
 * Snapshot of one shot: cue position, strike position and rotation, force, and per-ball positions
 * and rotations keyed by ball number.
 */
using UnityEngine;
using System.Collections.Generic;




    public class StrikeModel
    {
        //杆的位置
        public Vector3 cuePos;
        public Vector3 cueStrikePos;
        //杆的角度
        public Vector3 cueRotate;
        //发杆时，球保存的坐标，每次击打球时刷新每次发杆信息
        //key 球的编号，球的位置
        public Dictionary<int, Vector3> ballPos;
        //key 球的编号，球的角度
        public Dictionary<int, Vector3> ballRotate;
        //当前杆的力度
        public float cueForce;

        /// <summary>
        /// Starts with empty dictionaries; cueStrikePos is not assigned, but as a Vector3 it is
        /// already zero.
        /// </summary>
        public StrikeModel()
        {
            cuePos = Vector3.zero;
            cueRotate = Vector3.zero;
            ballPos = new Dictionary<int, Vector3>();
            ballRotate = new Dictionary<int, Vector3>();
            cueForce = 0;
        }
    }
