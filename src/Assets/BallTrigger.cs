/*
 * Resolves billiard-ball contacts with custom kinematics instead of Unity's rigidbody response:
 * each ball's trigger callbacks record ball, cushion, table-top and pocket contacts, and the
 * methods rewrite BallModel.lineDirection and spin directly. Ball-ball contacts go from
 * OnTriggerEnter, where addBallTrigger fills enterTrigger and the ballTigger lists of both balls,
 * to the cue ball's OnTriggerStay, which resolves them in ascending ball-number order through
 * ballTrigger and ballCollision. The cue ball's FixedUpdate also predicts in-step contacts with a
 * quadratic and moves balls to the contact point. Cushion hits go through ballRebound, limited per
 * physics step by ballReboundTime and per edge by boundTriggerObj. Leaving every table-top piece
 * (middle reaching zero) hands the ball to the physics engine, steers it toward the pocket and
 * updates GameFactory's ball collections and gamePlayModel rule data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
/// <summary>
/// 检测碰撞
/// edge为碰撞球桌的边可以设置为trigger,所以使用isTrigger
/// </summary>
public class BallTrigger : MonoBehaviour
{
    private float triggerTime = 0.05f;//球和球桌的检测时间（减0.05返回类型）

    /// <summary>
    /// Cleared to 0 at the start of each FixedUpdate and set to Config.fixTime at the end of a
    /// cushion rebound; ballRebound returns early while it equals Config.fixTime, so a ball
    /// rebounds at most once between two FixedUpdate calls. Because it starts at Config.fixTime, no
    /// rebound is applied before the first FixedUpdate.
    /// </summary>
    private float ballReboundTime = Config.fixTime;//计时器 球桌碰到球桌边，球不能多次执行碰撞

    /// <summary>
    /// Model of the ball this component sits on, cached in Start; FixedUpdate and ballCollision
    /// declare locals with the same name that refer to other balls.
    /// </summary>
    private BallModel thisBallModel;

    /// <summary>
    /// Balls currently in contact with this one. addBallTrigger adds each pair to both balls'
    /// lists, while OnTriggerExit removes only from the exiting ball's own list, so each side drops
    /// its entry in its own callback.
    /// </summary>
    public List<GameObject> ballTigger;

    private Dictionary<GameObject, float> stayTime = new Dictionary<GameObject, float>();

    private Ray ray;

    private RaycastHit hit;

    /// <summary>
    /// Numbers of the balls whose contact this ball registered in OnTriggerEnter; the cue ball's
    /// OnTriggerStay sorts the list, resolves each entry and clears it.
    /// </summary>
    public List<int> enterTrigger = new List<int>();

    /// <summary>
    /// Count of TableTop colliders this ball currently overlaps; when OnTriggerExit brings it back
    /// to 0 the ball has left the playing surface and pocket handling runs.
    /// </summary>
    private int middle;

    /// <summary>
    /// Counter for stayBallTrigger on this component; it grows with every call and is reset only
    /// when ballTrigger resolves a collision, and once it is above 3 the chain of re-checks stops
    /// spreading.
    /// </summary>
    int loop;

    /// <summary>
    /// Cushion piece this ball is touching, or null. Only the first edge entered is stored and
    /// rebounded from, any TableEdge exit clears it, and ballCollision reads it to turn a ball-ball
    /// hit into a cushion rebound of the other ball.
    /// </summary>
    public GameObject boundTriggerObj;

    void Start()
    {
        // Requires a Ball component on the same GameObject; every later method relies on this
        // cached model.
        thisBallModel = transform.GetComponent<Ball>().ballModel;
    }

    void FixedUpdate()
    {
        // Releases the once-per-step rebound guard set by ballRebound; FixedUpdate runs before the
        // physics step's trigger callbacks, so the guard covers one round of callbacks.
        if (ballReboundTime > 0)
        {
            ballReboundTime = 0;
        }
        #region 拿起球桌
        // While the cue ball is picked up for placement, no contact prediction runs.
        if (GameFactory.GetInstance().pickUp)
        {
            return;
        }
        #endregion
       
        // Only the cue ball's component runs the prediction, so it happens once per physics step
        // for the whole table instead of once per ball.
        if (thisBallModel.ballType == PoolEightBallSort.CueBall)
        {
            foreach (GameObject item in GameFactory.GetInstance().ballDic.Values)
            {
                // This local hides the field and refers to item's model; the rest of this loop
                // uses it.
                BallModel thisBallModel = item.transform.GetComponent<Ball>().ballModel;
                float thisSpeed = Formula.lineSpeed(thisBallModel.lineDirection);
                // A ball at rest is never the moving side of a predicted contact.
                if (thisSpeed > 0)
                {
                    
                    #region 按球号从小到大的顺序排序
                    // minTime starts at 2, above any time that is accepted, so the first valid
                    // contact always replaces it; minBall stays null when none is found.
                    double minTime = 2;
                    GameObject minBall = null;
                    Vector3 lineMin = Vector3.zero;
                    // The shared dictionary is replaced by a copy ordered by ball number so the
                    // inner loop visits balls in a fixed order; the outer foreach keeps
                    // enumerating the dictionary it started with.
                    GameFactory.GetInstance().ballDic
                        = (from o in GameFactory.GetInstance().ballDic orderby o.Key select o).ToDictionary(p => p.Key, o => o.Value);
                     
                    #endregion
                    foreach (GameObject otherGameobj in GameFactory.GetInstance().ballDic.Values)
                    {
                        float otherSpeed = Formula.lineSpeed(otherGameobj.transform.GetComponent<Ball>().ballModel.lineDirection);
                        // Pairs already in contact are not predicted but passed to stayBallTrigger
                        // with method "e". This test comes before the self and speed filters, so
                        // it runs for both orders of the pair, and stayBallTrigger's own speed
                        // test keeps only the faster side.
                        if (item.GetComponent<BallTrigger>().ballTigger.Contains(otherGameobj))
                        {
                            stayBallTrigger(item, otherGameobj, "e");
                            continue;
                        }
                        BallModel otherBallModel = otherGameobj.transform.GetComponent<Ball>().ballModel;
                        // Each pair is predicted from the faster ball only; on equal speeds the
                        // lower ball number does it, so this loop does not handle a pair twice.
                        if (otherGameobj == item || !otherGameobj.activeSelf || thisSpeed < otherSpeed)
                        {
                            continue;
                        }
                        else if (thisSpeed == otherSpeed)
                        {
                            if (thisBallModel.ballNum > otherBallModel.ballNum)
                                continue;
                        }
                        // Relative displacement of item against the other ball over one fixed
                        // step, (v_item - v_other) * Config.fixTime in x and z; the y field
                        // carries item's own lineDirection.y and the quadratic below ignores it.
                        Vector3 LineSpacing = new Vector3(
                           Formula.doubleSub(thisBallModel.lineDirection.x * Config.fixTime, otherBallModel.lineDirection.x * Config.fixTime),
                           thisBallModel.lineDirection.y,
                           Formula.doubleSub(thisBallModel.lineDirection.z * Config.fixTime, otherBallModel.lineDirection.z * Config.fixTime));

                        //一元二次方程求实时间：
                        float x0 = item.transform.position.x;
                        float z0 = item.transform.position.z;
                        float x1 = otherGameobj.transform.position.x;
                        float z1 = otherGameobj.transform.position.z;
                        // Solving |(x0-x1, z0-z1) + t * LineSpacing|^2 = ballDiameter^2 for t
                        // gives a t^2 + b t + c = 0 with these three terms; t is counted in fixed
                        // steps, so t = 1 is one step ahead.
                        double squareTerm = LineSpacing.x * LineSpacing.x + LineSpacing.z * LineSpacing.z;
                        double linearTerm = 2f * Formula.doubleAdd(Formula.doubleSub(x0, x1) * LineSpacing.x, Formula.doubleSub(z0, z1) * LineSpacing.z);
                        double constantTerm = Formula.doubleSub(
                            Formula.doubleAdd(Formula.doubleSub(x0, x1) * Formula.doubleSub(x0, x1), Formula.doubleSub(z0, z1) * Formula.doubleSub(z0, z1)),
                            Config.ballDiameter * Config.ballDiameter);
                        double time = 0;

                        // a > 0 means the balls move relative to each other, c >= 0 means they do
                        // not overlap yet, and b < 0 means they are closing in. When the paths
                        // pass without touching, the discriminant is negative, Math.Sqrt returns
                        // NaN and every comparison below fails, so no contact is recorded.
                        if (squareTerm > 0 && constantTerm >= 0 && linearTerm < 0)
                        {
                            // The smaller root is the first moment of touching. Example with
                            // ballDiameter 0.05: centres 0.07 apart on x and relative step
                            // displacement (0.03, 0) give a = 0.0009, b = -0.0042, c = 0.0024 and
                            // t = (0.0042 - 0.003) / 0.0018 = 0.667, the 0.02 gap closed at 0.03
                            // per step.
                            time = (-linearTerm - System.Math.Sqrt(linearTerm * linearTerm - 4 * squareTerm * constantTerm)) / (2 * squareTerm);

                            // A contact inside the current step becomes the earliest one so far,
                            // and move is set to false on both balls.
                            if (time > 0 && time < 1 && time < minTime)
                            {

                                minBall = otherGameobj;
                                minTime = time;
                                lineMin = LineSpacing;
                                item.GetComponent<Ball>().move = false;
                                minBall.GetComponent<Ball>().move = false;
                            } else if (time >= 1)
                            {
                                // A contact between one and two steps ahead is shifted back by one
                                // step and kept if it then lies in (0, 1); this branch leaves the
                                // move flags unchanged.
                                time -=   1;
                                if (time > 0 && time < 1 && time < minTime)
                                {
                                    minBall = otherGameobj;
                                    minTime = time;
                                    lineMin = LineSpacing;
                                    
                                }                            
                            }
                            // Truncates toward zero at four decimals, e.g. 0.66667 becomes 0.6666;
                            // when nothing has been recorded minTime stays 2.
                            minTime = (int)(minTime * 10000) / 10000f;
                        }
                    }
                    // Moves item to the earliest predicted contact point using the relative
                    // displacement lineMin times minTime, plus an extra 0.001 along lineMin
                    // divided by its lineSpeed.
                    if (minBall != null)
                    {
                        float overseX = 0;
                        float overseZ = 0;
                        float min_v = Formula.lineSpeed(lineMin);
                        // When lineMin's lineSpeed is zero the extra term would divide by zero, so
                        // only the scaled displacement is added.
                        if (min_v == 0)
                        {
                            overseX = Formula.decimalAdd(Formula.decimalAdd(item.transform.position.x, lineMin.x * (float)minTime), 0f);
                             
                            overseZ = Formula.decimalAdd(Formula.decimalAdd(item.transform.position.z, lineMin.z * (float)minTime), 0f);

                        } else
                        {
                            overseX = Formula.decimalAdd(Formula.decimalAdd(item.transform.position.x, lineMin.x * (float)minTime), Formula.decimalDivide(lineMin.x, min_v) * 0.001f);
                            overseZ = Formula.decimalAdd(Formula.decimalAdd(item.transform.position.z, lineMin.z * (float)minTime), Formula.decimalDivide(lineMin.z, min_v) * 0.001f);

                        }
                       
                        // Appends a diagnostic line to GameBug.txt under
                        // Application.persistentDataPath; most methods in this class write to the
                        // same file.
                        InitGame.instance.SaveFileTongBu(Application.persistentDataPath, "GameBug.txt", "name=" + item.name + "x=" + item.transform.position.x + "z="
                          + item.transform.position.z + "xa-" + overseX + "za-" + overseZ +
                          "relativePosMin x=" + lineMin.x + "z=" + lineMin.z + "timeMin=" + minTime);
                       
                        // y is set to Config.ballHigh, so the ball stays at table height whatever
                        // lineMin.y holds.
                        item.GetComponent<Transform>().position = new Vector3(overseX, Config.ballHigh, overseZ);

                        // noFriction is cleared on both balls of the predicted contact.
                        item.GetComponent<Ball>().noFriction = false;
                        minBall.GetComponent<Ball>().noFriction = false;
                    }
                }
            }
        }
    }

    #region 碰撞回调函数

    /// <summary>
    /// The tag branches below are checked independently, so a collider goes through every branch
    /// its tag matches.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag.Equals("Ball"))
        {
            // During cue-ball placement a ball overlap only marks the cue ball as not placeable;
            // OnTriggerExit sets ballPlace back to true.
            if (GameFactory.GetInstance().pickUp)
            {
                GameFactory.GetInstance().ballDic[0].transform.GetComponent<Ball>().ballPlace = false;
                return;
            }
            // A pair already registered from the other ball's callback is skipped, so sounds and
            // addBallTrigger run once per contact.
            if (!ballTigger.Contains(collider.gameObject))
            {
                this.gameObject.transform.FindChild("Sound").GetComponent<GameSound>().StartBgm(SoundType.Trigger_Ball);
                collider.gameObject.transform.FindChild("Sound").GetComponent<GameSound>().StartBgm(SoundType.Trigger_Ball);
                // enter flags this component for the cue ball's OnTriggerStay pass, even when
                // addBallTrigger then records nothing.
                enter = true;
                addBallTrigger(this.gameObject, collider.gameObject);
                // Records the first ball the moving cue ball touches in Batter mode. Once
                // collisionBall is set, later contacts cannot overwrite it, and ballRebound starts
                // calling edgeBall.
                if ((thisBallModel.ballType == PoolEightBallSort.CueBall) && (GameFactory.GetInstance().gamePlayModel.collisionBall == null) && GameFactory.GetInstance().playerType == PlayerType.Batter)
                {
                    if (!(thisBallModel.lineDirection.x == 0 && thisBallModel.lineDirection.z == 0))
                    {
                        if (GameFactory.GetInstance().change == Change.LineFreeBall)
                        {
                            // In LineFreeBall mode the first contact also sets lineFreeRuleBool to
                            // the opposite of cueBallExceed.
                            if (GameFactory.GetInstance().gamePlayModel.cueBallExceed)
                            {
                                GameFactory.GetInstance().gamePlayModel.lineFreeRuleBool = false;
                            }
                            else
                            {
                                GameFactory.GetInstance().gamePlayModel.lineFreeRuleBool = true;
                            }
                            GameFactory.GetInstance().gamePlayModel.collisionBall = collider.gameObject;
                        }
                        else
                        {
                            GameFactory.GetInstance().gamePlayModel.collisionBall = collider.gameObject;
                        }
                    }
                }
            }
        }

        if (collider.tag.Equals("TableTop"))
        {
            // Counts overlapping table-top pieces; OnTriggerExit decrements it.
            middle++;
        }

        if (collider.gameObject.tag.Equals("TableEdge"))
        {

            // Only the first cushion piece entered triggers a rebound; while one is stored,
            // touching a neighbouring piece does nothing until a TableEdge exit clears it.
            if (boundTriggerObj == null)
            {
                boundTriggerObj = collider.gameObject;
                ballRebound(boundTriggerObj, "a");
            }
        }
        
        // For the eight ball only, the pocket it enters is recorded from the hole collider's name;
        // any other name leaves factHole unchanged.
        if (thisBallModel.ballType == PoolEightBallSort.BlackEight)
        {

            if (collider.tag.Equals("Hole"))
            {

                switch (collider.gameObject.name)
                {
                    case "LeftTop":
                        GameFactory.GetInstance().factHole = TableHole.LeftTop;
                        break;
                    case "LeftMiddle":
                        GameFactory.GetInstance().factHole = TableHole.LeftMiddle;
                        break;
                    case "LeftBottom":
                        GameFactory.GetInstance().factHole = TableHole.LeftBottom;
                        break;
                    case "RightTop":
                        GameFactory.GetInstance().factHole = TableHole.RightTop;
                        break;
                    case "RightMiddle":
                        GameFactory.GetInstance().factHole = TableHole.RightMiddle;
                        break;
                    case "RightBottom":
                        GameFactory.GetInstance().factHole = TableHole.RightBottom;
                        break;

                }

            }
            
        }
    }
    
    /// <summary>
    /// Unity calls this for every overlapping collider in each physics step, so the cue-ball pass
    /// below can run several times per step; the first run clears the enter flags and later runs in
    /// that step do nothing.
    /// </summary>
    void OnTriggerStay(Collider collider)
    {
        // Only the cue ball's component resolves the contacts recorded in OnTriggerEnter: balls in
        // ascending ball-number order, and for each ball its enterTrigger numbers in ascending
        // order.
        if (this.gameObject.GetComponent<Ball>().ballModel.ballNum == 0)
        {
            GameFactory.GetInstance().ballDic
                = (from o in GameFactory.GetInstance().ballDic orderby o.Key select o).ToDictionary(p => p.Key, o => o.Value);
            foreach (GameObject item in GameFactory.GetInstance().ballDic.Values)
            {
                if (item.GetComponent<BallTrigger>().enter)
                {
                    item.GetComponent<BallTrigger>().enter = false;
                    // Example: contacts recorded as [9, 3] are resolved as 3 then 9.
                    item.GetComponent<BallTrigger>().enterTrigger.Sort();
                    foreach (int num in item.GetComponent<BallTrigger>().enterTrigger)
                    {
                        InitGame.instance.SaveFileTongBu(Application.persistentDataPath, "GameBug.txt", "name=" + item.name + "ballNum=" + num);
                        // ballTrigger runs on item's own component, so its thisBallModel is item's
                        // model.
                        item.GetComponent<BallTrigger>().ballTrigger(item, GameFactory.GetInstance().ballDic[num]);
                    }
                    // Cleared so each recorded contact is resolved once.
                    item.GetComponent<BallTrigger>().enterTrigger.Clear();
                }
            }
        }

        if (collider.gameObject.tag.Equals("Ball"))
        {
            if (GameFactory.GetInstance().pickUp)
            {
                GameFactory.GetInstance().ballDic[0].transform.GetComponent<Ball>().ballPlace = false;
                return;
            }
            // Keeps touching balls from sinking into each other; stayBall only acts when both
            // balls are at rest.
            stayBall(collider.gameObject);

        }
        
        if (collider.gameObject.tag.Equals("TableEdge"))
        {
            
            // A ball that has stopped while still inside a cushion piece is moved 0.05 *
            // Config.fixTime toward the world origin in x and z on every step it stays there.
            if (thisBallModel.lineDirection.x == 0)
            {
                if (thisBallModel.lineDirection.z == 0)
                {
                    gameObject.transform.Translate(new Vector3(-gameObject.transform.position.x / Formula.lineSpeed(gameObject.transform.position) * 0.05f * Config.fixTime, 0, (-gameObject.transform.position.z) / Formula.lineSpeed(gameObject.transform.position) * 0.05f * Config.fixTime), Space.World);
                }
            }
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.tag.Equals("Ball"))
        {
            // During cue-ball placement, leaving the other ball makes the cue ball placeable
            // again.
            if (GameFactory.GetInstance().pickUp)
            {
                GameFactory.GetInstance().ballDic[0].transform.GetComponent<Ball>().ballPlace = true;
                return;
            }
            // Removes the pair only from this ball's list; the other ball removes its own entry in
            // its own exit callback.
            if (ballTigger.Contains(collider.gameObject))
            {
                InitGame.instance.SaveFileTongBu(Application.persistentDataPath, "GameBug.txt", "===Exit" + gameObject.name + "_" + collider.gameObject.name);
                ballTigger.Remove(collider.gameObject);
            }
            if (stayTime.ContainsKey(collider.gameObject))
            {
                stayTime.Remove(collider.gameObject);
            }
        }
        
        if (collider.tag.Equals("TableTop"))
        {
            // When the last table-top piece is left, the ball is over a pocket, and the parent of
            // that last piece names which pocket.
            middle--;
            if (middle == 0)
            {
                float holeAngleK = 0;
                float holeAngleB = 0;
                float holeX = 0;
                float holeZ = 0;
                float holeTopCenterX = 0;
                float holeBottomCenterX = 0;

                // Each pocket supplies the hole centre from Config for the steering below; an
                // unmatched parent name leaves holeX and holeZ at 0.
                switch (collider.gameObject.transform.parent.name)
                {
                    case "LeftTop":
                        holeAngleK = 1;
                        holeAngleB = 1;
                        holeX = Config.leftTopHoleX;
                        holeZ = Config.leftTopHoleZ;
                        holeTopCenterX = 0.2f;
                        holeBottomCenterX = 1;
                        break;
                    case "LeftMiddle":
                        holeAngleK = 0;
                        holeAngleB = 1;
                        holeX = Config.leftCenterHoleX;
                        holeZ = Config.leftCenterHoleZ;
                        holeTopCenterX = 0.25f;
                        holeBottomCenterX = 1;
                        break;
                    case "LeftBottom":
                        holeAngleK = -1;
                        holeAngleB = 1;
                        holeX = Config.leftBottomHoleX;
                        holeZ = Config.leftBottomHoleZ;
                        holeTopCenterX = 0.2f;
                        holeBottomCenterX = 1;
                        break;
                    case "RightTop":
                        holeAngleK = 1;
                        holeAngleB = -1;
                        holeX = Config.RightTopHoleX;
                        holeZ = Config.RightTopHoleZ;
                        holeTopCenterX = 0.2f;
                        holeBottomCenterX = 1;
                        break;
                    case "RightMiddle":
                        holeAngleK = 0;
                        holeAngleB = -1;
                        holeX = Config.RightCenterHoleX;
                        holeZ = Config.RightCenterHoleZ;
                        holeTopCenterX = 0.25f;
                        holeBottomCenterX = 1;
                        break;
                    case "RightBottom":
                        holeAngleK = -1;
                        holeAngleB = -1;
                        holeX = Config.RightBottomHoleX;
                        holeZ = Config.RightBottomHoleZ;
                        holeTopCenterX = 0.2f;
                        holeBottomCenterX = 1;
                        break;
                }

                float cosSeta = (thisBallModel.lineDirection.x * holeAngleK + thisBallModel.lineDirection.z * holeAngleB) / (Formula.lineSpeed(thisBallModel.lineDirection) * Mathf.Sqrt(holeAngleK * holeAngleK + holeAngleB * holeAngleB));

                // Leaving through a piece named Middle or Middle1 does not pot the ball.
                if (!collider.gameObject.name.Equals("Middle")
                    && !collider.gameObject.name.Equals("Middle1"))
                {
                    
                    // The cue ball is not potted while xuanDingObj is active.
                    if (GameFactory.GetInstance().xuanDingObj.activeSelf && this.gameObject.GetComponent<Ball>().ballModel.ballNum == 0)
                        return;
                    // (x, z) is a vector of length 0.1 pointing from the ball toward the hole
                    // centre.
                    float x = 0.1f * (holeX - this.gameObject.transform.position.x) / Mathf.Sqrt((holeX - this.gameObject.transform.position.x) * (holeX - this.gameObject.transform.position.x) + (holeZ - this.gameObject.transform.position.z) * (holeZ - this.gameObject.transform.position.z));
                    float z = 0.1f * (holeZ - this.gameObject.transform.position.z) / Mathf.Sqrt((holeX - this.gameObject.transform.position.x) * (holeX - this.gameObject.transform.position.x) + (holeZ - this.gameObject.transform.position.z) * (holeZ - this.gameObject.transform.position.z));
                    // isKinematic true means the script still moves the ball. The block runs once
                    // per potted ball, because it hands the ball to the physics engine by clearing
                    // isKinematic and isTrigger.
                    if (transform.GetComponent<Rigidbody>().isKinematic == true)
                    {
                        this.transform.FindChild("Sound").GetComponent<GameSound>().StartBgm(SoundType.Into_Hole);
                        // New velocity is the current direction at length 0.6 plus the 0.1 pull
                        // toward the hole; for example, moving along +x with the hole straight
                        // ahead on +x gives (0.7, 0, 0).
                        thisBallModel.lineDirection = new Vector3(0.6f * thisBallModel.lineDirection.x / Formula.lineSpeed(thisBallModel.lineDirection) + x, 0, 0.6f * thisBallModel.lineDirection.z / Formula.lineSpeed(thisBallModel.lineDirection) + z);
                        transform.GetComponent<Rigidbody>().isKinematic = false;
                        transform.GetComponent<SphereCollider>().isTrigger = false;
                        this.gameObject.GetComponent<Ball>().ballModel.angularVertical = 0;
                        this.gameObject.GetComponent<Ball>().ballModel.angularHorizontal = 0;
                        // waitPutBlackBall zeroes lineDirection 0.5 s later, for any ball potted
                        // here.
                        StartCoroutine(waitPutBlackBall());
                        // Batter mode collects potted balls in gamePlayModel.potBall. Match and
                        // Free move non-cue balls from ballDic to ballDicRemove under their
                        // number, and Free marks a potted cue ball with cueBallHole.
                        if (GameFactory.GetInstance().playerType == PlayerType.Batter)
                        {
                            potBall(this.gameObject);
                        }
                        else if (GameFactory.GetInstance().playerType == PlayerType.Match)
                        {
                            if (this.gameObject.GetComponent<Ball>().ballModel.ballType != PoolEightBallSort.CueBall)
                            {
                                GameFactory.GetInstance().ballDicRemove.Add(transform.GetComponent<Ball>().ballModel.ballNum, this.gameObject);
                                GameFactory.GetInstance().ballDic.Remove(transform.GetComponent<Ball>().ballModel.ballNum);
                            }
                        }
                        else if (GameFactory.GetInstance().playerType == PlayerType.Free)
                        {
                            if (this.gameObject.GetComponent<Ball>().ballModel.ballType != PoolEightBallSort.CueBall)
                            {
                                GameFactory.GetInstance().ballDicRemove.Add(transform.GetComponent<Ball>().ballModel.ballNum, this.gameObject);
                                GameFactory.GetInstance().ballDic.Remove(transform.GetComponent<Ball>().ballModel.ballNum);
                            }
                            else
                            {
                                GameFactory.GetInstance().cueBallHole = true;
                            }
                        }
                    }
                }
            }
        }

        if (collider.gameObject.tag.Equals("TableEdge"))
        {
            // Any cushion exit clears the stored edge, so the next edge entered rebounds again.
            boundTriggerObj = null;
        }
    }

    /// <summary>
    /// Set in OnTriggerEnter and consumed by the cue ball's OnTriggerStay.
    /// </summary>
    public bool enter = false;
    /// <summary>
    /// WaitForSeconds counts scaled game time, so the half-second delay follows Time.timeScale.
    /// </summary>
    IEnumerator waitPutBlackBall()
    {
        yield return new WaitForSeconds(0.5f);
        this.gameObject.GetComponent<Ball>().ballModel.lineDirection = Vector3.zero;
    }

    #endregion

    #region 将碰撞的球添加到list中
    /// <summary>
    /// Registers a contact only when the target is moving and this ball's squared x-z speed is at
    /// least the other's, so a pair is registered from its faster side. At equal speeds the first
    /// callback wins and OnTriggerEnter's Contains check skips the second. If this ball is at rest
    /// nothing is recorded here, and the moving ball's own callback records the pair.
    /// </summary>
    private void addBallTrigger(GameObject targetObj, GameObject obj)
    {
        BallModel ballModel = obj.transform.GetComponent<Ball>().ballModel;
        if (Formula.lineSpeed(targetObj.transform.GetComponent<Ball>().ballModel.lineDirection) > 0)
        {
            if ((thisBallModel.lineDirection.x) * (thisBallModel.lineDirection.x) + thisBallModel.lineDirection.z * thisBallModel.lineDirection.z >= ballModel.lineDirection.x * ballModel.lineDirection.x + ballModel.lineDirection.z * ballModel.lineDirection.z)
            {
                // enterTrigger is filled on this side only, while ballTigger is filled on both
                // balls.
                enterTrigger.Add(obj.GetComponent<Ball>().ballModel.ballNum);
                ballTigger.Add(obj);
                obj.transform.GetComponent<BallTrigger>().ballTigger.Add(targetObj);
            }
        }
    }

    #endregion

    #region 球之间的碰撞

    /// <summary>
    /// Repeats addBallTrigger's speed test at resolution time, because earlier pairs in the same
    /// pass may already have changed these velocities; then it resolves the hit and resets loop.
    /// </summary>
    void ballTrigger(GameObject targetObj, GameObject obj)
    {

        if (obj.tag.Equals("Ball"))
        {
            BallModel ballModel = obj.transform.GetComponent<Ball>().ballModel;
            if (Formula.lineSpeed(targetObj.transform.GetComponent<Ball>().ballModel.lineDirection) > 0)
            {
                if ((thisBallModel.lineDirection.x) * (thisBallModel.lineDirection.x) + thisBallModel.lineDirection.z * thisBallModel.lineDirection.z >= ballModel.lineDirection.x * ballModel.lineDirection.x + ballModel.lineDirection.z * ballModel.lineDirection.z)
                {

                    ballCollision(targetObj, obj, "ballTrigger");
                    loop = 0;
                }
            }
        }
    }
    #endregion

    #region 球与球桌碰撞

    /// <summary>
    /// Reflects this ball's velocity off a cushion piece. Straight pieces get a slope k of 0 or
    /// infinity from their name and arcs get k from Formula.arcCollidePoint. Without spin the
    /// velocity is mirrored about the line of slope k; with spin, side-spin and follow/draw terms
    /// are added. type only tags the log line: "a" from OnTriggerEnter, "b" and "c" from
    /// ballCollision.
    /// </summary>
    void ballRebound(GameObject obj, string type)
    {
        InitGame.instance.SaveFileTongBu(Application.persistentDataPath, "GameBug.txt", "type=" + type + "   ===ballReboundStart" + obj.name + "_" + gameObject.name
            + "speed=" + thisBallModel.lineDirection.x + "_" + thisBallModel.lineDirection.z + "pos=" + gameObject.transform.position.x + "_"
            + gameObject.transform.position.z);

        // This ball has already rebounded since the last FixedUpdate.
        if (ballReboundTime == Config.fixTime)
        {
            return;
        }

        // A non-kinematic ball is falling into a pocket under physics and gets no cushion
        // response.
        if (gameObject.GetComponent<Rigidbody>().isKinematic == false)
        {
            return;
        }
        this.gameObject.transform.FindChild("Sound").GetComponent<GameSound>().StartBgm(SoundType.Trigger_Edge);
        float k = 0;
        Vector3 line = Vector3.zero;
        float r_x = 0;
        float r_z = 0;
        float e1 = 1;

        // Slow balls are sped up by half before the rebound; for example, x and z of 0.01 and 0
        // become 0.015 and 0.
        if (Formula.lineSpeed(this.gameObject.GetComponent<Ball>().ballModel.lineDirection) < 0.02f)
        {
            this.gameObject.GetComponent<Ball>().ballModel.lineDirection = new Vector3(this.gameObject.GetComponent<Ball>().ballModel.lineDirection.x * 1.5f, this.gameObject.GetComponent<Ball>().ballModel.lineDirection.y, this.gameObject.GetComponent<Ball>().ballModel.lineDirection.z * 1.5f);
        }
        #region 设置KR的值： obj是边的编号
        // k = 0 makes the rebound flip z and k = infinity flips x; a name matching none of these
        // or the arc names leaves k at 0. The spin branch overwrites r_x and r_z, but keeps e1,
        // which there only signs the side-spin term.
        if (obj.name.Equals("TopCenter"))
        {
            k = float.PositiveInfinity;
            r_x = 0;
            r_z = -1;
            e1 = -1;
        }
        else if (obj.name.Equals("LeftTopCenter"))
        {
            k = 0;
            r_x = 1;
            r_z = 0;
        }
        else if (obj.name.Equals("LeftBottomCenter"))
        {
            k = 0;
            r_x = 1;
            r_z = 0;
        }
        else if (obj.name.Equals("RightTopCenter"))
        {
            k = 0;
            r_x = -1;
            r_z = 0;
            e1 = -1;
        }
        else if (obj.name.Equals("RightBottomCenter"))
        {
            k = 0;
            r_x = -1;
            r_z = 0;
            e1 = -1;
        }
        else if (obj.name.Equals("BottomCenter"))
        {
            k = float.PositiveInfinity;
            r_x = 0;
            r_z = 1;
        }
        #endregion


        #region 设置KR的值：
        // For arc pieces near the pockets, Formula.arcCollidePoint turns position, velocity and
        // arc type into the slope k, which is then used like a straight cushion's slope.
        if (obj.name.Equals("TopLeft"))
        {
            k = Formula.arcCollidePoint(gameObject.transform.position.x, gameObject.transform.position.z, thisBallModel.lineDirection.x, thisBallModel.lineDirection.z, TableEdgeType.ArcTopRight);
        }
        else if (obj.name.Equals("TopRight"))
        {
            k = Formula.arcCollidePoint(gameObject.transform.position.x, gameObject.transform.position.z, thisBallModel.lineDirection.x, thisBallModel.lineDirection.z, TableEdgeType.ArcTopLeft);
        }

        else if (obj.name.Equals("LeftTopLeft"))
        {
            k = Formula.arcCollidePoint(gameObject.transform.position.x, gameObject.transform.position.z, thisBallModel.lineDirection.x, thisBallModel.lineDirection.z, TableEdgeType.ArcLeftTopBottom);
        }
        else if (obj.name.Equals("LeftTopRight"))
        {
            k = Formula.arcCollidePoint(gameObject.transform.position.x, gameObject.transform.position.z, thisBallModel.lineDirection.x, thisBallModel.lineDirection.z, TableEdgeType.ArcLeftTopTop);
        }

        else if (obj.name.Equals("LeftBottomLeft"))
        {
            k = Formula.arcCollidePoint(gameObject.transform.position.x, gameObject.transform.position.z, thisBallModel.lineDirection.x, thisBallModel.lineDirection.z, TableEdgeType.ArcLeftBottomBottom);
        }
        else if (obj.name.Equals("LeftBottomRight"))
        {
            k = Formula.arcCollidePoint(gameObject.transform.position.x, gameObject.transform.position.z, thisBallModel.lineDirection.x, thisBallModel.lineDirection.z, TableEdgeType.ArcLeftBottomTop);
        }

        else if (obj.name.Equals("RightTopLeft"))
        {
            k = Formula.arcCollidePoint(gameObject.transform.position.x, gameObject.transform.position.z, thisBallModel.lineDirection.x, thisBallModel.lineDirection.z, TableEdgeType.ArcRightTopTop);
        }
        else if (obj.name.Equals("RightTopRight"))
        {
            k = Formula.arcCollidePoint(gameObject.transform.position.x, gameObject.transform.position.z, thisBallModel.lineDirection.x, thisBallModel.lineDirection.z, TableEdgeType.ArcRightTopBottom);
        }

        else if (obj.name.Equals("RightBottomLeft"))
        {
            k = Formula.arcCollidePoint(gameObject.transform.position.x, gameObject.transform.position.z, thisBallModel.lineDirection.x, thisBallModel.lineDirection.z, TableEdgeType.ArcRightBottomTop);
        }
        else if (obj.name.Equals("RightBottomRight"))
        {
            k = Formula.arcCollidePoint(gameObject.transform.position.x, gameObject.transform.position.z, thisBallModel.lineDirection.x, thisBallModel.lineDirection.z, TableEdgeType.ArcRightBottomBottom);
        }

        else if (obj.name.Equals("BottomLeft"))
        {
            k = Formula.arcCollidePoint(gameObject.transform.position.x, gameObject.transform.position.z, thisBallModel.lineDirection.x, thisBallModel.lineDirection.z, TableEdgeType.ArcBottomLeft);
        }
        else if (obj.name.Equals("BottomRight"))
        {
            k = Formula.arcCollidePoint(gameObject.transform.position.x, gameObject.transform.position.z, thisBallModel.lineDirection.x, thisBallModel.lineDirection.z, TableEdgeType.ArcBottomRight);
        }
        #endregion

        // Without spin the rebound is a pure reflection scaled by Config.e1.
        if (thisBallModel.angularHorizontal == 0 && thisBallModel.angularVertical == 0)
        {
            if (k == 0)
            {
                // Example: (0.3, y, 0.4) becomes (0.3 * e1, Config.ballHigh, -0.4 * e1); y is
                // replaced by Config.ballHigh.
                thisBallModel.lineDirection = new Vector3(
                    Config.e1 * thisBallModel.lineDirection.x, Config.ballHigh,
                    Config.e1 * -thisBallModel.lineDirection.z);

                transform.GetComponent<Ball>().rebound(Power.TableEdge);
            }
            else if (k == float.PositiveInfinity)
            {
                thisBallModel.lineDirection =
                    new Vector3(Config.e1 * -thisBallModel.lineDirection.x, Config.ballHigh,
                        thisBallModel.lineDirection.z * Config.e1);

                transform.GetComponent<Ball>().rebound(Power.TableEdge);
            }
            else
            {

                // For slope k, (xie_sin, xie_cos) is the unit tangent (1, k)/sqrt(1+k²) and
                // (-xie_cos, xie_sin) the unit normal; oldX and oldZ are the velocity's tangent
                // and normal parts.
                float xie_cos = k / Mathf.Sqrt((1 + k * k));
                float xie_sin = 1 / Mathf.Sqrt((1 + k * k));
                float oldX = thisBallModel.lineDirection.x * xie_sin + thisBallModel.lineDirection.z * xie_cos;
                float oldZ = thisBallModel.lineDirection.z * xie_sin - thisBallModel.lineDirection.x * xie_cos;
                // The normal part is reversed, both parts are scaled by Config.e1, and the result
                // is rotated back to x and z. Example with k = 1 and e1 taken as 1: (1, 0) gives
                // oldX 0.707 and oldZ -0.707, then olderZ 0.707, and (newX, newZ) = (0, 1), the
                // mirror image about the line z = x.
                float olderX = Config.e1 * oldX;
                float olderZ = -Config.e1 * oldZ;
                float newX = olderX * xie_sin - olderZ * xie_cos;
                float newZ = olderX * xie_cos + olderZ * xie_sin;
                thisBallModel.lineDirection = new Vector3(
                    newX,
                    Config.ballHigh,
                    newZ); ;
                transform.GetComponent<Ball>().rebound(Power.TableEdge);
            }

        }
        else
        {
            // This works out to angularHorizontal / 30 with its sign kept, and stays 0 without
            // side spin.
            float lotationAngle = 0;
            if (thisBallModel.angularHorizontal != 0)
            {
                lotationAngle =
                    thisBallModel.angularHorizontal /
                    Mathf.Abs(thisBallModel.angularHorizontal) *
                    Mathf.Abs(thisBallModel.angularHorizontal) / 30;
            }
            // hN scales the side spin down by a term built from table friction, restitution loss
            // and speed; hN2 is the absolute spin left over, used in r_x2.
            float hN = lotationAngle * (Mathf.Abs(thisBallModel.angularHorizontal) - 5 * Config.slideTableFriction * (1 - Config.e1) * Formula.lineSpeed(thisBallModel.lineDirection) / Config.ballDiameter) * thisBallModel.angularHorizontal / 40;
            float hN2 = Mathf.Abs(thisBallModel.angularHorizontal - hN);
            float x_ = 0;
            float z_ = 0;
            float xie_cos = 1;

            // (r_x, r_z) is the unit tangent of the cushion line: (1, 0) for k = 0, (0, 1) for
            // infinity, and (1, k)/sqrt(1+k²) otherwise.
            if (k == 0)
            {
                r_x = 1;
                r_z = 0;
            }
            else if (k == float.PositiveInfinity)
            {
                r_x = 0;
                r_z = 1;
            }
            else
            {
                r_x = 1 / Mathf.Sqrt((1 + k * k));
                r_z = k / Mathf.Sqrt((1 + k * k));
            }
            float xie_sin = 2;
            // A negative slope flips the sign of the side-spin term; e1 may already be -1 from the
            // straight-piece names above.
            if (k < 0)
            {
                e1 = -1;
            }
            // x1X is the velocity along the cushion and z1Z the velocity across it, in the frame
            // set by (r_x, r_z).
            float x1X = thisBallModel.lineDirection.x * r_x + thisBallModel.lineDirection.z * r_z;
            float z1Z = -thisBallModel.lineDirection.x * r_z + thisBallModel.lineDirection.z * r_x;
            // r_x2 is the side-spin contribution; Config.m weights the speed lost to restitution
            // against the leftover spin times the radius.
            float r_x2 = lotationAngle * Config.slideTableFriction * (Config.m * (1 - Config.e1) * Formula.lineSpeed(thisBallModel.lineDirection) + (1 - Config.m) * hN2 * (Config.ballDiameter / 2));
            float xie_cos1 = 1;
            float xie_sin1 = 2;
            // With the constants 1 and 2 this is Config.e1 * x1X + 2 * e1 * r_x2 along the cushion
            // and -Config.e1 * z1Z across it, so the normal part reverses as in the no-spin case.
            float x1X_ = xie_cos1 * (Config.e1 * x1X + e1 * xie_sin1 * r_x2);
            float z1Z_ = -xie_cos1 * Config.e1 * z1Z;
            // Rotates the result back from the cushion frame to x and z.
            x_ = x1X_ * r_x - z1Z_ * r_z;
            z_ = x1X_ * r_z + z1Z_ * r_x;
            // Follow or draw: angularVertical, converted from degrees to radians and divided by
            // Config.fixTime, times the radius and Config.n, is subtracted along the incoming
            // direction of motion.
            x_ -= Config.n * (thisBallModel.angularVertical * Mathf.PI / 180 / Config.fixTime) * (Config.ballDiameter / 2) * thisBallModel.lineDirection.x / Formula.lineSpeed(thisBallModel.lineDirection);
            z_ -= Config.n * (thisBallModel.angularVertical * Mathf.PI / 180 / Config.fixTime) * (Config.ballDiameter / 2) * thisBallModel.lineDirection.z / Formula.lineSpeed(thisBallModel.lineDirection);
            // The cushion uses up all spin; afterwards the ball only rolls, with
            // angularVerticalTotal matched to its new speed.
            thisBallModel.angularVertical = 0;
            thisBallModel.angularHorizontal = 0;
            thisBallModel.lineDirection = new Vector3(x_, 0, z_);
            // Rolling rotation per step is speed / radius in radians per second, converted to
            // degrees and multiplied by Config.fixTime; for speed 1 and diameter 0.05 that is 40
            // rad/s, about 2292 degrees per second before the step factor.
            thisBallModel.angularVerticalTotal = Formula.lineSpeed(thisBallModel.lineDirection) / (Config.ballDiameter / 2) * 180 / Mathf.PI * Config.fixTime;
            Formula.angularRotaton(thisBallModel, thisBallModel.lineDirection, thisBallModel.angularHorizontal, thisBallModel.angularVerticalTotal);

        }
        // After the first ball contact of a shot, cushion hits are recorded through edgeBall.
        if (GameFactory.GetInstance().gamePlayModel.collisionBall != null)
        {
            edgeBall(this.gameObject);
        }
        InitGame.instance.SaveFileTongBu(Application.persistentDataPath, "GameBug.txt", "===EdgeSpeed" + thisBallModel.lineDirection.x + "_" + thisBallModel.lineDirection.z + "_" + obj.name);
        // Truncates both components toward zero at five decimals, e.g. -0.123456 becomes -0.12345.
        thisBallModel.lineDirection = new Vector3(
            (int)(thisBallModel.lineDirection.x * 100000) / 100000f
            , thisBallModel.lineDirection.y
            , (int)(thisBallModel.lineDirection.z * 100000) / 100000f);
        // Sets the guard checked at the top; the next FixedUpdate clears it.
        ballReboundTime = Config.fixTime;
    }

    #endregion

    #region 球与球凑近时不能重合

    /// <summary>
    /// Separates two touching balls only when both are at rest; the branches where either ball
    /// moves are empty. In the general case each ball's own callback pushes it away from the other
    /// by 0.01 * Config.fixTime, so both balls move apart.
    /// </summary>
    void stayBall(GameObject obj)
    {
        BallModel other = obj.transform.GetComponent<Ball>().ballModel;
        BallModel stayThis = gameObject.transform.GetComponent<Ball>().ballModel;
        if (Formula.lineSpeed(other.lineDirection) <= 0)
        {
            if (Formula.lineSpeed(stayThis.lineDirection) > 0)
            {
            }
            else if (Formula.lineSpeed(stayThis.lineDirection) <= 0)
            {
                if (gameObject.transform.GetComponent<Ball>().ballModel.ballNum != 0 && obj.transform.GetComponent<Ball>().ballModel.ballNum != 0)
                {
                    // With putBlackBall set, the eight ball is the one shifted, by 0.001 toward
                    // -x, and the other ball stays put.
                    if (gameObject.transform.GetComponent<Ball>().ballModel.ballNum == 8 && GameFactory.GetInstance().gamePlayModel.putBlackBall)
                    {
                        gameObject.transform.position = new Vector3(gameObject.transform.position.x - 0.001f, gameObject.transform.position.y, gameObject.transform.position.z);
                    }
                    else if (obj.transform.GetComponent<Ball>().ballModel.ballNum == 8 && GameFactory.GetInstance().gamePlayModel.putBlackBall)
                    {
                        obj.transform.position = new Vector3(obj.transform.position.x - 0.001f, obj.transform.position.y, obj.transform.position.z);
                    }
                    else
                    {

                        // Moves along the line between the centres, away from obj.
                        gameObject.transform.Translate(new Vector3(
                            (gameObject.transform.position.x - obj.transform.position.x)
                            / Formula.lineSpeed(gameObject.transform.position - obj.transform.position)
                            * 0.01f * Config.fixTime
                            , 0
                            , (gameObject.transform.position.z - obj.transform.position.z)
                            / Formula.lineSpeed(gameObject.transform.position - obj.transform.position)
                            * 0.01f * Config.fixTime)
                            , Space.World);
                    }

                }
                else if (gameObject.transform.GetComponent<Ball>().ballModel.ballNum == 0)
                {
                    // When one ball is the cue ball, only the cue ball is shifted, 0.001 toward
                    // -z, whichever of the two callbacks runs.
                    gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z - 0.001f);

                }
                else if (obj.transform.GetComponent<Ball>().ballModel.ballNum == 0)
                {
                    obj.transform.position = new Vector3(obj.transform.position.x, obj.transform.position.y, obj.transform.position.z - 0.001f);
                }
            }
        }
        else if (Formula.lineSpeed(other.lineDirection) > 0)
        {
            if (Formula.lineSpeed(stayThis.lineDirection) <= 0)
            {
            }
            else if (Formula.lineSpeed(stayThis.lineDirection) > 0)
            {
            }
        }
    }
    #endregion

    #region 球与球stay

    /// <summary>
    /// Handles a pair already in contact. If the faster ball overlaps the other and is still
    /// closing, the hit is resolved again, and while loop allows, the contacts of both balls are
    /// rechecked so the hit passes on through touching balls. method only tags the log.
    /// </summary>
    void stayBallTrigger(GameObject targetObj, GameObject obj, string method)
    {
        InitGame.instance.SaveFileTongBu(Application.persistentDataPath, "GameBug.txt", "stayBallTriggerMethod=" + method + "name=" + targetObj.name
            + "targetObjX=" + targetObj.transform.position.x + "targetObjZ=" + targetObj.transform.position.z
            + "obj=" + obj.name + "objX=" + obj.transform.position.x + "objZ=" + obj.transform.position.z);

        loop++;
        BallModel targetStayBallModel = targetObj.transform.GetComponent<Ball>().ballModel;
        BallModel ballModel = obj.transform.GetComponent<Ball>().ballModel;

        if (Formula.lineSpeed(targetStayBallModel.lineDirection) >= Formula.lineSpeed(ballModel.lineDirection))
        {
            bool overlapping = false;

            // Uses the same relative-step quadratic as FixedUpdate, but c1 < 0 requires the balls
            // to overlap already.
            Vector3 lineTarget = targetStayBallModel.lineDirection * Config.fixTime - ballModel.lineDirection * Config.fixTime;
            float x0 = targetObj.transform.position.x;

            float z0 = targetObj.transform.position.z;

            float x1 = obj.transform.position.x;

            float z1 = obj.transform.position.z;

            float a = lineTarget.x * lineTarget.x + lineTarget.z * lineTarget.z;
            float b = 2 * ((x0 - x1) * lineTarget.x + (z0 - z1) * lineTarget.z);

            float c = (targetObj.transform.position - obj.transform.position).magnitude;
            float c1 = (x0 - x1) * (x0 - x1) + (z0 - z1) * (z0 - z1) - Config.ballDiameter * Config.ballDiameter;
            float time = 0;
            // With a > 0 and c1 < 0 the roots have product c1/a < 0, so the smaller root is always
            // negative. overlapping is therefore true exactly when the balls overlap and b < 0
            // shows they are still approaching.
            if (a > 0 && c1 < 0 && b < 0)
            {
                time = (-b - Mathf.Sqrt(b * b - 4 * a * c1)) / (2 * a);
                if (time <= 0) {
                    overlapping = true;
                }
            }

            if (overlapping)
            {
                ballCollision(targetObj, obj, "stayBallTrigger");
                // Each recursive call increments loop on the component it runs on; once that
                // counter is above 3 the chain stops spreading from this pair.
                if (loop <= 3) {
                    // targetObj's list contains obj, so the pair just resolved is checked once
                    // more with its new velocities.
                    for (int i = 0; i < targetObj.transform.GetComponent<BallTrigger>().ballTigger.Count; ++i) {
                        targetObj.transform.GetComponent<BallTrigger>().stayBallTrigger(targetObj, targetObj.transform.GetComponent<BallTrigger>().ballTigger[i], "c");
                    }
                    // obj's other partners are checked from obj's side; targetObj is skipped
                    // because the loop above covers that pair.
                    for (int i = 0; i < obj.transform.GetComponent<BallTrigger>().ballTigger.Count; ++i) {
                        if (obj.transform.GetComponent<BallTrigger>().ballTigger[i] != targetObj) {
                            obj.transform.GetComponent<BallTrigger>().stayBallTrigger(obj,obj.transform.GetComponent<BallTrigger>().ballTigger[i],"d");
                        }
                    }
                }
            }
        }

    }

    #endregion

    #region 碰撞时向量变换
    /// <summary>
    /// Applies a ball-ball hit between targetObj and obj. If either ball touches a cushion, the hit
    /// becomes a rebound of the other ball against that piece. Otherwise Formula computes new
    /// velocities from both velocities and centre positions, with a separate path when either ball
    /// has spin.
    /// </summary>
    public void ballCollision(GameObject targetObj, GameObject obj, string method)
    {


        // These locals hide the field: thisBallModel here is targetObj's model, not necessarily
        // this component's.
        BallModel thisBallModel = targetObj.transform.GetComponent<Ball>().ballModel;
        BallModel otherBallModel = obj.transform.GetComponent<Ball>().ballModel;
        InitGame.instance.SaveFileTongBu(Application.persistentDataPath, "GameBug.txt"
            , "method=" + method + "===BallSpeedBefore" + thisBallModel.ballNum + "_" + thisBallModel.lineDirection.x + "_" + thisBallModel.lineDirection.z
            + "_" + otherBallModel.ballNum + "_" + otherBallModel.lineDirection.x + "_" + otherBallModel.lineDirection.z +
            "pos=" + targetObj.transform.position.x + "_" + obj.transform.position.x + "_"
            + targetObj.transform.position.z + "_" + obj.transform.position.z);
        // Only targetObj's velocity goes through Formula.retainDecimal, and its y is set to 0.
        thisBallModel.lineDirection = new Vector3(Formula.retainDecimal(thisBallModel.lineDirection.x), 0, Formula.retainDecimal(thisBallModel.lineDirection.z));

        if ((targetObj.GetComponent<BallTrigger>().boundTriggerObj != null
            || obj.GetComponent<BallTrigger>().boundTriggerObj != null)
            )
        {
            // targetObj's edge takes precedence. The rebound runs on the rebounding ball's own
            // component, so that ball's model and once-per-step guard apply.
            if (targetObj.GetComponent<BallTrigger>().boundTriggerObj != null)
            {

                obj.GetComponent<BallTrigger>().ballRebound(targetObj.GetComponent<BallTrigger>().boundTriggerObj, "b");
            }
            else if (obj.GetComponent<BallTrigger>().boundTriggerObj != null)
            {

                targetObj.GetComponent<BallTrigger>().ballRebound(obj.GetComponent<BallTrigger>().boundTriggerObj, "c");
            }
        }
        else
        {
            // Without any spin, all four new components are computed before either velocity is
            // assigned, because every call reads both old velocities; assigning in between would
            // feed updated values into the later calls.
            if (thisBallModel.angularHorizontal == 0
                && otherBallModel.angularHorizontal == 0
                && thisBallModel.angularVertical == 0
                && otherBallModel.angularVertical == 0
                )
            {
                float v1x = Formula.v1xxMethod(thisBallModel.lineDirection.x, thisBallModel.lineDirection.z, otherBallModel.lineDirection.x,
                     otherBallModel.lineDirection.z, targetObj.transform.position.x, obj.transform.position.x, targetObj.transform.position.z,
                     obj.transform.position.z);

                float v1z = Formula.v1zzMethod(thisBallModel.lineDirection.x, thisBallModel.lineDirection.z, otherBallModel.lineDirection.x,
                     otherBallModel.lineDirection.z, targetObj.transform.position.x, obj.transform.position.x, targetObj.transform.position.z,
                     obj.transform.position.z);

                float v2x = Formula.v2xxMethod(thisBallModel.lineDirection.x, thisBallModel.lineDirection.z, otherBallModel.lineDirection.x,
                     otherBallModel.lineDirection.z, targetObj.transform.position.x, obj.transform.position.x, targetObj.transform.position.z,
                     obj.transform.position.z);

                float v2z = Formula.v2zzMethod(thisBallModel.lineDirection.x, thisBallModel.lineDirection.z, otherBallModel.lineDirection.x,
                     otherBallModel.lineDirection.z, targetObj.transform.position.x, obj.transform.position.x, targetObj.transform.position.z,
                     obj.transform.position.z);
                thisBallModel.lineDirection = new Vector3(v1x, thisBallModel.lineDirection.y, v1z);
                otherBallModel.lineDirection = new Vector3(v2x, otherBallModel.lineDirection.y, v2z);
                // Both balls' Ball.power is told of the ball-ball hit, each with the other ball.
                targetObj.transform.GetComponent<Ball>().power(Power.Ball, obj);
                obj.transform.GetComponent<Ball>().power(Power.Ball, targetObj);
            }
            else
            {
                // The spin path's return value, if any, is not used, so the outcome is whatever
                // v1AngularMethod writes into the two models; targetObj then gets angularRotaton
                // with its velocity and angularVerticalTotal, and only obj gets power.
                Formula.v1AngularMethod(thisBallModel.lineDirection.x, thisBallModel.lineDirection.z, otherBallModel.lineDirection.x,
                    otherBallModel.lineDirection.z, targetObj.transform.position.x, obj.transform.position.x, targetObj.transform.position.z,
                     obj.transform.position.z, thisBallModel, otherBallModel);
                Formula.angularRotaton(thisBallModel, thisBallModel.lineDirection, thisBallModel.angularHorizontal, thisBallModel.angularVerticalTotal);
                obj.transform.GetComponent<Ball>().power(Power.Ball, targetObj);
            }
        }

        InitGame.instance.SaveFileTongBu(Application.persistentDataPath, "GameBug.txt",
            "===BallSpeed" + thisBallModel.ballNum + "x_" + thisBallModel.lineDirection.x + "z_" + thisBallModel.lineDirection.z +
            "num_" +
            otherBallModel.ballNum + "x_" + otherBallModel.lineDirection.x + "z_" + otherBallModel.lineDirection.z +
            "pos=" + targetObj.transform.position.x + "_"
            + targetObj.transform.position.z + "=" + obj.transform.position.x + "_" + obj.transform.position.z);
    }
    #endregion

    #region 高级教学高次功能，计算进袋球
    /// <summary>
    /// Called on potting in Batter mode; obj is recorded in gamePlayModel.potBall only if it is
    /// still one of the balls in ballDic.
    /// </summary>
    public void potBall(GameObject obj)
    {
        if (GameFactory.GetInstance().ballDic.ContainsValue(obj))
        {

            GameFactory.GetInstance().gamePlayModel.potBall.Add(obj);
        }
    }
    #endregion

    #region  高级教学中，计算撞边球

    /// <summary>
    /// The cue ball counts as a cushion ball only while serveCueBall is set; the Contains check
    /// keeps each ball in edgeBallNum once.
    /// </summary>
    void edgeBall(GameObject obj)
    {
        if (!GameFactory.GetInstance().gamePlayModel.serveCueBall && obj.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.CueBall)
        {
            return;
        }
        GamePlayModel gamePlayModel = GameFactory.GetInstance().gamePlayModel;
        if (!gamePlayModel.edgeBallNum.Contains(obj))
        {
            gamePlayModel.edgeBallNum.Add(obj);
        }
    }

    #endregion

}
