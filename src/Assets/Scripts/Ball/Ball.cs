/*
 * Simulates and places billiard balls with its own motion model instead of Unity physics. Each
 * instance spawns a shadow and keeps it under the ball every physics step. The instance whose
 * ballModel is the cue ball does more. In FixedUpdate it advances every ball in the shared
 * GameFactory ballDic: friction, spin, side-spin drift, position step, and removal of balls that
 * leave the table. In Update it shows the xuanDingObj marker and lets the mouse drag the cue ball,
 * then activates and aims cueObj on release. power and rebound set a ball's rolling axis and
 * per-step angle from a direction, and state is shared through the GameFactory singleton (pickUp,
 * ballDic, ballDicRemove, cueObj, change, playMode, playerType).
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Expects a Rigidbody on the same GameObject; the cue-ball logic also expects ballDic[0] to carry
/// a Line component and cueObj to contain the children Cue and QiuGan/QiuGan/Model.
/// </summary>
public class Ball : MonoBehaviour
{
    /// <summary>
    /// 丁角
    /// </summary>
    public float sinAngle;
    /// <summary>
    /// 正反转标志
    /// </summary>
    public int flag;
    /// <summary>
    /// 阴影
    /// </summary>
    public GameObject ballShadow;
    /// <summary>
    /// 用来接收点到的小球
    /// </summary>
    public BallModel ballModel = new BallModel();
    /// <summary>
    /// 每次计算的时间越小，滑动得越平稳
    /// </summary>
    private float rollTime = 0.1f;
    /// <summary>
    /// 球是否能移动
    /// </summary>
    public bool move = true;
    /// <summary>
    /// When false, the next simulation step skips the friction and rotation block for this ball and
    /// sets it back to true, so clearing it costs the ball exactly one step of slowing; side-spin
    /// drift and the position step still run in that step.
    /// </summary>
    public bool noFriction = true;
    /// <summary>
    /// 自由球移动前位置
    /// </summary>
    public Vector3 beforeCueBall = new Vector3(-0.65f, Config.ballHigh, 0);
    /// <summary>
    /// 自由球放置（桌上没球）
    /// </summary>
    private Vector3 a = new Vector3(0, 0, 0);
    /// <summary>
    /// 自由球是否能放置
    /// </summary>
    public bool ballPlace = true;

    /// <summary>
    /// Hit from the UI camera ray; a hit on layer 5 cancels any pickup for the frame.
    /// </summary>
    private RaycastHit objhit;
    /// <summary>
    /// Rebuilt every frame from the mouse position through the UI camera.
    /// </summary>
    private Ray _ray;

    private RaycastHit objhit3D;
    /// <summary>
    /// Main-camera ray; RaycastAll on it decides whether a press grabbed the cue ball or the
    /// marker.
    /// </summary>
    private Ray _ray3D;
    private void Start()
    {
        // FixedUpdate moves this shadow under the ball every step, so it must exist before the
        // first physics step; Start runs before that.
        ballShadow = (GameObject)Instantiate(Resources.Load("Prefabs/Ball/Shadow"));
        GameFactory.GetInstance().ballShadowList.Add(ballShadow);
    }
    /// <summary>
    /// The first block only updates the marker and free_Button for the cue ball; the watchBool
    /// check then returns before any input handling, and the drag blocks below act only on the cue
    /// ball.
    /// </summary>
    private void Update()
    {
        if (ballModel.ballType == PoolEightBallSort.CueBall)
        {
            //点击目球出现点定，设置换球出现点定
            if (GameFactory.GetInstance().playerType == PlayerType.Batter)
            {
                // In Batter mode the marker shows only while cueObj is hidden, change is FreeBall
                // or LineFreeBall, playMode is ChooseBall and the Rigidbody is kinematic; every
                // other combination hides it.
                if (!GameFactory.GetInstance().cueObj.activeSelf)
                {
                    if (GameFactory.GetInstance().change == Change.FreeBall || GameFactory.GetInstance().change == Change.LineFreeBall)
                    {
                        if (GameFactory.GetInstance().playMode == PlayMode.ChooseBall && this.gameObject.GetComponent<Rigidbody>().isKinematic)
                        {
                            if (!GameFactory.GetInstance().xuanDingObj.activeSelf)
                            {
                                // Rotation is reset only when the marker is switched on, but its
                                // position follows the ball every frame while it stays on.
                                GameFactory.GetInstance().xuanDingObj.SetActive(true);
                                GameFactory.GetInstance().xuanDingObj.transform.eulerAngles = Vector3.zero;
                            }
                            GameFactory.GetInstance().xuanDingObj.transform.position = this.gameObject.transform.position;
                        }
                        else
                        {
                            if (GameFactory.GetInstance().xuanDingObj.activeSelf)
                            {
                                GameFactory.GetInstance().xuanDingObj.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        if (GameFactory.GetInstance().xuanDingObj.activeSelf)
                        {
                            GameFactory.GetInstance().xuanDingObj.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (GameFactory.GetInstance().xuanDingObj.activeSelf)
                    {
                        GameFactory.GetInstance().xuanDingObj.SetActive(false);
                    }
                }
            }
            // Match mode hides the marker; free_Button is hidden only when the marker was active,
            // so this runs once per transition, not every frame.
            if (GameFactory.GetInstance().playerType == PlayerType.Match)
            {
                if (GameFactory.GetInstance().xuanDingObj.activeSelf)
                {
                    GameFactory.GetInstance().xuanDingObj.SetActive(false);
                    OnClick.instance.free_Button.SetActive(false);
                }
            }
            // Free mode uses the same conditions as Batter but also accepts Watch and does not
            // look at change; the marker faces 0 or 180 degrees of yaw depending on tableDir.
            if (GameFactory.GetInstance().playerType == PlayerType.Free)
            {
                if (!GameFactory.GetInstance().cueObj.activeSelf)
                {
                    if (GameFactory.GetInstance().playMode == PlayMode.ChooseBall || GameFactory.GetInstance().playMode == PlayMode.Watch)
                    {
                        if (this.gameObject.GetComponent<Rigidbody>().isKinematic)
                        {
                            // On showing the marker, free_Button is shown with its sprite
                            // animation stopped (isPlay false); every path that hides the marker
                            // below keeps free_Button visible and starts the animation.
                            if (!GameFactory.GetInstance().xuanDingObj.activeSelf)
                            {
                                if (InitGame.instance.tableDir == BallTableDirection.ZhengMian)
                                {
                                    GameFactory.GetInstance().xuanDingObj.transform.eulerAngles = Vector3.zero;
                                }
                                else
                                {
                                    GameFactory.GetInstance().xuanDingObj.transform.eulerAngles = new Vector3(0, 180, 0);
                                }
                                GameFactory.GetInstance().xuanDingObj.SetActive(true);
                                OnClick.instance.free_Button.SetActive(true);
                                OnClick.instance.free_Button.transform.FindChild("Free_Button_Sprite").GetComponent<AnimationSprite>().isPlay = false;
                            }
                            GameFactory.GetInstance().xuanDingObj.transform.position = this.gameObject.transform.position;
                        }
                        else
                        {
                            if (GameFactory.GetInstance().xuanDingObj.activeSelf)
                            {
                                GameFactory.GetInstance().xuanDingObj.SetActive(false);
                                OnClick.instance.free_Button.SetActive(true);
                                OnClick.instance.free_Button.transform.FindChild("Free_Button_Sprite").GetComponent<AnimationSprite>().isPlay = true;
                            }
                        }
                    }
                    else
                    {
                        if (GameFactory.GetInstance().xuanDingObj.activeSelf)
                        {
                            GameFactory.GetInstance().xuanDingObj.SetActive(false);
                            OnClick.instance.free_Button.SetActive(true);
                            OnClick.instance.free_Button.transform.FindChild("Free_Button_Sprite").GetComponent<AnimationSprite>().isPlay = true;
                        }
                    }
                }
                else
                {
                    if (GameFactory.GetInstance().xuanDingObj.activeSelf)
                    {
                        GameFactory.GetInstance().xuanDingObj.SetActive(false);
                        OnClick.instance.free_Button.SetActive(true);
                        OnClick.instance.free_Button.transform.FindChild("Free_Button_Sprite").GetComponent<AnimationSprite>().isPlay = true;
                    }
                }
            }
        }
        //单机进行中，设置状态
        if (GameFactory.GetInstance().gamePlayModel.watchBool)
        {
            // Runs for every ball instance, not only the cue ball, and skips all drag handling
            // while watchBool is set.
            OnClick.instance.free_Button.SetActive(false);
            return;
        }

        // Both rays are built before the type checks, so every ball instance builds them each
        // frame.
        _ray = GameFactory.GetInstance().UICameraobj.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        _ray3D = Camera.main.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        //自由球，往桌面中间搬。
        if (GameFactory.GetInstance().playerType == PlayerType.Batter && ballModel.ballType == PoolEightBallSort.CueBall)
        {
            if (GameFactory.GetInstance().playMode == PlayMode.ChooseBall || GameFactory.GetInstance().playMode == PlayMode.Watch)
            {
                // Spins the cue ball 10 * flag degrees per frame about the world axis (0.5, 0.5,
                // 0.5): flag 1 gives +10, -1 reverses, 0 stops the spin.
                this.gameObject.transform.Rotate(new Vector3(0.5f, 0.5f, 0.5f), 10 * flag, Space.World);
                if (Physics.Raycast(_ray, out objhit))
                {
                    // Clicking or dragging over a layer 5 object clears pickUp and leaves Update,
                    // so the release branch below is not reached that frame either.
                    if (objhit.collider.gameObject.layer == 5)
                    {
                        GameFactory.GetInstance().pickUp = false;
                        return;
                    }
                }
                RaycastHit[] objhits3D = Physics.RaycastAll(_ray3D);
                if (Input.GetMouseButtonDown(0))
                {
                    for (int i = 0; i < objhits3D.Length; i++)
                    {
                        // && binds tighter than ||, so a hit tagged XuanDingObj starts a pickup on
                        // its own, while a Ball-tagged hit must also be the cue ball.
                        if (objhits3D[i].collider.gameObject.tag.Equals("Ball") && objhits3D[i].collider.gameObject.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.CueBall || objhits3D[i].collider.gameObject.tag.Equals("XuanDingObj"))
                        {
                            if (!GameFactory.GetInstance().cueObj.activeSelf)
                            {
                                GameFactory.GetInstance().pickUp = true;
                            }
                        }
                    }
                }
                // While the button is held, LineFreeBall drags inside the startLay limits and
                // FreeBall over the anyLay limits; any other change value leaves the ball where it
                // is.
                if (Input.GetMouseButton(0) && GameFactory.GetInstance().pickUp)
                {
                    if (GameFactory.GetInstance().change == Change.LineFreeBall)
                    {
                        startLay();
                    }
                    else if (GameFactory.GetInstance().change == Change.FreeBall)
                    {
                        anyLay();
                    }
                }
                if (Input.GetMouseButtonUp(0) && GameFactory.GetInstance().pickUp)
                {
                    // A false ballPlace on release returns the ball to the last accepted spot and
                    // re-arms the flag; otherwise the new spot becomes beforeCueBall and the cue
                    // is set up.
                    if (!ballPlace)
                    {
                        this.gameObject.transform.position = beforeCueBall;
                        ballPlace = true;
                    }
                    else
                    {
                        beforeCueBall = this.gameObject.transform.position;
                        GameFactory.GetInstance().cueObj.SetActive(true);
                        // The cue is placed on ballDic[0], the entry under key 0, which the
                        // out-of-table check treats as the cue ball.
                        GameFactory.GetInstance().cueObj.transform.position = GameFactory.GetInstance().ballDic[0].transform.position;
                        GameFactory.GetInstance().cueObj.transform.LookAt(GameFactory.GetInstance().ballDic[0].GetComponent<Line>().lookObj.transform);
                        // LookAt aims the cue at the Line's lookObj, then the yaw is cut by 90
                        // degrees with x and z kept; for example a yaw of 120 after LookAt ends at
                        // 30.
                        GameFactory.GetInstance().cueObj.transform.rotation = Quaternion.Euler(GameFactory.GetInstance().cueObj.transform.localEulerAngles.x, GameFactory.GetInstance().cueObj.transform.localEulerAngles.y - 90, GameFactory.GetInstance().cueObj.transform.localEulerAngles.z);
                        GameFactory.GetInstance().cueObj.transform.FindChild("QiuGan").FindChild("QiuGan").FindChild("Model").localPosition = new Vector3(0, 0, 0);
                        GameFactory.GetInstance().cueObj.transform.FindChild("QiuGan").localRotation = Quaternion.Euler(0, 0, -3);
                        // Line.direction is taken from the ball to the Cue child only after the
                        // rotation above, so it follows the new aim; moving this line earlier
                        // would store the old direction.
                        GameFactory.GetInstance().ballDic[0].GetComponent<Line>().direction = GameFactory.GetInstance().cueObj.transform.FindChild("Cue").position - GameFactory.GetInstance().ballDic[0].transform.position;
                        GameFactory.GetInstance().moveCueBall();
                    }
                    // Cleared after either branch, so the next drag needs a fresh press on the
                    // ball or marker.
                    GameFactory.GetInstance().pickUp = false;
                }
            }
        }
        //自由模式，往桌面中间搬。
        if (GameFactory.GetInstance().playerType == PlayerType.Free)
        {
            // Free mode drags with anyLay only, does not spin the ball, and handles press, drag
            // and release only while cueObj is hidden; while it is shown, pickUp is left as it
            // was.
            if (GameFactory.GetInstance().playMode == PlayMode.ChooseBall || GameFactory.GetInstance().playMode == PlayMode.Watch)
            {
                if (ballModel.ballType == PoolEightBallSort.CueBall)
                {
                    if (Physics.Raycast(_ray, out objhit))
                    {
                        if (objhit.collider.gameObject.layer == 5)
                        {
                            GameFactory.GetInstance().pickUp = false;
                            return;
                        }
                    }
                    RaycastHit[] objhits3D = Physics.RaycastAll(_ray3D);
                    if (!GameFactory.GetInstance().cueObj.activeSelf)//在没有出现力杆的时候，可以搬主角球
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            for (int i = 0; i < objhits3D.Length; i++)
                            {
                                if (objhits3D[i].collider.gameObject.tag.Equals("Ball") && objhits3D[i].collider.gameObject.GetComponent<Ball>().ballModel.ballType == PoolEightBallSort.CueBall || objhits3D[i].collider.gameObject.tag.Equals("XuanDingObj"))
                                {
                                    GameFactory.GetInstance().pickUp = true;
                                }
                            }
                        }
                        if (Input.GetMouseButton(0) && GameFactory.GetInstance().pickUp)
                        {
                            anyLay();

                        }
                        if (Input.GetMouseButtonUp(0) && GameFactory.GetInstance().pickUp)
                        {
                            if (!ballPlace)
                            {
                                this.gameObject.transform.position = beforeCueBall;
                                ballPlace = true;
                            }
                            else
                            {
                                beforeCueBall = this.gameObject.transform.position;
                                GameFactory.GetInstance().cueObj.SetActive(true);
                                GameFactory.GetInstance().cueObj.transform.position = GameFactory.GetInstance().ballDic[0].transform.position;
                                GameFactory.GetInstance().cueObj.transform.LookAt(GameFactory.GetInstance().ballDic[0].GetComponent<Line>().lookObj.transform);
                                GameFactory.GetInstance().cueObj.transform.rotation = Quaternion.Euler(GameFactory.GetInstance().cueObj.transform.localEulerAngles.x, GameFactory.GetInstance().cueObj.transform.localEulerAngles.y - 90, GameFactory.GetInstance().cueObj.transform.localEulerAngles.z);
                                GameFactory.GetInstance().cueObj.transform.FindChild("QiuGan").FindChild("QiuGan").FindChild("Model").localPosition = new Vector3(0, 0, 0);
                                GameFactory.GetInstance().cueObj.transform.FindChild("QiuGan").localRotation = Quaternion.Euler(0, 0, -3);
                                GameFactory.GetInstance().ballDic[0].GetComponent<Line>().direction = GameFactory.GetInstance().cueObj.transform.FindChild("Cue").position - GameFactory.GetInstance().ballDic[0].transform.position;
                                // Unlike Batter mode, release does not call moveCueBall; it
                                // re-shows free_Button with its animation playing.
                                OnClick.instance.free_Button.SetActive(true);
                                OnClick.instance.free_Button.transform.FindChild("Free_Button_Sprite").GetComponent<AnimationSprite>().isPlay = true;
                            }
                            GameFactory.GetInstance().pickUp = false;
                        }
                    }
                }
            }
        }
    }

    private void FixedUpdate()
    {
        // Each ball counts its own waitLineTime down and then pins it at zero; with 0.05 and a
        // 0.02 step it reads 0.03, 0.01, -0.01 and then 0 on the next step.
        if (ballModel.waitLineTime > 0)
        {
            ballModel.waitLineTime -= Time.fixedDeltaTime;
        }
        else
        {
            ballModel.waitLineTime = 0;
        }
        // Only the cue-ball instance runs the whole-table simulation; other instances only move
        // their shadow at the end.
        if (ballModel.ballType == PoolEightBallSort.CueBall)
        {
            if (GameFactory.GetInstance().xuanDingObj.activeSelf)
            {
                // While the marker is shown, the cue ball's velocity is zeroed every step, so a
                // ball being placed cannot drift.
                ballModel.lineDirection = Vector3.zero;
            }
            if (GameFactory.GetInstance().change == Change.LineFreeBall)
            {
                // rollFriction * fixTime is the speed one step of rolling friction removes, used
                // throughout as the stop threshold; in LineFreeBall a cue ball still above it past
                // x = -0.6 sets cueBallExceed.
                if (Formula.lineSpeed(ballModel.lineDirection) > Config.rollFriction * Config.fixTime)
                {
                    if (this.gameObject.transform.position.x > -0.6f)
                    {
                        GameFactory.GetInstance().gamePlayModel.cueBallExceed = true;
                    }
                }
            }
            //每次死循环判断时刻改变列表
            GameFactory.GetInstance().ballDic = GameFactory.GetInstance().ballDic.OrderBy(o => o.Key).ToDictionary(p => p.Key, o => o.Value);

            // Removals found in this loop are collected in ballDicRemove and applied after it, so
            // ballDic is not changed while it is being enumerated.
            foreach (var item in GameFactory.GetInstance().ballDic.Values)//每个球迭代
            {
                if (item.transform.position.y > Config.ballHigh)
                {
                    // Balls are never allowed above Config.ballHigh; any higher y is pulled back
                    // down.
                    item.transform.position = new Vector3(item.transform.position.x, Config.ballHigh, item.transform.position.z);
                }
                BallModel iBallModel = item.GetComponent<Ball>().ballModel;//调用每个球的属性

                //小球出界
                if (item.transform.position.x > 1.45f || item.transform.position.x < -1.45f
                  || item.transform.position.z > 0.75f || item.transform.position.z < -0.75f)
                {
                    // Key 0, the cue ball, is not removed here. Other balls leaving the box are
                    // queued for removal, moved to a fixed spot, handed to the Rigidbody
                    // (non-kinematic, solid collider), and their speed and spins are cleared.
                    if (iBallModel.ballNum != 0)
                    {
                        GameFactory.GetInstance().ballDicRemove.Add(iBallModel.ballNum, item);

                        item.transform.position = new Vector3(-1.2f, 0.6f, 0.65f);//落袋后放到G点旁边
                        item.transform.GetComponent<Rigidbody>().isKinematic = false;
                        item.transform.GetComponent<SphereCollider>().isTrigger = false;

                        iBallModel.lineDirection = new Vector3(0, 0, 0);
                        iBallModel.angularVertical = 0;
                        iBallModel.angularHorizontal = 0;
                        if (GameFactory.GetInstance().playerType == PlayerType.Batter)
                        {
                            // potBall is only called for the Batter player type.
                            item.GetComponent<BallTrigger>().potBall(item);
                        }

                    }
                }
                // For a ball just removed above, speed and angularVertical are both zero here, so
                // it falls to the final else and stays still for this loop.
                float lineSpeed = Formula.lineSpeed(iBallModel.lineDirection);

                //小球滚动
                if (lineSpeed > Config.rollFriction * Config.fixTime || iBallModel.angularVertical != 0)
                {
                    if (lineSpeed <=  Config.rollFriction * Config.fixTime)
                    {
                        iBallModel.lineDirection = Vector3.zero;
                        iBallModel.angularVertical = 0;
                    }
                    else
                    {
                        // At or below y = 0.7 the velocity is zeroed but the rest of the step
                        // still runs, so spin decay and rotation can continue.
                        if (item.transform.position.y <= 0.7f)
                        {
                            iBallModel.lineDirection = Vector3.zero;
                        }
                        // A ball with move false is skipped for one step and re-enabled at the end
                        // of it.
                        if (item.GetComponent<Ball>().move)//判断小球能否运动。
                        {
                            if (Mathf.Abs(iBallModel.angularHorizontal) > 0)
                            {
                                // Side spin decays toward zero by slideTableFriction * 2 * fixTime
                                // per step with its sign kept; for example -5 with a decrement of
                                // 0.4 becomes -4.6, and a magnitude at or below the decrement
                                // snaps to 0.
                                if (Mathf.Abs(iBallModel.angularHorizontal) - Config.slideTableFriction * 2 * Config.fixTime <= 0)
                                {
                                    iBallModel.angularHorizontal = 0;
                                }
                                else
                                {
                                    iBallModel.angularHorizontal = (iBallModel.angularHorizontal / Mathf.Abs(iBallModel.angularHorizontal)) * (Mathf.Abs(iBallModel.angularHorizontal) - Config.slideTableFriction * 2 * Config.fixTime);
                                }
                            }
                            if (item.GetComponent<Ball>().noFriction)
                            {
                                if (iBallModel.lineDirection != Vector3.zero)
                                {
                                    // With no vertical spin, speed falls by rollFriction * fixTime
                                    // + airFriction * speed^2 along the current direction. With a
                                    // 0.01 rolling term and airFriction 0.001, speed 5 (3, 4)
                                    // loses 0.035 and keeps its heading.
                                    if (iBallModel.angularVertical == 0)                        //线滑
                                    {
                                        //该循环会减少线速度和增加滚速度
                                        float lineDirectionX = iBallModel.lineDirection.x - (Config.rollFriction * Config.fixTime + Config.airFriction * lineSpeed * lineSpeed) * iBallModel.lineDirection.x / lineSpeed;
                                        float lineDirectionZ = iBallModel.lineDirection.z - (Config.rollFriction * Config.fixTime + Config.airFriction * lineSpeed * lineSpeed) * iBallModel.lineDirection.z / lineSpeed;
                                        iBallModel.lineDirection = new Vector3(lineDirectionX, 0, lineDirectionZ);
                                        lineSpeed = Formula.lineSpeed(iBallModel.lineDirection);
                                        // The new speed is turned into the no-slip rolling angle
                                        // for one step in degrees: speed / radius in rad/s, times
                                        // 180/pi, times fixTime; angularRotaton receives the model
                                        // and direction, and Rotate turns the ball about
                                        // angularRotate by that angle.
                                        iBallModel.angularVerticalTotal = (lineSpeed / (Config.ballDiameter / 2)) * 180 / Mathf.PI * Config.fixTime;
                                        Formula.angularRotaton(iBallModel, iBallModel.lineDirection, iBallModel.angularHorizontal, iBallModel.angularVerticalTotal);
                                        item.transform.Rotate(iBallModel.angularRotate, iBallModel.angularVerticalTotal, Space.World);
                                    }
                                    else if (iBallModel.angularVerticalTotal.Equals((lineSpeed / (Config.ballDiameter / 2)) * 180 / Mathf.PI * Config.fixTime))   //纯滚
                                    {
                                        float lineDirectionX = iBallModel.lineDirection.x - (Config.rollFriction * Config.fixTime + Config.airFriction * lineSpeed * lineSpeed) * iBallModel.lineDirection.x / lineSpeed;
                                        float lineDirectionZ = iBallModel.lineDirection.z - (Config.rollFriction * Config.fixTime + Config.airFriction * lineSpeed * lineSpeed) * iBallModel.lineDirection.z / lineSpeed;
                                        iBallModel.lineDirection = new Vector3(lineDirectionX, 0, lineDirectionZ);
                                        lineSpeed = Formula.lineSpeed(iBallModel.lineDirection);
                                        iBallModel.angularVerticalTotal = (lineSpeed / (Config.ballDiameter / 2)) * 180 / Mathf.PI * Config.fixTime;
                                        Formula.angularRotaton(iBallModel, iBallModel.lineDirection, iBallModel.angularHorizontal, iBallModel.angularVerticalTotal);
                                        item.transform.Rotate(iBallModel.angularRotate, iBallModel.angularVerticalTotal, Space.World);
                                    }
                                    else                                                    //边滚边滑
                                    {
                                        // In the mixed case speed is not reduced here;
                                        // dragAngularSpeed works on the model and the ball is
                                        // turned by angularSpeed instead of angularVerticalTotal.
                                        Formula.dragAngularSpeed(item.GetComponent<Ball>().ballModel);       //返回ball_model.angularSpeed变量
                                        Formula.angularRotaton(iBallModel, iBallModel.lineDirection, iBallModel.angularHorizontal, iBallModel.angularVerticalTotal);
                                        item.transform.Rotate(iBallModel.angularRotate, iBallModel.angularSpeed, Space.World);              //滚速度也会改变
                                    }
                                }
                            }
                            else
                            {
                                item.GetComponent<Ball>().noFriction = true;          //不给摩擦
                            }
                            if (Mathf.Abs(iBallModel.angularHorizontal) > 0)                //有边影响的数据处理，与转速无关
                            {
                                // Only the sign of angularHorizontal matters. With k = 0.002 *
                                // sign * (pi/180) / fixTime * radius, the unit direction (ux, uz)
                                // becomes (ux + k, uz - k) and is scaled by the old speed without
                                // renormalizing, so speed changes too.
                                if (iBallModel.angularVerticalTotal.Equals((lineSpeed / (Config.ballDiameter / 2)) * 180 / Mathf.PI * Config.fixTime))	//纯滚的情况
                                {
                                    if (lineSpeed > 0)
                                    {
                                        //1是因为收到桌边作用力的影响。
                                        iBallModel.lineDirection = new Vector3(((iBallModel.lineDirection.x / lineSpeed) + 0.002f * iBallModel.angularHorizontal / Mathf.Abs(iBallModel.angularHorizontal) * Mathf.PI / 180 / Config.fixTime * Config.ballDiameter / 2) * lineSpeed,
                                        0, ((iBallModel.lineDirection.z / lineSpeed) - 0.002f * iBallModel.angularHorizontal / Mathf.Abs(iBallModel.angularHorizontal) * Mathf.PI / 180 / Config.fixTime * Config.ballDiameter / 2) * lineSpeed);
                                        lineSpeed = Formula.lineSpeed(iBallModel.lineDirection);
                                        // In the pure-roll case the rolling angle is recomputed
                                        // from the bent speed so the equality test can hold next
                                        // step; the other case leaves angularVerticalTotal as it
                                        // was.
                                        iBallModel.angularVerticalTotal = (lineSpeed / (Config.ballDiameter / 2)) * 180 / Mathf.PI * Config.fixTime;
                                    }
                                }
                                else                                                    //非纯滚的情况
                                {
                                    if (lineSpeed > 0)
                                    {
                                        iBallModel.lineDirection = new Vector3(((iBallModel.lineDirection.x / lineSpeed) + 0.002f * iBallModel.angularHorizontal / Mathf.Abs(iBallModel.angularHorizontal) * Mathf.PI / 180 / Config.fixTime * Config.ballDiameter / 2) * lineSpeed,
                                        0, ((iBallModel.lineDirection.z / lineSpeed) - 0.002f * iBallModel.angularHorizontal / Mathf.Abs(iBallModel.angularHorizontal) * Mathf.PI / 180 / Config.fixTime * Config.ballDiameter / 2) * lineSpeed);
                                        lineSpeed = Formula.lineSpeed(iBallModel.lineDirection);
                                        //iBallModel.angularVerticalTotal 滚速度不青空
                                    }
                                }
                            }
                            // Only x and z are advanced, by velocity * fixTime in local space; y
                            // is never changed by this step.
                            item.transform.localPosition = new Vector3(item.transform.localPosition.x + iBallModel.lineDirection.x * Config.fixTime,
                            item.transform.localPosition.y,
                            item.transform.localPosition.z + iBallModel.lineDirection.z * Config.fixTime);
                            //防止产生0.000002这样的小数，让其保持四位小数，保留四位小数尽量不卡顿
                            item.transform.localPosition = new Vector3((int)(item.transform.localPosition.x * 10000) / 10000f, item.transform.localPosition.y, (int)(item.transform.localPosition.z * 10000) / 10000f);
                            iBallModel.lineDirection = new Vector3(Formula.retainDecimal(iBallModel.lineDirection.x), 0, Formula.retainDecimal(iBallModel.lineDirection.z));

                            // Every processed ball not in potBall writes a line with its name,
                            // position and velocity to GameBug.txt through SaveFileTongBu, once
                            // per physics step.
                            if (!GameFactory.GetInstance().gamePlayModel.potBall.Contains(item))
                            {
                                InitGame.instance.SaveFileTongBu(Application.persistentDataPath, "GameBug.txt",
                                    "ball=" + item.name +
                                    "localPositionX=" + item.transform.localPosition.x +"Z=" + item.transform.localPosition.z +
                                    "iBallModel.lineDirectionX=" + iBallModel.lineDirection.x + "Z=" + iBallModel.lineDirection.z
                                    );
                            }
                        }
                        else
                        {
                            item.GetComponent<Ball>().move = true;
                        }
                    }
                }
                else//xv=0 && yv=0
                {
                    // A ball below the threshold with no vertical spin has any remaining velocity
                    // cleared, e.g. a residual speed of 0.005.
                    iBallModel.lineDirection = Vector3.zero;
                }
            }
            foreach (var item in GameFactory.GetInstance().ballDicRemove.Values)
            {
                BallModel iBallModel = item.GetComponent<Ball>().ballModel;//调用每个球的属性
                // Dictionary.Remove on a key already gone returns false without error, so balls
                // queued on earlier steps do no harm here.
                GameFactory.GetInstance().ballDic.Remove(iBallModel.ballNum);
            }
            foreach (var item in GameFactory.GetInstance().ballDicRemove.Values)//每个球继续运动
            {
                BallModel iBallModel = item.GetComponent<Ball>().ballModel;//调用每个球的属性
                // Removed balls keep moving in world space with their own velocity; the
                // out-of-table branch above zeroes it, so balls removed there only move if
                // something else gives them speed again.
                if (Formula.lineSpeed(iBallModel.lineDirection) > 0)
                {
                    item.transform.Translate(iBallModel.lineDirection * Config.fixTime, Space.World);
                }
            }
        }
        // Every instance, cue ball or not, keeps its shadow at the ball's x and z, at the height
        // of the ball's lowest point plus 0.0001.
        ballShadow.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y - Config.ballDiameter / 2 + 0.0001f, this.gameObject.transform.position.z);
    }

    public void power(Power power, GameObject obj)
    {
        // Only Cue and Ball set a direction; for Cue it runs from this ball to obj's Cue child,
        // for Ball it is this ball's own velocity.
        Vector3 powerDir = Vector3.zero;
        switch (power)
        {
            //力杆击球受力
            case Power.Cue:
                powerDir = obj.transform.FindChild("Cue").position - this.gameObject.transform.position;
                break;
            case Power.Ball:
                powerDir = ballModel.lineDirection;
                break;
        }

        float z = powerDir.z;
        float x = -powerDir.x;
        // The rolling axis is the horizontal perpendicular (z, 0, -x) normalized with y ignored; a
        // direction of (3, 0, 4) gives the axis (0.8, 0, -0.6).
        ballModel.angularRotate = new Vector3(z / Mathf.Sqrt(x * x + z * z), 0, x / Mathf.Sqrt(x * x + z * z));

        // dis() reads ballModel.lineDirection, not powerDir, so the angle reflects the ball's
        // current velocity even for a cue hit.
        sinAngle = dis();
    }

    //边的弹力
    public void rebound(Power power)
    {
        switch (power)
        {
            //(1,0)与(z,-x)滚动摩擦力方向相反
            case Power.TableEdge:
                // Only TableEdge is handled; the axis is rebuilt from the current velocity exactly
                // as in power, and other Power values change nothing.
                float z = ballModel.lineDirection.z;
                float x = -ballModel.lineDirection.x;
                ballModel.angularRotate = new Vector3(z / Mathf.Sqrt(x * x + z * z), 0, x / Mathf.Sqrt(x * x + z * z));
                sinAngle = dis();
                break;
        }
    }
    public float dis()
    {
        // One step's travel is speed * fixTime; dividing by the radius gives radians, turned into
        // degrees. If speed 2, fixTime 0.02 and diameter 0.05, travel 0.04 / 0.025 = 1.6 rad,
        // about 91.7 degrees.
        float sinAngle = Mathf.Sqrt(ballModel.lineDirection.x * Config.fixTime * ballModel.lineDirection.x * Config.fixTime + ballModel.lineDirection.z * Config.fixTime * ballModel.lineDirection.z * Config.fixTime);
        sinAngle = sinAngle / Config.ballDiameter * 2 * 180 / Mathf.PI;
        return sinAngle;
    }
    //自由球测试，X用准星的X，Y用准星的Y，Z用被搬球自己的Z
    private void startLay()
    {
        // The mouse is projected onto the plane at the ball's current screen depth, so the drag
        // follows the pointer at the ball's distance from the camera.
        Vector3 vector3 = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 screen = new Vector3(Input.mousePosition.x, Input.mousePosition.y, vector3.z);
        Vector3 vector32 = Camera.main.ScreenToWorldPoint(screen);
        Vector3 vector33;
        // The projected point is offset by +0.15 x and +0.1 y for ZhengMian and by the negatives
        // otherwise; the y offset is discarded when the ball's own height is restored below.
        if (InitGame.instance.tableDir == BallTableDirection.ZhengMian)
        {
            vector33 = new Vector3(vector32.x + 0.15f, vector32.y + 0.1f, vector32.z);
        }
        else
        {
            vector33 = new Vector3(vector32.x - 0.15f, vector32.y - 0.1f, vector32.z);
        }
        // z is clamped between startLayCueBallRight and startLayCueBallLeft and x between
        // startLayCueBallDown and startLayCueBallUp, limiting placement to that zone.
        if (vector33.z > Config.startLayCueBallLeft)
        {
            vector33.z = Config.startLayCueBallLeft;
        }
        if (vector33.z < Config.startLayCueBallRight)
        {
            vector33.z = Config.startLayCueBallRight;
        }
        if (vector33.x > Config.startLayCueBallUp)
        {
            vector33.x = Config.startLayCueBallUp;
        }
        if (vector33.x < Config.startLayCueBallDown)
        {
            vector33.x = Config.startLayCueBallDown;
        }
        vector33 = new Vector3(vector33.x, transform.position.y, vector33.z);
        transform.position = vector33;
    }

    //随意球，全桌子
    private void anyLay()
    {
        // Same projection and offset as startLay, but clamped to the anyLay limits; for ZhengMian
        // a pointer at x 0.2 gives 0.35 before clamping.
        Vector3 vector3 = Camera.main.WorldToScreenPoint(transform.position);
        Vector3 screen = new Vector3(Input.mousePosition.x, Input.mousePosition.y, vector3.z);
        Vector3 vector32 = Camera.main.ScreenToWorldPoint(screen);
        Vector3 vector33;
        if(InitGame.instance.tableDir == BallTableDirection.ZhengMian)
        {
            vector33 = new Vector3(vector32.x + 0.15f, vector32.y + 0.1f, vector32.z);
        }
        else
        {
            vector33 = new Vector3(vector32.x - 0.15f, vector32.y - 0.1f, vector32.z);
        }
        if (vector33.z > Config.anyLayCueBallLeft)
        {
            vector33.z = Config.anyLayCueBallLeft;
        }
        if (vector33.z < Config.anyLayCueBallRight)
        {
            vector33.z = Config.anyLayCueBallRight;
        }
        if (vector33.x > Config.anyLayCueBallUp)
        {
            vector33.x = Config.anyLayCueBallUp;
        }
        if (vector33.x < Config.anyLayCueBallDown)
        {
            vector33.x = Config.anyLayCueBallDown;
        }
        vector33 = new Vector3(vector33.x, transform.position.y, vector33.z);
        if (vector33.x > Config.anyLayCueBallUp)
        {
            vector33.x = Config.anyLayCueBallUp;
        }
        transform.position = vector33;
    }

    private void IsBallOutScene()
    {
        if (this.gameObject.transform.position.x > 1.45f || this.gameObject.transform.position.x < -1.45f
                     || this.gameObject.transform.position.z > 0.75f || this.gameObject.transform.position.z < -0.75f)
        {
            if (ballModel.ballNum == 0)
            {
                transform.position = new Vector3(-1.2f, Config.ballHigh, 0);
                GameFactory.GetInstance().cueObj.transform.position = transform.position;
                gameObject.GetComponent<Ball>().ballModel.angularVertical=0;
                gameObject.GetComponent<Ball>().ballModel.angularHorizontal = 0;
            }
            else
            {
                GameFactory.GetInstance().ballDicRemove.Add(ballModel.ballNum, gameObject);
                GameFactory.GetInstance().ballDic.Remove(ballModel.ballNum);

                transform.position = new Vector3(-1.2f, 0.6f, 0.65f);//落袋后放到D点旁边
                gameObject.transform.GetComponent<Rigidbody>().isKinematic = false;
                gameObject.transform.GetComponent<SphereCollider>().isTrigger = false;
                gameObject.GetComponent<Ball>().ballModel.angularVertical = 0;
                gameObject.GetComponent<Ball>().ballModel.angularHorizontal = 0;
            }
        }
    }
}
