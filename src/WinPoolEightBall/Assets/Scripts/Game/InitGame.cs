/*
 * Sets up and runs an eight-ball pool scene in Unity. Awake reads saved settings into the shared
 * GameFactory singleton, optionally opens the SmartFox connection, and builds the balls, table
 * reference and cue, in that order, because the cue is placed using balls 0 and 8. Update then
 * watches for the end of each shot, drives the turn-timer bars, and turns mouse drags into cue
 * rotation or orbiting of a free camera. Almost all state lives in GameFactory: ballDic, keyed by
 * ball number, and playMode/playerType steer every branch. The public helpers (cue nudging, camera
 * tweens, toasts, title bars, debug log files) are called from outside to change that shared
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class InitGame : MonoBehaviour
{

    /// <summary>
    /// Scratch reference reused by createBall for each racked ball it instantiates.
    /// </summary>
    private GameObject obj;
    [HideInInspector]
    public Quaternion clubRota = Quaternion.identity;
    /// <summary>
    /// Last pointer x used as the start of the next per-frame drag delta; it is overwritten every
    /// frame while the button is held, so rotation follows the movement since the last frame rather
    /// than since the press.
    /// </summary>
    public float downMouse;
    /// <summary>
    /// Same as downMouse but with y as well, so the ChooseBall aiming can compare horizontal and
    /// vertical movement.
    /// </summary>
    public Vector2 downMouseVector2;
    float downMouse_x;
    float downMouse_y;
    /// <summary>
    /// Hit result and ray for the UI camera raycast that decides whether the pointer is over a UI
    /// element.
    /// </summary>
    RaycastHit objhit;
    Ray _ray;

    /// <summary>
    /// Hit result and ray for the main camera raycast used to tap a ball on the table.
    /// </summary>
    RaycastHit objhit3D;
    Ray _ray3D;
    public UILabel textMessage;
    /// <summary>
    /// One-second throttle for refreshing the turn-timer progress bar in Update.
    /// </summary>
    float strikeTime = 1;
    /// <summary>
    /// Seconds left until the next SmartFox heartbeat; FixedUpdate counts it down and resets it to
    /// 3.
    /// </summary>
    float socketHeartTime = 3;
    float attackTime = 0.5f;
    Quaternion attackRota = Quaternion.identity;

    /// <summary>
    /// Pivot placed on a tapped ball; rotating it about Y swings its child lookCamera around that
    /// ball.
    /// </summary>
    GameObject lookBallObj;
    /// <summary>
    /// Child of lookBallObj whose world position the main camera copies in Watch mode.
    /// </summary>
    GameObject lookCamera;

    /// <summary>
    /// Screen x at mouse press; at release it becomes press minus release, so tap detection can
    /// measure drag distance.
    /// </summary>
    private float downPos;
    [HideInInspector]
    public BallTableDirection tableDir;
    /// <summary>
    /// Set in Awake so other scripts can reach this component; the last instance to wake wins.
    /// </summary>
    public static InitGame instance;
    int num = 0;
    private GameObject before;
    private GameObject after;
    void Awake()
    {
        // Must run first so code called during the rest of Awake can already use
        // InitGame.instance.
        instance = this;

        //设置服务器为本地或者远程
        GameFactory.GetInstance().gameTest = false;

        //游戏日志是否开启
        GameFactory.GetInstance().testLog = false;
        // The debug log files are deleted on every launch, so SaveFile and SaveFileTongBu start
        // from empty files.
        RemoveFile(Application.persistentDataPath, "GameBug.txt");
        //规则日志
        RemoveFile(Application.persistentDataPath, "Rule.txt");
        // Styles the debug text label that Update fills when gameTest is on.
        textMessage.color = Color.white;
        textMessage.fontSize = 15;

        // initGame has to come before any read of playerModel, gamePlayModel or gameUI below.
        GameFactory.GetInstance().initGame();
        // A SmartFox connection is opened only when a user name is present and no network login is
        // already marked.
        if (!GameFactory.GetInstance().playerModel.gameUserName.Equals(string.Empty))
        {
            if (!GameFactory.GetInstance().gamePlayModel.loginNetWork)
            {
                SmartFox.smartInit();
                SmartFox.smartConnect();
            }
        }
        // The download singleton must exist before loadHead calls AsyncImageDownload.Instance.
        AsyncImageDownload.CreateSingleton();
        // Balls, table and cue are built here; the cue needs ballDic entries 0 and 8 to exist.
        initPoolEight();
        // In Free play the player starts straight in the aiming mode.
        if (GameFactory.GetInstance().playerType == PlayerType.Free)
        {
            GameFactory.GetInstance().playMode = PlayMode.ChooseBall;
        }
        // Copies the saved hand, club and cue preferences into GameFactory, then makes the
        // settings-panel toggles match them.
        GameFactory.GetInstance().operationHand = GameStatus.getHand();
        GameFactory.GetInstance().clubType = GameStatus.getUseClub();
        GameFactory.GetInstance().useCue = GameStatus.getUseCue();
        // Settings panel that holds the three toggle groups set below.
        Transform gobj = GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").FindChild("BombBox").FindChild("SetUp_Sprite");
        // Any value other than "left" is treated as right-handed.
        if (GameStatus.getHand() == "left")
        {
            gobj.FindChild("Toggle_1").FindChild("Toggle_Left").GetComponent<UIToggle>().value = true;
            gobj.FindChild("Toggle_1").FindChild("Toggle_Right").GetComponent<UIToggle>().value = false;
            GameFactory.GetInstance().gameUI.GetComponent<GameUI>().leftHand();
        }
        else
        {
            gobj.FindChild("Toggle_1").FindChild("Toggle_Left").GetComponent<UIToggle>().value = false;
            gobj.FindChild("Toggle_1").FindChild("Toggle_Right").GetComponent<UIToggle>().value = true;
            GameFactory.GetInstance().gameUI.GetComponent<GameUI>().rightHand();
        }
        // A saved value of 0 selects Toggle_Nine; any other value selects Toggle_Snooker.
        if (GameStatus.getUseClub() == 0)
        {

            gobj.FindChild("Toggle_2").FindChild("Toggle_Nine").GetComponent<UIToggle>().value = true;
            gobj.FindChild("Toggle_2").FindChild("Toggle_Snooker").GetComponent<UIToggle>().value = false;
        }
        else
        {
            gobj.FindChild("Toggle_2").FindChild("Toggle_Nine").GetComponent<UIToggle>().value = false;
            gobj.FindChild("Toggle_2").FindChild("Toggle_Snooker").GetComponent<UIToggle>().value = true;
        }
        // A saved value of 0 selects Toggle_Amateur; any other value selects Toggle_Major.
        if (GameStatus.getUseCue() == 0)
        {

            gobj.FindChild("Toggle_3").FindChild("Toggle_Amateur").GetComponent<UIToggle>().value = true;
            gobj.FindChild("Toggle_3").FindChild("Toggle_Major").GetComponent<UIToggle>().value = false;
        }
        else
        {
            gobj.FindChild("Toggle_3").FindChild("Toggle_Amateur").GetComponent<UIToggle>().value = false;
            gobj.FindChild("Toggle_3").FindChild("Toggle_Major").GetComponent<UIToggle>().value = true;
        }
        // Creates the orbit rig used by ball taps and Watch-mode dragging in Update.
        InitCameraFollow();
    }

    void Start()
    {

    }


    /// <summary>
    /// Builds the two-object rig: lookCamera sits 1.75 units back along -X and 0.5 up from the
    /// pivot, so rotating the pivot orbits that point around whatever the pivot is moved onto.
    /// </summary>
    void InitCameraFollow()
    {
        lookBallObj = new GameObject("lookBallObj");
        lookCamera = new GameObject("lookCamera");
        lookCamera.transform.parent = lookBallObj.transform;
        lookCamera.transform.localPosition = new Vector3(-1.75f, 0.5f, 0);
    }
    /// <summary>
    /// 游戏重玩
    /// </summary>
    public void reStart()
    {
        // Puts every ball back before the camera and cue are reset; the balls themselves are
        // reused, not recreated.
        initPoolEightBall();
        GameFactory.GetInstance().expressionBool = false;

        GameFactory.GetInstance().onClickObj.GetComponent<OnClick>().lookButton();
        GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().chooseCamera();
        GameFactory.GetInstance().playerModel.sort = PoolEightBallSort.Null;
        GameFactory.GetInstance().playerModelAnother.sort = PoolEightBallSort.Null;
        GameFactory.GetInstance().gamePlayModel.serveCueBall = false;
        // 30 is the denominator of the turn-timer bars in Update, so a player roundTime of 15
        // shows a half-full bar.
        GameFactory.GetInstance().gamePlayModel.roundTime = 30;
        GameFactory.GetInstance().gamePlayModel.my_win = 0;
        GameFactory.GetInstance().gamePlayModel.other_win = 0;
        GameFactory.GetInstance().cueObj.SetActive(false);
    }

    /// <summary>
    /// Order matters: initCue reads ballDic[0] and ballDic[8], which createPoolEightBall adds.
    /// </summary>
    public void initPoolEight()
    {
        createPoolEightBall();
        initPoolEightTable();
        initCue();
    }

    /// <summary>
    /// 创建台球
    /// </summary>
    void createPoolEightBall()
    {

        // Cue ball (key 0) starts at x -0.65 on the table's centre line; its start position is
        // saved in ballModel so initPoolEightBall can return it there.
        GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Ball/PoolEight/Ball0"));
        obj.transform.position = new Vector3(-0.65f, Config.ballHigh, 0);
        obj.transform.GetComponent<Ball>().ballModel.ballType = PoolEightBallSort.CueBall;
        obj.transform.GetComponent<Ball>().ballModel.ballNum = 0;
        obj.transform.GetComponent<Ball>().ballModel.initX = -0.65f;
        obj.transform.GetComponent<Ball>().ballModel.initY = Config.ballHigh;
        obj.transform.GetComponent<Ball>().ballModel.initZ = 0;
        GameFactory.GetInstance().ballDic.Add(0, obj);

        // The 8-ball (key 8) sits at x 0.75, z 0, the middle of the rack's third row.
        obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Ball/PoolEight/Ball8"));
        obj.transform.position = new Vector3(0.75f, Config.ballHigh, 0);
        obj.transform.GetComponent<Ball>().ballModel.ballType = PoolEightBallSort.BlackEight;
        obj.transform.GetComponent<Ball>().ballModel.ballNum = 8;
        obj.transform.GetComponent<Ball>().ballModel.initX = 0.75f;
        obj.transform.GetComponent<Ball>().ballModel.initY = Config.ballHigh;
        obj.transform.GetComponent<Ball>().ballModel.initZ = 0;
        GameFactory.GetInstance().ballDic.Add(8, obj);

        // Solids 1-7 and stripes 9-15; each list is handed to createBall seven times, which
        // empties it and fills the other 14 rack spots.
        List<int> ball1 = new List<int> { 1, 2, 3, 4, 5, 6, 7 };
        List<int> ball2 = new List<int> { 9, 10, 11, 12, 13, 14, 15 };

        // Rack rows run from x 0.65 (1 ball) to 0.85 (5 balls), 0.05 apart, with balls about 0.058
        // apart across each row; e.g. row 2 uses z ±0.029 and row 3 uses z ±0.0575 around the
        // 8-ball at 0.
        ball1 = createBall(ball1, 0.65f, 0);
        // ballDic.Add throws on a key already present, so this method can run only once per
        // ballDic; reStart reuses the balls through initPoolEightBall instead.
        ball2 = createBall(ball2, 0.7f, -0.029f);
        ball1 = createBall(ball1, 0.7f, 0.029f);
        ball1 = createBall(ball1, 0.75f, -0.0575f);
        ball2 = createBall(ball2, 0.75f, 0.0575f);
        ball2 = createBall(ball2, 0.8f, -0.087f);
        ball1 = createBall(ball1, 0.8f, -0.029f);
        ball2 = createBall(ball2, 0.8f, 0.029f);
        ball1 = createBall(ball1, 0.8f, 0.087f);
        ball1 = createBall(ball1, 0.85f, -0.116f);
        ball2 = createBall(ball2, 0.85f, -0.0575f);
        ball2 = createBall(ball2, 0.85f, 0);
        ball1 = createBall(ball1, 0.85f, 0.0575f);
        ball2 = createBall(ball2, 0.85f, 0.116f);

    }

    /// <summary>
    /// Since index ends up 0, each call takes the first number left, places that ball at (x,
    /// ballHigh, z) with a random orientation, registers it in ballDic and returns the shortened
    /// list. For example, the first solid call places ball 1 at the apex (0.65, 0) and returns
    /// {2..7}.
    /// </summary>
    List<int> createBall(List<int> list, float x, float z)
    {
        int index = UnityEngine.Random.Range(0, list.Count);
        index = 0;
        obj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Ball/PoolEight/Ball" + list[index]));
        obj.transform.position = new Vector3(x, Config.ballHigh, z);
        obj.transform.rotation = Quaternion.Euler(new Vector3(UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360)));

        // Numbers 9 and up are stripes, the rest are solids; 8 never reaches here because it is
        // placed separately.
        if (list[index] >= 9)
        {
            obj.transform.GetComponent<Ball>().ballModel.ballType = PoolEightBallSort.StripeBall;
        }
        else
        {
            obj.transform.GetComponent<Ball>().ballModel.ballType = PoolEightBallSort.SolidBall;
        }

        obj.transform.GetComponent<Ball>().ballModel.ballNum = list[index];
        obj.transform.GetComponent<Ball>().ballModel.initX = x;
        obj.transform.GetComponent<Ball>().ballModel.initY = Config.ballHigh;
        obj.transform.GetComponent<Ball>().ballModel.initZ = z;
        GameFactory.GetInstance().ballDic.Add(list[index], obj);
        // Removing the used number is what lets the next call on this list place the next ball.
        list.RemoveAt(index);
        return list;
    }

    /// <summary>
    /// Returns every ball to its saved start position at rest. The first loop folds balls parked in
    /// ballDicRemove back into ballDic so the reset loop covers them too; a key already in ballDic
    /// would make Add throw.
    /// </summary>
    public void initPoolEightBall()
    {
        //删除开球休息中掉的球
        foreach (int b in GameFactory.GetInstance().ballDicRemove.Keys)
        {
            GameFactory.GetInstance().ballDic.Add(b, GameFactory.GetInstance().ballDicRemove[b]);
        }
        // Cleared only after the copy, because the loop reads it.
        GameFactory.GetInstance().ballDicRemove.Clear();


        //台球归位
        foreach (GameObject ballObj in GameFactory.GetInstance().ballDic.Values)
        {
            // Clears trigger bookkeeping so contacts from the previous game don't carry over.
            ballObj.transform.GetComponent<BallTrigger>().ballTigger.Clear();

            // Kinematic with a trigger collider means the ball is not moved by physics; the tap
            // check in Update also requires a kinematic body.
            ballObj.transform.GetComponent<Rigidbody>().isKinematic = true;
            ballObj.transform.GetComponent<SphereCollider>().isTrigger = true;

            ballObj.transform.GetComponent<BallTrigger>().enterTrigger.Clear();
            ballObj.transform.GetComponent<BallTrigger>().enter = false;
            BallModel ballModel = ballObj.transform.GetComponent<Ball>().ballModel;
            // Zeroing the line and spin values makes Formula.lineSpeed report zero, so Update's
            // end-of-shot check sees the ball as stopped.
            ballModel.lineDirection = Vector3.zero;
            ballModel.angularHorizontal = 0;
            ballModel.angularVertical = 0;
            ballModel.angularSpeed = 0;

            ballObj.transform.position = new Vector3(ballModel.initX, ballModel.initY, ballModel.initZ);
        }
    }

    void initPoolEightTable()
    {
        // Table is found by tag; cueShow later reads its CenterPoint child.
        GameFactory.GetInstance().table = GameObject.FindGameObjectWithTag("PoolEightTable");

    }



    /// <summary>
    /// 开局到选球视角
    /// </summary>
    public void initPoolEightCamera()
    {
        // Sets the opening overview pose at once, without a tween, and enters Watch mode.
        GameFactory.GetInstance().playMode = PlayMode.Watch;
        Camera.main.transform.position = new Vector3(Config.startNewLayPosX, Config.startNewLayPosY, Config.startNewLayPosZ);
        tableDir = BallTableDirection.ZhengMian;
        Camera.main.transform.rotation = Quaternion.Euler(new Vector3(Config.startNewLayRotX, Config.startNewLayRotY, Config.startNewLayRotZ));
        Camera.main.fieldOfView = Config.fieldView;

    }





    /// <summary>
    /// 创建球杆
    /// </summary>
    public void initCue()
    {
        // Cue starts on the cue ball and aimed at the 8-ball. After LookAt, the yaw is shifted a
        // further -90 degrees, the same adjustment cueShow uses.
        GameFactory.GetInstance().cueObj = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/QiuGan"));
        GameFactory.GetInstance().cueObj.transform.position = GameFactory.GetInstance().ballDic[0].transform.position;
        GameFactory.GetInstance().cueObj.transform.LookAt(GameFactory.GetInstance().ballDic[8].transform);
        GameFactory.GetInstance().cueObj.transform.rotation = Quaternion.Euler(GameFactory.GetInstance().cueObj.transform.localEulerAngles.x, GameFactory.GetInstance().cueObj.transform.localEulerAngles.y - 90f, GameFactory.GetInstance().cueObj.transform.localEulerAngles.z);
        GameFactory.GetInstance().cueInitBool = true;

        // Camera follow is triggered once the cue exists; the cue then stays hidden until cueShow.
        Camera.main.transform.GetComponent<FollowTarget>().SceneMove();

        GameFactory.GetInstance().cueObj.SetActive(false);
    }




    /// <summary>
    /// Sends a SmartFox heartbeat about every 3 seconds of fixed time, but only while
    /// gamePlayModel.loginNetWork is true; the timer pauses otherwise.
    /// </summary>
    void FixedUpdate()
    {

        if (GameFactory.GetInstance().gamePlayModel.loginNetWork)
        {

            if (socketHeartTime <= 0)
            {

                socketHeartTime = 3f;
                
                num++;
                
                SmartFox.smartHeart();

            }
            else
            {
                socketHeartTime -= Time.fixedDeltaTime;
            }
        }
    }



    void Update()
    {
        // The debug label shows GameFactory.OnGUI only while gameTest is on; Awake sets it off.
        if (GameFactory.GetInstance().gameTest)
        {
            textMessage.text = GameFactory.GetInstance().OnGUI;
        }
        // The Batter branch watches for the end of this player's shot and drives the local timer
        // bar. The Match branch drives the opponent's bar. The Free branch ends offline shots.
        if (GameFactory.GetInstance().playerType == PlayerType.Batter)
        {

            if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall)
            {
                if (GameFactory.GetInstance().cueObj != null)
                {
                    // A hidden cue during StrikeBall means the shot is in progress; the shot ends
                    // on the first frame where no ball in ballDic has a line speed above zero.
                    if (!GameFactory.GetInstance().cueObj.activeSelf)
                    {
                        bool ballRollingBool = true;
                        foreach (GameObject obj in GameFactory.GetInstance().ballDic.Values)
                        {
                            BallModel model = obj.transform.GetComponent<Ball>().ballModel;
                            if (Formula.lineSpeed(model.lineDirection) > 0)
                            {
                                ballRollingBool = false;
                            }

                        }
                        if (ballRollingBool)
                        {
                            GameFactory.GetInstance().gamePlayModel.ballRollingBool = false;
                            // Leaving StrikeBall means this block runs once per shot; putBlackBall
                            // is cleared 0.3 s later and pot.EndStrike handles the rest.
                            GameFactory.GetInstance().playMode = PlayMode.Null;

                            StartCoroutine(waitPutBlackBall());

                            GameFactory.GetInstance().pot.EndStrike();

                        }
                    }
                }
            }
            // Refreshes the bar once per second rather than every frame; for example
            // playerModel.roundTime 12 over gamePlayModel.roundTime 30 gives 0.4.
            if (strikeTime <= 0)
            {
                strikeTime = 1;
                //出杆的倒记时
                GameObject mytitle = GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").FindChild("Match_Title").gameObject;
                mytitle.transform.FindChild("MyData").FindChild("TimeProgress").GetComponent<UIProgressBar>().value = (float)GameFactory.GetInstance().playerModel.roundTime / (float)GameFactory.GetInstance().gamePlayModel.roundTime;
            }
            else
            {

                strikeTime -= Time.deltaTime;
            }
        }
        else if (GameFactory.GetInstance().playerType == PlayerType.Match)
        {
            if (strikeTime <= 0)
            {
                strikeTime = 1;
                //出杆的倒记时
                GameObject mytitle = GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").FindChild("Match_Title").gameObject;
                // Same refresh as above, but for the opponent's bar and roundTime.
                mytitle.transform.FindChild("OtherData").FindChild("TimeProgress").GetComponent<UIProgressBar>().value = (float)GameFactory.GetInstance().playerModelAnother.roundTime / (float)GameFactory.GetInstance().gamePlayModel.roundTime;
            }
            else
            {

                strikeTime -= Time.deltaTime;
            }
        }
        else if (GameFactory.GetInstance().playerType == PlayerType.Free)
        {
            if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall)
            {
                if (GameFactory.GetInstance().cueObj != null)
                {
                    if (!GameFactory.GetInstance().cueObj.activeSelf)
                    {
                        // In Free play a moving cue ball keeps the shot alive only if it has not
                        // been potted (cueBallHole false). A potted cue ball that is still moving
                        // doesn't delay the end of the shot.
                        bool ballRollingBool = true;
                        foreach (GameObject obj in GameFactory.GetInstance().ballDic.Values)
                        {
                            BallModel model = obj.transform.GetComponent<Ball>().ballModel;
                            if (Formula.lineSpeed(model.lineDirection) > 0)
                            {
                                if (model.ballType != PoolEightBallSort.CueBall)
                                {
                                    ballRollingBool = false;
                                }

                            }
                            if (Formula.lineSpeed(model.lineDirection) > 0)
                            {
                                if (model.ballType == PoolEightBallSort.CueBall)
                                {
                                    if (!GameFactory.GetInstance().cueBallHole)
                                    {
                                        ballRollingBool = false;
                                    }
                                }
                            }
                        }

                        if (ballRollingBool)
                        {
                            // Clears the last contact and the spin offsets so the next aim starts
                            // neutral.
                            GameFactory.GetInstance().gamePlayModel.collisionBall = null;
                            GameFactory.GetInstance().gamePlayModel.ballRollingBool = false;
                            GameFactory.GetInstance().rotateBallPos = Vector3.zero;
                            GameFactory.GetInstance().gameUI.GetComponent<RotateBall>().rotateBall = Vector3.zero;
                            GameFactory.GetInstance().playMode = PlayMode.ChooseBall;
                            // The delay for waitLookBall: 1 s when the cue ball was potted, 0
                            // otherwise. A cue ball still in play has its resting position saved
                            // in beforeCueBall first.
                            float flag = 0f;
                            if (GameFactory.GetInstance().cueBallHole)
                            {
                                flag = 1.0f;
                            }
                            else
                            {
                                GameFactory.GetInstance().ballDic[0].GetComponent<Ball>().beforeCueBall = GameFactory.GetInstance().ballDic[0].transform.position;
                            }
                            StartCoroutine(waitLookBall(flag));
                        }
                    }
                }
            }

        }
        // Turn-end checks above still run for novices, but all pointer aiming and camera control
        // below is skipped.
        if (GameFactory.GetInstance().isNovice)
        {
            return;
        }
        // Tapping a resting ball switches to Watch mode and moves the orbit rig onto it. This only
        // runs while the cue is shown and isReadHit is off.
        if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall || GameFactory.GetInstance().playMode == PlayMode.Watch)
        {
            if (!GameFactory.GetInstance().cueObj.activeSelf)
            {
                return;
            }
            if (GameFactory.GetInstance().isReadHit)
            {
                return;
            }
            _ray3D = Camera.main.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall || GameFactory.GetInstance().playMode == PlayMode.Watch)
            {
                if (Physics.Raycast(_ray3D, out objhit3D))
                {

                    if (Input.GetMouseButtonDown(0))
                    {

                        downPos = Input.mousePosition.x;
                    }
                    if (Input.GetMouseButtonUp(0))
                    {

                        // downPos becomes press x minus release x. A release within 3 pixels
                        // horizontally counts as a tap; for example press 200, release 201.5 gives
                        // |−1.5| < 3.
                        downPos -= Input.mousePosition.x;
                        if (Mathf.Abs(downPos) < 3)
                        {

                            if (objhit3D.transform.name == "Trigger")
                            {

                                // Only a ball whose parent Rigidbody is kinematic, meaning at
                                // rest, can be picked for viewing.
                                if (objhit3D.transform.parent.GetComponent<Rigidbody>().isKinematic)
                                {
                                    GameFactory.GetInstance().playMode = PlayMode.Watch;

                                    if (objhit3D.transform.gameObject.activeSelf)
                                    {
                                        lookBallObj.transform.position = objhit3D.transform.position;
                                        Camera.main.transform.position = lookCamera.transform.position;
                                        Camera.main.transform.LookAt(lookBallObj.transform);


                                    }
                                    // Hides the shot buttons while viewing a ball.
                                    OnClick.instance.readHit_Button.SetActive(false);
                                    OnClick.instance.rotate_Button.SetActive(false);
                                    OnClick.instance.Expression_Button.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
        }

        // Cue aiming by drag, skipped while pickUp is set or while isReadHit is on.
        if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall || GameFactory.GetInstance().playMode == PlayMode.ChooseBall)
        {
            if (!GameFactory.GetInstance().pickUp)
            {
                if (GameFactory.GetInstance().isReadHit)
                {

                    //不做任何事就是为了屏蔽球杆瞄准
                }
                else
                {
                    bool adjust = true;
                    _ray = GameFactory.GetInstance().UICameraobj.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(_ray, out objhit))
                    {
                        // Layer 5 is Unity's built-in UI layer. A pointer over UI only refreshes
                        // the drag origin and blocks cue rotation for this frame.
                        if (objhit.collider.gameObject.layer == 5)
                        {
                            downMouse = Input.mousePosition.x;
                            downMouseVector2 = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                            adjust = false;

                        }
                        else
                        {


                        }
                    }
                    else
                    {



                    }
                    if (adjust)
                    {

                        if (Input.GetMouseButtonDown(0))
                        {
                            downMouse = Input.mousePosition.x;
                            downMouseVector2 = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                            downMouse_x = Input.mousePosition.x;
                            downMouse_y = Input.mousePosition.y;
                        }
                        if (Input.GetMouseButton(0))
                        {
                            if (GameFactory.GetInstance().playerType == PlayerType.Batter || GameFactory.GetInstance().playerType == PlayerType.Free)
                            {
                                if (GameFactory.GetInstance().cueObj.activeSelf)
                                {
                                    GameFactory.GetInstance().adjustCue = true;
                                    if (GameFactory.GetInstance().playMode == PlayMode.ChooseBall)
                                    {
                                        // In ChooseBall, the drag is turned into one signed angle.
                                        // Its sign depends on which screen quadrant around the cue
                                        // ball the pointer is in and on whether horizontal or
                                        // vertical movement dominates. For example, in RightUp a
                                        // 10 px rightward move gives +10, which at 0.02 s per
                                        // frame rotates the cue 10·5·0.02 = 1 degree.
                                        TouchPositionByCueBall flag = touchDirection(Input.mousePosition);
                                        float direction = 0;
                                        switch (flag)
                                        {
                                            case TouchPositionByCueBall.LeftUp:
                                                if (Mathf.Abs(Input.mousePosition.x - downMouseVector2.x) >= Mathf.Abs(Input.mousePosition.y - downMouseVector2.y))
                                                {
                                                    direction = Input.mousePosition.x - downMouseVector2.x;
                                                }
                                                else
                                                {
                                                    direction = Input.mousePosition.y - downMouseVector2.y;
                                                }
                                                break;
                                            case TouchPositionByCueBall.LeftDown:
                                                if (Mathf.Abs(Input.mousePosition.x - downMouseVector2.x) >= Mathf.Abs(Input.mousePosition.y - downMouseVector2.y))
                                                {
                                                    direction = -(Input.mousePosition.x - downMouseVector2.x);
                                                }
                                                else
                                                {
                                                    direction = Input.mousePosition.y - downMouseVector2.y;
                                                }
                                                break;
                                            case TouchPositionByCueBall.RightUp:
                                                if (Mathf.Abs(Input.mousePosition.x - downMouseVector2.x) >= Mathf.Abs(Input.mousePosition.y - downMouseVector2.y))
                                                {
                                                    direction = Input.mousePosition.x - downMouseVector2.x;
                                                }
                                                else
                                                {
                                                    direction = -(Input.mousePosition.y - downMouseVector2.y);
                                                }
                                                break;
                                            case TouchPositionByCueBall.RightDown:
                                                if (Mathf.Abs(Input.mousePosition.x - downMouseVector2.x) >= Mathf.Abs(Input.mousePosition.y - downMouseVector2.y))
                                                {
                                                    direction = -(Input.mousePosition.x - downMouseVector2.x);
                                                }
                                                else
                                                {
                                                    direction = -(Input.mousePosition.y - downMouseVector2.y);
                                                }
                                                break;
                                        }
                                        GameFactory.GetInstance().cueObj.transform.RotateAround(GameFactory.GetInstance().cueObj.GetComponent<CueControl>().target.transform.position, new Vector3(0, 1f, 0), direction * 5 * Time.deltaTime);
                                    }
                                    else if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall)
                                    {
                                        // StrikeBall aiming is much finer and uses horizontal
                                        // movement only: a 40 px move at 0.02 s per frame turns
                                        // 40/8·0.02 = 0.1 degrees.
                                        GameFactory.GetInstance().cueObj.transform.RotateAround(GameFactory.GetInstance().cueObj.GetComponent<CueControl>().target.transform.position, new Vector3(0, 1f, 0), (Input.mousePosition.x - downMouse) * 1f / 8 * Time.deltaTime);
                                    }
                                    // Resetting the origin each frame makes the next frame's delta
                                    // incremental.
                                    downMouse = Input.mousePosition.x;
                                    downMouseVector2 = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                                    downMouse_x = Input.mousePosition.x;
                                    downMouse_y = Input.mousePosition.y;
                                    // The aiming line follows the cue: it points from the cue ball
                                    // to the cue's "Cue" child.
                                    GameFactory.GetInstance().ballDic[0].GetComponent<Line>().direction = GameFactory.GetInstance().cueObj.transform.FindChild("Cue").position - GameFactory.GetInstance().ballDic[0].transform.position;
                                }
                                else
                                {
                                }
                            }
                        }
                    }
                }
            }
        }
        else if (GameFactory.GetInstance().playMode == PlayMode.Watch)
        {
            // In Watch mode a drag orbits the camera around the viewed ball instead of aiming;
            // adjustCue is cleared so the cue is not treated as being aimed.
            if (!GameFactory.GetInstance().pickUp)
            {
                bool adjust = true;
                _ray = GameFactory.GetInstance().UICameraobj.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                _ray3D = Camera.main.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(_ray, out objhit))
                {
                    if (objhit.collider.gameObject.layer == 5)
                    {
                        downMouse = Input.mousePosition.x;
                        adjust = false;

                    }

                }

                if (adjust)
                {

                    if (Input.GetMouseButtonDown(0))
                    {
                        downMouse = Input.mousePosition.x;

                    }
                    if (Input.GetMouseButton(0))
                    {

                        GameFactory.GetInstance().adjustCue = false;
                        Camera.main.transform.position = lookCamera.transform.position;
                        Camera.main.transform.LookAt(lookBallObj.transform);
                        // Each pixel of horizontal drag turns the pivot 10·deltaTime degrees about
                        // Y. The camera copies lookCamera's position before this turn, so it
                        // trails the orbit by one frame.
                        lookBallObj.transform.RotateAround(lookBallObj.transform.position, new Vector3(0, 1f, 0), (Input.mousePosition.x - downMouse) * 10 * Time.deltaTime);
                        downMouse = Input.mousePosition.x;
                    }
                }
            }
        }

    }


    /// <summary>
    /// Only stores the two objects in the before/after fields.
    /// </summary>
    public void cameraMove(GameObject before, GameObject after)
    {
        this.before = before;
        this.after = after;
    }


    /// <summary>
    /// 开局时的视角。
    /// </summary>
    public void chooseCamera()
    {
        // Tweens the camera over Config.itweenTime to the front overview pose set instantly by
        // initPoolEightCamera.
        iTween.MoveTo(Camera.main.gameObject, new Vector3(Config.startNewLayPosX, Config.startNewLayPosY, Config.startNewLayPosZ), Config.itweenTime);
        iTween.RotateTo(Camera.main.gameObject, new Vector3(Config.startNewLayRotX, Config.startNewLayRotY, Config.startNewLayRotZ), Config.itweenTime);
        tableDir = BallTableDirection.ZhengMian;


    }

    /// <summary>
    /// Whichever tableDir holds, the view is picked by the sign of cir, the cue's x minus the cue
    /// ball's x. Below zero, the camera tweens to the front pose (ZhengMian). Otherwise it goes to
    /// the mirrored pose with negated X position and Y rotation (FanMian).
    /// </summary>
    public void matchCamera()
    {
        float cir = GameFactory.GetInstance().cueObj.transform.position.x - GameFactory.GetInstance().ballDic[0].transform.position.x;
        if (tableDir.Equals(BallTableDirection.ZhengMian))
        {
            if (cir < 0)
            {

                iTween.MoveTo(Camera.main.gameObject, new Vector3(Config.startNewLayPosX, Config.startNewLayPosY, Config.startNewLayPosZ), Config.itweenTime);
                iTween.RotateTo(Camera.main.gameObject, new Vector3(Config.startNewLayRotX, Config.startNewLayRotY, Config.startNewLayRotZ), Config.itweenTime);
                tableDir = BallTableDirection.ZhengMian;
            }
            else
            {


                iTween.MoveTo(Camera.main.gameObject, new Vector3(-Config.startNewLayPosX, Config.startNewLayPosY, Config.startNewLayPosZ), Config.itweenTime);
                iTween.RotateTo(Camera.main.gameObject, new Vector3(Config.startNewLayRotX, -Config.startNewLayRotY, Config.startNewLayRotZ), Config.itweenTime);
                tableDir = BallTableDirection.FanMian;
            }
        }
        else
        {
            if (cir < 0)
            {

                iTween.MoveTo(Camera.main.gameObject, new Vector3(Config.startNewLayPosX, Config.startNewLayPosY, Config.startNewLayPosZ), Config.itweenTime);
                iTween.RotateTo(Camera.main.gameObject, new Vector3(Config.startNewLayRotX, Config.startNewLayRotY, Config.startNewLayRotZ), Config.itweenTime);
                tableDir = BallTableDirection.ZhengMian;
            }
            else
            {


                iTween.MoveTo(Camera.main.gameObject, new Vector3(-Config.startNewLayPosX, Config.startNewLayPosY, Config.startNewLayPosZ), Config.itweenTime);
                iTween.RotateTo(Camera.main.gameObject, new Vector3(Config.startNewLayRotX, -Config.startNewLayRotY, Config.startNewLayRotZ), Config.itweenTime);
                tableDir = BallTableDirection.FanMian;
            }
        }
    }

    /// <summary>
    /// Sets a placeholder portrait: playerSex 0 uses the woman texture, 1 the man texture, any
    /// other value leaves the current texture. The player's photo is then requested asynchronously
    /// into the first UITexture found on head or its children.
    /// </summary>
    public void loadHead(PlayerModel playerModel, Transform head)
    {
        if (playerModel.playerSex == 0)
        {
            head.GetComponent<UITexture>().mainTexture = Resources.Load<Texture>("Textures/woman");
        }
        else if (playerModel.playerSex == 1)
        {
            head.GetComponent<UITexture>().mainTexture = Resources.Load<Texture>("Textures/man");

        }

        AsyncImageDownload.Instance.SetAsyncImage(playerModel.playerPhoto, head.GetComponentInChildren<UITexture>());
    }

    /// <summary>
    /// 正常弹出信息
    /// </summary>
    /// <param name="message">Message.</param>
    public void showToast(string message)
    {
        // Messages are queued in toastString; the toast UI is only activated here, not fed
        // directly.
        GameFactory.GetInstance().toastString.Add(message);
        if (!GameFactory.GetInstance().toastUI.activeSelf)
        {
            GameFactory.GetInstance().toastUI.SetActive(true);
        }
    }
    /// <summary>
    /// 匹配成功，显示双方球的属性
    /// </summary>
    public void showBallSort()
    {
        // Only SolidBall and StripeBall change the markers; any other sort, including Null, leaves
        // them as they were. The opponent's marker always shows the other group.
        if (GameFactory.GetInstance().playerModel.sort.Equals(
            PoolEightBallSort.SolidBall))
        {
            //选球成功，双方球色
            Transform my = GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").FindChild("Match_Title");

            my.FindChild("MyData").FindChild("Ball_Sort").gameObject.SetActive(true);

            my.FindChild("MyData").FindChild("Ball_Sort").GetComponent<UISprite>().spriteName = "sort_quan";



            my.FindChild("OtherData").FindChild("Ball_Sort").gameObject.SetActive(true);

            my.FindChild("OtherData").FindChild("Ball_Sort").GetComponent<UISprite>().spriteName = "sort_hua";
        }
        else if (GameFactory.GetInstance().playerModel.sort.Equals(PoolEightBallSort.StripeBall))
        {
            Transform my = GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").FindChild("Match_Title");

            //选球成功，双方球色
            my.FindChild("MyData").FindChild("Ball_Sort").gameObject.SetActive(true);

            my.FindChild("MyData").FindChild("Ball_Sort").GetComponent<UISprite>().spriteName = "sort_hua";



            my.FindChild("OtherData").FindChild("Ball_Sort").gameObject.SetActive(true);

            my.FindChild("OtherData").FindChild("Ball_Sort").GetComponent<UISprite>().spriteName = "sort_quan";
        }

    }

    /// <summary>
    /// Shows the cue on the cue ball, aimed at the table's CenterPoint with the same -90 degree yaw
    /// shift as initCue. It resets the draw-back offset of the Model to zero, applies a -3 degree Z
    /// tilt to the QiuGan child, and points the aiming line along the new cue direction.
    /// </summary>
    public void cueShow()
    {

        GameFactory.GetInstance().cueObj.SetActive(true);
        GameFactory.GetInstance().cueObj.transform.position = GameFactory.GetInstance().ballDic[0].transform.position;
        GameFactory.GetInstance().cueObj.transform.LookAt(GameFactory.GetInstance().table.transform.FindChild("CenterPoint"));
        GameFactory.GetInstance().cueObj.transform.rotation = Quaternion.Euler(GameFactory.GetInstance().cueObj.transform.localEulerAngles.x, GameFactory.GetInstance().cueObj.transform.localEulerAngles.y - 90f, GameFactory.GetInstance().cueObj.transform.localEulerAngles.z);

        GameFactory.GetInstance().cueObj.transform.FindChild("QiuGan").FindChild("QiuGan").FindChild("Model").localPosition = new Vector3(0, 0, 0);

        GameFactory.GetInstance().cueObj.transform.FindChild("QiuGan").localRotation = Quaternion.Euler(0, 0, -3f);
        GameFactory.GetInstance().ballDic[0].GetComponent<Line>().direction = GameFactory.GetInstance().cueObj.transform.FindChild("Cue").position - GameFactory.GetInstance().ballDic[0].transform.position;
    }


    /// <summary>
    /// Moves the cue Model along local x: "forward" adds 0.0075 while x is below -0.05, "afterward"
    /// subtracts 0.01 while x is above -0.25. Any other flag does nothing, and a null flag throws
    /// on Equals. From 0, "forward" does nothing, while "afterward" gives -0.01.
    /// </summary>
    public void cueShift(string flag)
    {
        Transform moX = GameFactory.GetInstance().cueObj.transform.FindChild("QiuGan").FindChild("QiuGan").FindChild("Model");
        if (flag.Equals("forward"))
        {
            if (moX.localPosition.x < -0.05)
            {
                moX.localPosition = new Vector3(moX.localPosition.x + 0.0075f, moX.localPosition.y, moX.localPosition.z);

            }
        }
        else if (flag.Equals("afterward"))
        {
            if (moX.localPosition.x > -0.25f)
            {
                moX.localPosition = new Vector3(moX.localPosition.x - 0.01f, moX.localPosition.y, moX.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Finer version of cueShift: "forward" steps 0.0025 toward the -0.05 limit, "afterward" steps
    /// 0.005 back while x is above -0.1.
    /// </summary>
    public void cueShiftFront(string flag)
    {
        Transform moX = GameFactory.GetInstance().cueObj.transform.FindChild("QiuGan").FindChild("QiuGan").FindChild("Model");
        if (flag.Equals("forward"))
        {
            if (moX.localPosition.x < -0.05)
            {
                moX.localPosition = new Vector3(moX.localPosition.x + 0.0025f, moX.localPosition.y, moX.localPosition.z);

            }
        }
        else if (flag.Equals("afterward"))
        {
            if (moX.localPosition.x > -0.1f)
            {
                moX.localPosition = new Vector3(moX.localPosition.x - 0.005f, moX.localPosition.y, moX.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Coarse stroke motion: "afterward" draws back 0.02 per call while x is above -0.3, and
    /// "forward" thrusts 0.045 per call while x is below -0.015. For example, from -0.3 one forward
    /// call reaches -0.255.
    /// </summary>
    public void cueStrike(string flag)
    {
        Transform moX = GameFactory.GetInstance().cueObj.transform.FindChild("QiuGan").FindChild("QiuGan").FindChild("Model");
        if (flag.Equals("forward"))
        {
            if (moX.localPosition.x < -0.015f)
            {
                moX.localPosition = new Vector3(moX.localPosition.x + 0.045f, moX.localPosition.y, moX.localPosition.z);

            }
        }
        else if (flag.Equals("afterward"))
        {
            if (moX.localPosition.x > -0.3f)
            {
                moX.localPosition = new Vector3(moX.localPosition.x - 0.02f, moX.localPosition.y, moX.localPosition.z);
            }
        }
    }

    /// <summary>
    /// Runs after a Free-play shot ends, waiting 1 s if the cue ball was potted and 0 s otherwise.
    /// A potted cue ball is cleared of its hole flag, made kinematic and a trigger again, moved to
    /// (-1.2, ballHigh, 0) and has its model reset. The cue is then shown and aiming resumes.
    /// </summary>
    IEnumerator waitLookBall(float time)
    {
        yield return new WaitForSeconds(time);
        if (GameFactory.GetInstance().cueBallHole)
        {
            GameFactory.GetInstance().cueBallHole = false;
            GameFactory.GetInstance().ballDic[0].transform.GetComponent<Rigidbody>().isKinematic = true;
            GameFactory.GetInstance().ballDic[0].transform.GetComponent<SphereCollider>().isTrigger = true;
            GameFactory.GetInstance().ballDic[0].transform.position = new Vector3(-1.2f, Config.ballHigh, 0);
            GameFactory.GetInstance().ballDic[0].GetComponent<Ball>().ballModel.initData();

        }
        cueShow();
        GameFactory.GetInstance().playMode = PlayMode.ChooseBall;
    }

    /// <summary>
    /// 手机无信号。
    /// </summary>
    public void cannotConnect()
    {
        // Only turns the no-signal logo on; nothing here turns it off.
        if (!GameFactory.GetInstance().disConnectLogo.activeSelf)
        {
            GameFactory.GetInstance().disConnectLogo.SetActive(true);
        }
    }

    /// <summary>
    /// 改变 动画和倒记时。
    /// </summary>
    public void changeTitleProgress()
    {


        // Whoever matches gamePlayModel.changeUserCode gets a visible timer bar. The local player
        // becomes Batter or Match, which picks the Update branch and the bar it drives. If neither
        // uid matches, both bars are hidden and the local player is set to Match.
        GameObject mytitle = GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").FindChild("Match_Title").gameObject;
        Transform mine = mytitle.transform.FindChild("MyData");
        if (GameFactory.GetInstance().gamePlayModel.changeUserCode.Equals(GameFactory.GetInstance().playerModel.uid))
        {
            mine.FindChild("TimeProgress").gameObject.SetActive(true);
            GameFactory.GetInstance().playerType = PlayerType.Batter;
        }
        else
        {
            mine.FindChild("TimeProgress").gameObject.SetActive(false);
            GameFactory.GetInstance().playerType = PlayerType.Match;
        }

        Transform other = mytitle.transform.FindChild("OtherData");
        if (GameFactory.GetInstance().gamePlayModel.changeUserCode.Equals(GameFactory.GetInstance().playerModelAnother.uid))
        {




            other.FindChild("TimeProgress").gameObject.SetActive(true);




        }
        else
        {

            other.FindChild("TimeProgress").gameObject.SetActive(false);
        }


    }

    /// <summary>
    /// 等待后台数据。
    /// </summary>
    public void showWaitSmartCallBack()
    {
        // These two only toggle the waiting overlay; the activeSelf checks skip redundant
        // SetActive calls.
        if (!GameFactory.GetInstance().waitSmartCallBack.activeSelf)
        {
            GameFactory.GetInstance().waitSmartCallBack.SetActive(true);
        }
    }

    public void hideWaitSmartCallBack()
    {
        if (GameFactory.GetInstance().waitSmartCallBack.activeSelf)
        {
            GameFactory.GetInstance().waitSmartCallBack.SetActive(false);
        }
    }

    /// <summary>
    /// 裁判放回黑八代码
    /// </summary>
    IEnumerator waitPutBlackBall()
    {
        // Clears putBlackBall 0.3 s after the shot-end check starts this coroutine.
        yield return new WaitForSeconds(0.3f);
        GameFactory.GetInstance().gamePlayModel.putBlackBall = false;
    }

    public void ShowClub(Quaternion _rata)
    {
    }

    /// <summary>
    /// Overwrites the named file (append false) with info followed by a line break.
    /// </summary>
    public void CreateFile(string path, string name, string info)
    {
        StreamWriter sw;
        sw = new StreamWriter(path + "//" + name, false);
        sw.WriteLine(info);
        sw.Close();
        sw.Dispose();
    }

    /// <summary>
    /// Writes only when testLog is on, which Awake turns off. Appends to Rule.txt under path,
    /// creating it if needed; the extra "\n" plus WriteLine leaves a blank line after each entry.
    /// </summary>
    public void SaveFile(string path, string name, string info)
    {
        if (!GameFactory.GetInstance().testLog)
        {
            return;
        }
        info += "\n";
        StreamWriter sw;
        FileInfo t = new FileInfo(path + "//" + "Rule.txt");
        if (!t.Exists)
        {
            //如果此文件不存在则创建
            sw = t.CreateText();
        }
        else
        {
            //如果此文件存在则打开
            sw = t.AppendText();
        }
        //以行的形式写入信息
        sw.WriteLine(info);
        //关闭流
        sw.Close();
        //销毁流
        sw.Dispose();

    }

    /// <summary>
    /// Same as SaveFile but writes to the given file name and without the extra blank line.
    /// </summary>
    public void SaveFileTongBu(string path, string name, string info)
    {
        if (!GameFactory.GetInstance().testLog)
        {
            return;
        }
        StreamWriter sw;
        FileInfo t = new FileInfo(path + "//" + name);
        if (!t.Exists)
        {
            //如果此文件不存在则创建
            sw = t.CreateText();
        }
        else
        {
            //如果此文件存在则打开
            sw = t.AppendText();
        }
        //以行的形式写入信息
        sw.WriteLine(info);
        //关闭流
        sw.Close();
        //销毁流
        sw.Dispose();
    }

    /// <summary>
    /// Deletes the file if it exists; Awake uses this to clear the debug logs at startup.
    /// </summary>
    public void RemoveFile(string path, string name)
    {
        FileInfo t = new FileInfo(path + "//" + name);
        if (t.Exists)
        {
            t.Delete();
        }

    }

    /// <summary>
    /// Quadrant of the pointer on screen relative to the cue ball, as worked out by touchDirection.
    /// </summary>
    public enum TouchPositionByCueBall
    {
        LeftUp,
        LeftDown,
        RightUp,
        RightDown,
    }

    /// <summary>
    /// Projects the cue ball to screen space and compares the pointer to it; ties go to the right
    /// or up side. For example, with the cue ball at (400, 300), a touch at (350, 320) gives
    /// LeftUp.
    /// </summary>
    public TouchPositionByCueBall touchDirection(Vector2 touch)
    {
        TouchPositionByCueBall flag = TouchPositionByCueBall.LeftUp;
        Vector3 cameraPos = Camera.main.WorldToScreenPoint(GameFactory.GetInstance().ballDic[0].transform.position);
        if (touch.x >= cameraPos.x)
        {
            if (touch.y >= cameraPos.y)
            {
                flag = TouchPositionByCueBall.RightUp;
            }
            else
            {
                flag = TouchPositionByCueBall.RightDown;
            }
        }
        else
        {
            if (touch.y >= cameraPos.y)
            {
                flag = TouchPositionByCueBall.LeftUp;
            }
            else
            {
                flag = TouchPositionByCueBall.LeftDown;
            }
        }
        return flag;
    }








}
