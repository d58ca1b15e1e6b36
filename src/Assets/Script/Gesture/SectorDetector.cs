/*
 * Provides XZ-plane containment tests for the gesture logic through a lazily created shared
 * instance. isMeetBallTriangle builds a triangle from a transform's position and two points to its
 * side. IsMeetBallRectangle builds a rectangle from a transform's right and forward axes. Both
 * ignore height and hand the work to area or cross-product point tests.
 */
using UnityEngine;

    //碰撞器选择类
    public class SectorDetector
    {
        private static SectorDetector instance;
        public SectorDetector() { }
        /// <summary>
        /// Creates the shared instance on the first call; later calls return the same object.
        /// </summary>
        public static SectorDetector GetInstance()
        {
            if (instance == null)
            {
                instance = new SectorDetector();
            }
            return instance;
        }

        /// <summary>
        /// 有向三角形检测
        /// </summary>
        /// <param name="_target">检测目标</param>
        /// <param name="_own">检测者</param>
        /// <param name="_distance">距离</param>
        /// <param name="_angle">角度</param>
        public bool isMeetBallTriangle(Transform _target, Transform _own, float _distance, float _angle)
        {
            Vector3 xAxis = new Vector3(1, 0, 0);
            Quaternion myRotation = _own.rotation;
            // Point placed _distance along the owner's local x axis; a negative distance, as
            // GestureController passes, puts it on the left.
            Vector3 myRight = _own.position + myRotation * xAxis * _distance;//自己正右方的向量坐标

            // Second point at the same distance after turning the yaw by -_angle degrees, so an
            // _angle of -20 turns it 20 degrees the other way.
            Quaternion newRotation = Quaternion.Euler(_own.rotation.eulerAngles.x, _own.rotation.eulerAngles.y - _angle, _own.rotation.eulerAngles.z);
            Vector3 myAngleRight = _own.position + newRotation * xAxis * _distance;
            if (IsINTriangle(_target.position, _own.position, myAngleRight, myRight))
            {
                return true;
            }
            return false;
        }
        //向量三角形区域
        private float TriangleArea(float v0x, float v0y, float v1x, float v1y, float v2x, float v2y)
        {
            // Shoelace formula, halved and made positive so vertex order does not matter;
            // (0,0),(1,0),(0,1) gives 0.5.
            return Mathf.Abs((v0x * v1y + v1x * v2y + v2x * v0y - v1x * v0y - v2x * v1y - v0x * v2y) / 2.0f);
        }
        //判断点point是否在以v0 v1 v2三角形中
        private bool IsINTriangle(Vector3 point, Vector3 v0, Vector3 v1, Vector3 v2)
        {
            float x0 = point.x;
            float y0 = point.z;
            float x1 = v0.x;
            float y1 = v0.z;
            float x2 = v1.x;
            float y2 = v1.z;
            float x3 = v2.x;
            float y3 = v2.z;
            float areaTotal = TriangleArea(x1, y1, x2, y2, x3, y3);
            float area = TriangleArea(x1, y1, x2, y2, x0, y0) + TriangleArea(x1, y1, x0, y0, x3, y3) + TriangleArea(x0, y0, x2, y2, x3, y3);
            // Inside when the three sub-triangles add up to the whole: for that triangle, point
            // (0.25,0.25) gives 0.125+0.125+0.25 = 0.5, while (1,1) gives 1.5; the 0.01 tolerance
            // is absolute, so it does not scale with triangle size.
            if (Mathf.Abs(areaTotal - area) <= 0.01f)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 范围矩形检测
        /// </summary>
        public bool IsMeetBallRectangle(Transform _target, Transform _own, float _aboutDis, float _endDis)
        {

            Quaternion myRotation = _own.rotation;
            // Side ends sit _aboutDis along the owner's left and right, giving a width of
            // 2*_aboutDis; a negative value swaps them.
            Vector3 myLeft = _own.position + myRotation * Vector3.left * _aboutDis;
            Vector3 myRight = _own.position + myRotation * Vector3.right * _aboutDis;
            // Far corners are shifted _endDis along the owner's forward axis; a negative value
            // extends the rectangle backward.
            Vector3 myLeftBottom = myLeft + myRotation * Vector3.forward * _endDis;
            Vector3 myRightBottom = myRight + myRotation * Vector3.forward * _endDis;
            if (IsINRect(_target.position, myLeftBottom, myRightBottom, myRight, myLeft))
            {
                return true;
            }
            return false;
        }

        private float Multiply(float p1x, float p1y, float p2x, float p2y, float p0x, float p0y)
        {
            // 2D cross product of p1-p0 and p2-p0; its sign tells which side of the line through
            // p0 and p2 the point p1 lies on.
            return ((p1x - p0x) * (p2y - p0y) - (p2x - p0x) * (p1y - p0y));
        }

        private bool IsINRect(Vector3 point, Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3)
        {
            float x0 = point.x;
            float y0 = point.z;
            float x1 = v0.x;
            float y1 = v0.z;
            float x2 = v1.x;
            float y2 = v1.z;
            float x3 = v2.x;
            float y3 = v2.z;
            float x4 = v3.x;
            float y4 = v3.z;
            // The point is inside when it lies between edges v1-v0 and v2-v3 and also between
            // edges v0-v3 and v1-v2, each shown by opposite or zero cross signs; points on an edge
            // count as inside.
            if (Multiply(x0, y0, x1, y1, x2, y2) * Multiply(x0, y0, x4, y4, x3, y3) <= 0 && Multiply(x0, y0, x4, y4, x1, y1) * Multiply(x0, y0, x3, y3, x2, y2) <= 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
