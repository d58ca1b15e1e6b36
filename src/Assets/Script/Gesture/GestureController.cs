/*
 * Shows a hand hint near the cue ball, chosen by what lies along the aim line. ChooseGesture casts
 * a ray from the cue ball opposite its Line direction and picks one of four child hand objects by
 * what is hit and how far away it is. It drops the hint when another ball sits in the triangle
 * beside the Cue, or when the detection point falls inside a table-edge rectangle; otherwise it
 * starts showHand to glide the hand in. closeHand resets the position and hides every child, and
 * Update calls it each frame while GameFactory's isReadHit is false. stateGesture becomes Underway
 * when ChooseGesture starts and End when showHand finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


    /// <summary>
    /// 白球方向控制器
    /// </summary>
    public class GestureController : MonoBehaviour
    {
        //白球方向
        public static GestureController instance;

        //collider，判断白球碰撞类型（进袋，碰球，碰出球桌）
        RaycastHit hit;//声明一个射线碰撞器  
        /// <summary>
        /// Every Ball-layer hit along the aim ray, gathered so that a ball at middle distance can
        /// cancel the Gesture_1 hint even when the nearest hit lies outside that band.
        /// </summary>
        RaycastHit[] hitballList;
        //白球
        GameObject cueBall;
        //手势种类
        Gesture gestureType;
        //该手势子对象集
        List<GameObject> gestureList = new List<GameObject>();
        /// <summary>
        /// Distance from the cue ball to the nearest hit point; only the ball branch of
        /// ChooseGesture sets it.
        /// </summary>
        float ballDistance;
        public enum StateGesture { Underway, End, Javelin }//手势状态
        public StateGesture stateGesture;

        GameObject billiardTable;
        Transform detectionPoint;
        /// <summary>
        /// Filled from the children of SceneModel/BilliardEdge in hierarchy order; IsTriggerTable
        /// reads indices 0 to 3, so at least four edges must exist.
        /// </summary>
        List<Transform> billiardEdgeList = new List<Transform>();

        void Awake()
        {
            // The last GestureController to wake becomes the static instance that other code
            // reaches.
            instance = this;
        }

        void Start()
        {
            // Parks the hand at the same offset that closeHand restores, though here in world
            // space, whereas closeHand sets localPosition.
            transform.position = new Vector3(-0.7f, 0.0f, 0.0f);
            // Ball key 0 is the cue ball throughout this class.
            cueBall = GameFactory.GetInstance().ballDic[0];
            stateGesture = StateGesture.End;
            // Child order fixes the gestureList indices, which must line up with Gesture_0 to
            // Gesture_3, so at least four children are needed; all of them start hidden.
            foreach (Transform child in this.transform)
            {
                child.gameObject.AddComponent<GestureTrigger>();
                gestureList.Add(child.gameObject);
                child.gameObject.SetActive(false);
            }
            // DetectionPoint is a sibling under the same parent and is the point tested against
            // the table-edge rectangles.
            detectionPoint = transform.parent.FindChild("DetectionPoint");
            billiardTable = GameObject.Find("SceneModel");
            foreach (Transform child in billiardTable.transform.FindChild("BilliardEdge"))
            {
                billiardEdgeList.Add(child);
            }
        }


        void Update()
        {
            SectorDetector.GetInstance().IsMeetBallRectangle(detectionPoint, billiardEdgeList[0], 0.8f, 0.15f);
            // Hides the hand on every frame in which the game is not ready for a shot.
            if (!GameFactory.GetInstance().isReadHit)
            {
                closeHand();
            }
        }

        //手势判断
        public void ChooseGesture()
        {
            stateGesture = StateGesture.Underway;//手势状态
            // The aim ray runs opposite the cue ball's Line direction for up to 1000 units, and
            // this pass sees only the Ball layer.
            hitballList = Physics.RaycastAll(cueBall.transform.position, -GameFactory.GetInstance().ballDic[0].GetComponent<Line>().direction, 1000, 1 << (LayerMask.NameToLayer("Ball")));
            // The single nearest hit also covers the BallTrigger and PocketTrigger layers, so
            // cushions and pockets can be found before balls.
            if (Physics.Raycast(cueBall.transform.position, -GameFactory.GetInstance().ballDic[0].GetComponent<Line>().direction, out hit, 1000, 1 << (LayerMask.NameToLayer("Ball")) | (1 << LayerMask.NameToLayer("BallTrigger")) | (1 << LayerMask.NameToLayer("PocketTrigger"))))
            {
                //如果碰到的球
                if (hit.transform.parent != null)
                {
                    // Edges, pockets and EightTable parts: a hit closer than 0.15 gives Gesture_3,
                    // 0.15 to 0.55 gives Gesture_2, and anything farther gives Gesture_0; for
                    // example, a cushion hit 0.3 away activates gestureList[2].
                    if (hit.transform.parent.name == "EdgeTrigger" || hit.transform.name == "Pocket" || hit.transform.parent.name == "EightTable") //碰到台边
                    {
                        if (Vector3.Distance(hit.point, cueBall.transform.position) < 0.55)
                        {
                            if (Vector3.Distance(hit.point, cueBall.transform.position) > 0.15)
                            {
                                gestureList[2].SetActive(true);
                                gestureType = Gesture.Gesture_2;
                            }
                            else
                            {
                                gestureList[3].SetActive(true);
                                gestureType = Gesture.Gesture_3;
                            }
                        }
                        else
                        {
                            gestureList[0].SetActive(true);
                            gestureType = Gesture.Gesture_0;
                        }
                    }
                }
                else
                {
                    // Ball hit: within 0.45 the hand shows as Gesture_1 only if the hit is below
                    // 0.2 or above 0.4 and no ball lies strictly between 0.2 and 0.4; a nearest
                    // ball at 0.3 activates nothing.
                    if (Vector3.Distance(hit.point, cueBall.transform.position) < 0.45)//打中球
                    {
                        ballDistance = Vector3.Distance(hit.point, cueBall.transform.position);
                        if (ballDistance < 0.2f || ballDistance > 0.4f)
                        {
                            foreach (RaycastHit item in hitballList)
                            {
                                if (Vector3.Distance(item.point, cueBall.transform.position) > 0.2f && Vector3.Distance(item.point, cueBall.transform.position) < 0.4f)
                                {
                                    // Leaves without showing or closing the hand, so stateGesture
                                    // stays Underway.
                                    return;
                                }
                            }
                            gestureList[1].SetActive(true);
                            gestureType = Gesture.Gesture_1;
                        }
                    }
                    else
                    {
                        // Nothing within 0.45 ahead, so the open-table Gesture_0 hint is shown.
                        gestureList[0].SetActive(true);
                        gestureType = Gesture.Gesture_0;
                    }
                }

              
                // Any object ball inside the triangle beside the Cue (0.5 units along its negative
                // local x, spread 20 degrees) that is more than 0.22 from the cue ball cancels the
                // hint.
                foreach (var item in GameFactory.GetInstance().ballDic)
                {
                    if (item.Key != 0)
                    {
                        if (SectorDetector.GetInstance().isMeetBallTriangle(item.Value.transform, transform.parent.FindChild("Cue"), -0.5f, -20))
                        {
                            if (Vector3.Distance(item.Value.transform.position, cueBall.transform.position) > 0.22f)
                            {
                                closeHand();
                                return;
                            }
                        }
                    }
                }

                // Gestures 2 and 3 always pass this check; the others are hidden when the
                // detection point is inside any table-edge rectangle.
                if (!IsTriggerTable())
                {
                    StartCoroutine(showHand(hit));
                }
                else
                {
                    closeHand();
                }
                
            }
        }

        //出现手
        IEnumerator showHand(RaycastHit _hit)
        {
            Transform cuePos = transform.parent.FindChild("Cue");
            float temp = 0;
            // A Pocket hit lets the hand reach the exact point (tolerance 0), while any other hit
            // stops it 0.1 short.
            if (_hit.transform.name != "Pocket")
            {
                temp = 0.1f;
            }
            switch (gestureType)
            {
                case Gesture.Gesture_0:
                    // Gestures 0 and 1 slide toward the cue ball at 1 unit per second, one step
                    // per frame, until they are within 0.3.
                    while (Vector3.Distance(transform.position, cueBall.transform.position) > 0.3f)
                    {
                        transform.position = Vector3.MoveTowards(transform.position, cueBall.transform.position, 1 * Time.deltaTime);
                        yield return 0;
                    }
                    break;
                case Gesture.Gesture_1:
                    while (Vector3.Distance(transform.position, cueBall.transform.position) > 0.3f)
                    {
                        transform.position = Vector3.MoveTowards(transform.position, cueBall.transform.position, 1 * Time.deltaTime);
                        yield return 0;
                    }
                    break;
                case Gesture.Gesture_2:
                    // Gestures 2 and 3 slide toward the point stored in the hit field at the same
                    // speed and stop within temp of it.
                    while (Vector3.Distance(transform.position, hit.point) > temp)
                    {
                        transform.position = Vector3.MoveTowards(transform.position, hit.point, 1 * Time.deltaTime);
                        yield return 0;
                    }
                    break;
                case Gesture.Gesture_3:
                    while (Vector3.Distance(transform.position, hit.point) > temp)
                    {
                        transform.position = Vector3.MoveTowards(transform.position, hit.point, 1 * Time.deltaTime);
                        yield return 0;
                    }
                    break;
                default:
                    break;
            }
            // Reached only after the movement loop ends; closeHand does not stop this coroutine,
            // it only resets the position and hides the children.
            stateGesture = StateGesture.End;
            yield break;
        }


        /// <summary>
        /// Returns the hand to its parked local offset and hides every gesture child; it does not
        /// touch stateGesture.
        /// </summary>
        public void closeHand()
        {
            gameObject.transform.localPosition = new Vector3(-0.7f, 0.0f, 0.0f);

            foreach (var item in gestureList)
            {
                item.SetActive(false);
            }
        }

        /// <summary>
        /// True when the detection point lies in any of four edge rectangles: edges 0 and 1 use
        /// half-width 0.8 with depth 0.15 forward or backward, and edges 2 and 3 use half-width
        /// 0.06 with the sides swapped and depth 2.8.
        /// </summary>
        private bool IsTriggerTable()
        {
            if (gestureType == Gesture.Gesture_2||gestureType==Gesture.Gesture_3)
            {
                return false;
            }
            if (SectorDetector.GetInstance().IsMeetBallRectangle(detectionPoint, billiardEdgeList[0], 0.8f, 0.15f) ||
                SectorDetector.GetInstance().IsMeetBallRectangle(detectionPoint, billiardEdgeList[1], 0.8f, -0.15f) ||
                SectorDetector.GetInstance().IsMeetBallRectangle(detectionPoint, billiardEdgeList[2], -0.06f, 2.8f) ||
                SectorDetector.GetInstance().IsMeetBallRectangle(detectionPoint, billiardEdgeList[3], -0.06f, 2.8f))
            {
                return true;
            }
            return false;
        }
    }
