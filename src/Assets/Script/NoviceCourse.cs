/*
 * Runs the new-player tutorial as a step machine held in noviceType, from First to Twelfth.
 * FixedUpdate starts the course once the player model reports download. It then watches touch
 * input for the steps that need a gesture (a tap on the target ball, a leftward drag of the cue, a
 * rightward drag of the camera) and advances the step when a threshold is crossed. Button
 * callbacks and OnChickEvent advance the steps that need a click, and each one accepts input only
 * at its own step. Every advance sets noviceType and then calls OperationCourse, which rearranges
 * the hint panels in planList and the table for the new step.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class NoviceCourse : MonoBehaviour 
{
    /*
    * 单例
    */
    public static NoviceCourse instance;
    //计划的节点
    private GameObject startBtn;
    private GameObject nextBtn;
    /// <summary>
    /// InitCourse fills this list with this object's direct children in hierarchy order. The code
    /// indexes it from 0 to 8, so at least nine children are needed.
    /// </summary>
    private List<GameObject> planList = new List<GameObject>();
    /// <summary>
    /// Found by name in InitCourse and used to fire the strike at step Eleventh.
    /// </summary>
    private OnClick onChick;

    /*
     * 选球变量
    */
    private Ray ray;
    private RaycastHit objhit;
    /// <summary>
    /// Screen x of the last pointer sample during a drag. Each frame's rotation uses the change
    /// since this value, and then it is reset to the current x.
    /// </summary>
    private float downMouse;

    /*
     * 精细瞄准变量
    */
    private Ray ray3D;
    private RaycastHit objhit3D;

    private Ray _ray3D;
    /// <summary>
    /// Holds the x position at press, and then the press-to-release difference, for the tap test in
    /// step Fifth.
    /// </summary>
    private float downPos;

    //看向目标球的方向
    private GameObject lookBallObj;
    /// <summary>
    /// Both helpers are found by name in Start. In step Fifth, lookBallObj is moved onto the tapped
    /// ball and the main camera is placed at lookCamera and aimed at it. In step Sixth the camera
    /// orbits lookBallObj.
    /// </summary>
    private GameObject lookCamera;
    /// <summary>
    /// Assigned only in step Third when ballDicRemove is empty. Step Ninth relies on it having been
    /// set.
    /// </summary>
    private LineRenderer line;

    /*
     * 新手流程
    */
    [HideInInspector]
    public NoviceCourseType noviceType;

    //结束引导交互
    private bool isStart = false;

	/// <summary>
	/// Registers the singleton and finds the two camera helpers by name, so both objects must exist
	/// in the scene when Start runs.
	/// </summary>
	void Start () 
    {
        instance = this;
        lookBallObj = GameObject.Find("lookBallObj");
        lookCamera = GameObject.Find("lookCamera");
	}

    void FixedUpdate()
    {

        // isStart stops the course from starting more than once. RestBtnEvent clears it to replay
        // the course.
        if (GameFactory.GetInstance().playerModel.download && !isStart)
        { 
            InitCourse();
            isStart = true;
        }

    /*
     * 精细瞄准，点击目标球
    */   
        if (noviceType == NoviceCourseType.Fifth)
        {
            if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall || GameFactory.GetInstance().playMode == PlayMode.Watch)
            {
                // While isReadHit is set, the rest of FixedUpdate is skipped for this frame.
                if (GameFactory.GetInstance().isReadHit)
                {
                    return;
                }
                #region 侦测目标球
                _ray3D = Camera.main.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);

                if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall || GameFactory.GetInstance().playMode == PlayMode.Watch)
                {
                    if (Physics.Raycast(_ray3D, out objhit3D))
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            downPos = Input.mousePosition.x;
                        }

                        // A press and release less than 3 pixels apart horizontally counts as a
                        // tap. Pressing at x 400 and releasing at 402 gives -2, and |-2| < 3
                        // passes; releasing at 410 gives -10 and is ignored.
                        if (Input.GetMouseButtonUp(0))
                        {
                            downPos = downPos - Input.mousePosition.x;
                            if (Mathf.Abs(downPos) < 3f)
                            {

                                // Only a tap on an object named Trigger advances the course to
                                // step Sixth. Any other tap does nothing.
                                if (objhit3D.transform.name == "Trigger")
                                {
                                    GameFactory.GetInstance().playMode = PlayMode.Watch;
                                    if (objhit3D.transform.gameObject.activeSelf)//百分百视野内检测到球
                                    {
                                        lookBallObj.transform.position = objhit3D.transform.position;
                                        Camera.main.transform.position = lookCamera.transform.position;
                                        Camera.main.transform.LookAt(lookBallObj.transform);
                                    }
                                    // Hides these buttons in planList[0] for the observation step.
                                    // Step Eighth shows some of them again.
                                    planList[0].transform.FindChild("LookDown_Button").gameObject.SetActive(false);
                                    planList[0].transform.FindChild("Expression_Button").gameObject.SetActive(false);
                                    planList[0].transform.FindChild("ReadHit_Button").gameObject.SetActive(false);
                                    planList[0].transform.FindChild("Menu_Button").gameObject.SetActive(false);
                                    planList[0].transform.FindChild("Rotate_Button").gameObject.SetActive(false);
                                    noviceType = NoviceCourseType.Sixth;
                                    OperationCourse();
                                }
                            }
                        }
                    }
                }
                #endregion
            }
        }

        if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall || GameFactory.GetInstance().playMode == PlayMode.ChooseBall)//选球阶段
        {
            #region 选球 精细瞄准击球
            // Aiming by drag is active only in steps Third and Eighth. In every other step,
            // FixedUpdate ends here for these two modes.
            if (noviceType != NoviceCourseType.Third && noviceType != NoviceCourseType.Eighth)
            {
                return;
            }
            // Nothing below runs while pickUp is set.
            if (!GameFactory.GetInstance().pickUp)
            {
                bool b = true;
                ray = GameFactory.GetInstance().UICameraobj.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out objhit))
                {
                    // Layer 5 is Unity's built-in UI layer. When the pointer is over UI, downMouse
                    // is reset to the current x and b blocks the drag, so touching a button never
                    // turns the cue.
                    if (objhit.collider.gameObject.layer == 5)
                    {
                        downMouse = Input.mousePosition.x;
                        b = false;
                    }
                }
                if (b)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        downMouse = Input.mousePosition.x;
                    }
                    if (Input.GetMouseButton(0) && GameFactory.GetInstance().cueObj.activeSelf)
                    {
                        GameFactory.GetInstance().adjustCue = true;

                        if (GameFactory.GetInstance().playMode == PlayMode.ChooseBall)
                        {
                            // eulerAngles.y is reported in the range 0 to 360, and a left drag
                            // lowers the cue's yaw. Once the yaw drops under 332.5, the cue is
                            // snapped to exactly 332.5, the aim direction is refreshed and step
                            // Fourth begins, which ends step Third's drag.
                            if (GameFactory.GetInstance().cueObj.transform.rotation.eulerAngles.y < 332.5f)
                            {
                                GameFactory.GetInstance().cueObj.transform.rotation = Quaternion.Euler(0, 332.5f, 0);
                                GameFactory.GetInstance().ballDic[0].GetComponent<Line>().direction = GameFactory.GetInstance().cueObj.transform.FindChild("Cue").position - GameFactory.GetInstance().ballDic[0].transform.position;
                                noviceType = NoviceCourseType.Fourth;
                                OperationCourse();
                                return;
                            }
                            float f = Input.mousePosition.x - downMouse;

                            // Only leftward motion turns the cue here, at 8 degrees per pixel per
                            // second. A 10-pixel move in a 0.02 s step gives -10 * 8 * 0.02, which
                            // is -1.6 degrees.
                            if (f < 0)
                            {
                                GameFactory.GetInstance().cueObj.transform.RotateAround(GameFactory.GetInstance().cueObj.GetComponent<CueControl>().target.transform.position, new Vector3(0, 1, 0), f * 8f * Time.deltaTime);
                            }

                        }
                        else if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall)
                        {
                            if (GameFactory.GetInstance().isReadHit)
                            {
                                return;
                            }
                            // In step Eighth the drag continues until the yaw falls below 331.5,
                            // one degree past step Third's stop, and then step Ninth begins.
                            if (GameFactory.GetInstance().cueObj.transform.rotation.eulerAngles.y < 331.5f)
                            {
                                noviceType = NoviceCourseType.Ninth;
                                OperationCourse();
                                return;
                            }
                            // Fine aim turns the cue by one sixth of a degree per pixel per
                            // second, in either direction. A move of -30 pixels over 0.02 s gives
                            // -0.1 degrees.
                            GameFactory.GetInstance().cueObj.transform.RotateAround(GameFactory.GetInstance().cueObj.GetComponent<CueControl>().target.transform.position, new Vector3(0, 1, 0), (Input.mousePosition.x - downMouse) * 1f / 6f * Time.deltaTime);
                        }
                        // Resetting downMouse makes the next frame use only the new motion, so
                        // rotation follows drag speed rather than the distance from the press.
                        downMouse = Input.mousePosition.x;
                        // Line's direction is recomputed from the cue ball to the cue's Cue child
                        // after every turn.
                        GameFactory.GetInstance().ballDic[0].GetComponent<Line>().direction = GameFactory.GetInstance().cueObj.transform.FindChild("Cue").position - GameFactory.GetInstance().ballDic[0].transform.position;
                    }

                }
            }
            #endregion
        }
        else if (GameFactory.GetInstance().playMode == PlayMode.Watch)//观察阶段
        {
            #region 目标球观察视角
            if (noviceType != NoviceCourseType.Sixth)
            {
                return;
            }
            // Once the orbiting camera passes x 2.18, the observation is complete and step Seventh
            // begins.
            if (Camera.main.transform.position.x > 2.18f)
            {
                noviceType = NoviceCourseType.Seventh;
                OperationCourse();
                return;
            }
            if (!GameFactory.GetInstance().pickUp)
            {
                bool b = true;
                ray = GameFactory.GetInstance().UICameraobj.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                ray3D = Camera.main.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out objhit))
                {
                    if (objhit.collider.gameObject.layer == 5)
                    {
                        downMouse = Input.mousePosition.x;
                        b = false;
                    }
                }
                if (b)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        downMouse = Input.mousePosition.x;
                    }
                    if (Input.GetMouseButton(0))
                    {
                        GameFactory.GetInstance().adjustCue = false;

                        float f = Input.mousePosition.x - downMouse;
                        // Only rightward motion orbits the camera around lookBallObj, at 30
                        // degrees per pixel per second. Five pixels in 0.02 s turns it 3 degrees.
                        if (f > 0)
                        {
                            Camera.main.transform.RotateAround(lookBallObj.transform.position, new Vector3(0, 1, 0), f * 30f * Time.deltaTime);
                        }
                        downMouse = Input.mousePosition.x;

                    }
                }
            }
            #endregion
        }

    }

    /*
     * 初始化新手流程
    */
    private void InitCourse()
    {
        // Resets the step to First and hides every child. It then shows planList[0], which holds
        // the control buttons, along with the welcome panel planList[1] and planList[8].
        isStart = true;
        GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().chooseCamera();
        noviceType = NoviceCourseType.First;
        // Children are appended and the list is never cleared. On a replay planList grows, but
        // indices 0 to 8 still point at the same children as on the first run.
        foreach (Transform t in transform)
        {
            t.gameObject.SetActive(false);
            planList.Add(t.gameObject);
        }
        planList[0].GetComponent<RotateBall>().rotateBall = Vector3.zero;
        planList[0].SetActive(true);
        planList[1].SetActive(true);
        planList[1].transform.FindChild("bombbox_Sprite").FindChild("Label").GetComponent<UILabel>().text = "[fffc00]" + GameFactory.GetInstance().playerModel.playerName + "[-]，终于把您盼来了!在去虐菜之前，请先随我熟悉游戏操作。";
        startBtn = planList[1].transform.FindChild("StartButton").gameObject;
        // The start button's click leads to StartBtnEvent, which opens step Second.
        EventDelegate.Add(startBtn.GetComponent<UIButton>().onClick, StartBtnEvent);
        onChick = GameObject.Find("OnClick").GetComponent<OnClick>();
        planList[8].SetActive(true);
        planList[8].transform.localPosition = new Vector3(-250, 10, 0);
    }

    /*
     * 开始按钮
    */
    private void StartBtnEvent()
    {
        // Swaps the welcome panel for planList[2] and hooks that panel's Next button to
        // NextBtnEvent.
        noviceType = NoviceCourseType.Second;
        planList[1].SetActive(false);
        planList[2].SetActive(true);
        planList[8].transform.localPosition = new Vector3(-250, 58, 0);
        nextBtn = planList[2].transform.FindChild("NextButton").gameObject;
        EventDelegate.Add(nextBtn.GetComponent<UIButton>().onClick, NextBtnEvent);
    }

    /*
     * 继续按钮
    */
    private void NextBtnEvent()
    {
        // Enters step Third. It shows the left-swipe hint in planList[3] with the left-hand
        // pointer, shows the controls in planList[0] and hides planList[8]. It also puts the game
        // into free ChooseBall mode with jiasaiBool off before OperationCourse lays out the table.
        noviceType = NoviceCourseType.Third;
        planList[2].SetActive(false);
        planList[3].SetActive(true);
        planList[3].transform.FindChild("bombbox").FindChild("Label").GetComponent<UILabel>().text = "[fffc00]向左滑动[-]，将[fffc00]瞄准线[-]移动到指定位置。";
        planList[3].transform.FindChild("bombbox").localPosition = new Vector3(-3, -124, 0);
        planList[3].transform.FindChild("bombbox").FindChild("sanjiao_Sprite").localPosition = new Vector3(0, 102, 0);
        planList[3].transform.FindChild("bombbox").FindChild("sanjiao_Sprite").eulerAngles = new Vector3(180, 0, 0);
        planList[3].transform.FindChild("hand").gameObject.SetActive(true);
        planList[3].transform.FindChild("hand_R").gameObject.SetActive(false);
        planList[3].transform.FindChild("arrow").transform.localPosition = new Vector3(-16, 200, 0);
        planList[0].SetActive(true);
        planList[8].SetActive(false);
        GameFactory.GetInstance().playerType = PlayerType.Free;
        GameFactory.GetInstance().playMode = PlayMode.ChooseBall;
        GameFactory.GetInstance().gamePlayModel.jiasaiBool = false;
        OperationCourse();
    }

    /*
     * 操作流程控制
    */
    public void OperationCourse()
    {
        // Each case only sets up the UI and table for the step already stored in noviceType, so
        // callers must assign noviceType first. First and Second have no case here and do nothing.
        switch (noviceType)
        {
            case NoviceCourseType.Third:
                {
                    #region 设定选球阶段球局帮助
                    GameFactory.GetInstance().gamePlayModel.gameMode = "0";
                    // When ballDicRemove is empty, every ball except 0 and 15 is hidden along with
                    // its shadow, the cue ball and ball 15 go to fixed spots, and Line1 is drawn
                    // between them. Otherwise ball 15 moves back from ballDicRemove into ballDic,
                    // which requires key 15 to be in ballDicRemove and absent from ballDic.
                    if (GameFactory.GetInstance().ballDicRemove.Count < 1)
                    {
                        foreach (KeyValuePair<int, GameObject> k in GameFactory.GetInstance().ballDic)
                        {
                            if (k.Key == 0)
                            {
                                k.Value.transform.position = new Vector3(0.132f, Config.ballHigh, -0.15f);
                                line = GameFactory.GetInstance().ballDic[0].transform.FindChild("Line1").GetComponent<LineRenderer>();
                                line.enabled = true;
                                line.SetPosition(0, k.Value.transform.position);
                                line.SetPosition(1, new Vector3(0.88f, Config.ballHigh, 0.272f + 0.0f));
                            }
                            if (k.Key == 15)
                            {
                                k.Value.transform.position = new Vector3(0.88f, Config.ballHigh, 0.272f + 0.0f);
                            }
                            if (k.Key != 0 && k.Key != 15)
                            {
                                k.Value.SetActive(false);
                                k.Value.GetComponent<Ball>().ballShadow.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        GameFactory.GetInstance().ballDic.Add(15, GameFactory.GetInstance().ballDicRemove[15]);
                        GameFactory.GetInstance().ballDicRemove.Clear();
                        GameFactory.GetInstance().ballDic[0].transform.position = new Vector3(0.132f, Config.ballHigh, -0.15f);
                        GameFactory.GetInstance().ballDic[15].transform.position = new Vector3(0.88f, Config.ballHigh, 0.272f + 0.0f);
                        // As a kinematic body, ball 15 is no longer moved by physics, and as a
                        // trigger it no longer collides.
                        GameFactory.GetInstance().ballDic[15].GetComponent<Rigidbody>().isKinematic = true;
                        GameFactory.GetInstance().ballDic[15].GetComponent<SphereCollider>().isTrigger = true;
                        GameFactory.GetInstance().ballDic[15].GetComponent<Ball>().sinAngle = 0;
                    }
                    #endregion
                    #region 设定球杆朝向
                    GameFactory.GetInstance().cueObj.SetActive(true);
                    GameFactory.GetInstance().cueObj.transform.position = GameFactory.GetInstance().ballDic[0].transform.position;
                    // The cue is aimed at ball 13, which stays in ballDic even while hidden, and
                    // is then turned 90 degrees back on its y axis. The drag in FixedUpdate starts
                    // from this yaw.
                    GameFactory.GetInstance().cueObj.transform.LookAt(GameFactory.GetInstance().ballDic[13].transform);
                    GameFactory.GetInstance().cueObj.transform.rotation = Quaternion.Euler(GameFactory.GetInstance().cueObj.transform.localEulerAngles.x, GameFactory.GetInstance().cueObj.transform.localEulerAngles.y - 90, GameFactory.GetInstance().cueObj.transform.localEulerAngles.z);
                    GameFactory.GetInstance().cueObj.transform.FindChild("QiuGan").FindChild("QiuGan").FindChild("Model").localPosition = new Vector3(0, 0, 0);
                    GameFactory.GetInstance().cueObj.transform.FindChild("QiuGan").localRotation = Quaternion.Euler(0, 0, -3);
                    GameFactory.GetInstance().ballDic[0].GetComponent<Line>().direction = GameFactory.GetInstance().cueObj.transform.FindChild("Cue").position - GameFactory.GetInstance().ballDic[0].transform.position;
                    #endregion
                }
                break;
            case NoviceCourseType.Fourth:
                {
                    #region 设定瞄准辅助线
                    // Swaps the swipe hint for planList[4], pointing at the LookDown button, which
                    // OnChickEvent accepts only in this step.
                    planList[3].SetActive(false);
                    planList[4].SetActive(true);
                    planList[4].transform.FindChild("bombbox").FindChild("Label").GetComponent<UILabel>().text = "点击下方提示按钮，进行[fffc00]精细瞄准[-]。";
                    planList[4].transform.FindChild("hand").localPosition = new Vector3(102, -624, 0);
                    planList[4].transform.FindChild("bombbox").localPosition = new Vector3(1, -335, 0);
                    planList[4].transform.FindChild("bombbox").FindChild("sanjiao_Sprite").localPosition = new Vector3(0, -83.4f, 0);
                    #endregion
                }
                break;
            case NoviceCourseType.Fifth:
                {
                    // Reuses planList[4] and moves the bubble and hand up to prompt the tap on the
                    // target ball that FixedUpdate checks for.
                    planList[4].transform.FindChild("bombbox").localPosition = new Vector3(1, 296, 0);
                    planList[4].transform.FindChild("hand").localPosition = new Vector3(102, 7, 0);
                    planList[4].transform.FindChild("bombbox").FindChild("Label").GetComponent<UILabel>().text = "[fffc00]点击目标球[-]，从[fffc00]目标球视角[-]进行观察，试一试吧！";
                }
                break;
            case NoviceCourseType.Sixth:
                {
                    // Turns planList[3] into a right-swipe hint by flipping the arrow and
                    // switching from hand to hand_R.
                    planList[3].transform.FindChild("arrow").transform.localPosition = new Vector3(-16, -133, 0);
                    planList[3].transform.FindChild("arrow").transform.localEulerAngles = new Vector3(0, 180, 0);
                    planList[3].transform.FindChild("bombbox").localPosition = new Vector3(-3, -410, 0);
                    planList[3].transform.FindChild("bombbox").FindChild("sanjiao_Sprite").localPosition = new Vector3(0, 101, 0);
                    planList[3].transform.FindChild("bombbox").FindChild("sanjiao_Sprite").eulerAngles = new Vector3(180, 0, 0);
                    planList[3].transform.FindChild("hand").gameObject.SetActive(false);
                    planList[3].transform.FindChild("hand_R").gameObject.SetActive(true);
                    planList[3].SetActive(true);
                    planList[4].SetActive(false);
                    
                    planList[3].transform.FindChild("bombbox").FindChild("Label").GetComponent<UILabel>().text = "向右滑动，移动视角到[fffc00]目标袋口[-]，进行观察";

                }
                break;
            case NoviceCourseType.Seventh:
                {
                    // Points at the BackHomePage button, the only click OnChickEvent accepts in
                    // this step.
                    planList[3].SetActive(false);
                    planList[4].SetActive(true);
                    planList[4].transform.FindChild("hand").localPosition = new Vector3(-159, -626, 0);
                    planList[4].transform.FindChild("bombbox").localPosition = new Vector3(1, -357.3f, 0);
                    planList[4].transform.FindChild("bombbox").FindChild("sanjiao_Sprite").localPosition = new Vector3(-226, -83.4f, 0);
                    planList[4].transform.FindChild("bombbox").FindChild("Label").GetComponent<UILabel>().text = "点击下方按钮，返回到[fffc00]精细调整[-]进行微调";
                    planList[4].transform.FindChild("hand").gameObject.SetActive(true);
                }
                break;

            case NoviceCourseType.Eighth:
                {
                    // Brings back the left-swipe hint near the top of the screen for the finer
                    // drag of step Eighth.
                    planList[4].SetActive(false);
                    planList[3].SetActive(true);
                    planList[3].transform.FindChild("bombbox").FindChild("Label").GetComponent<UILabel>().text = "再向左滑动，调整[fffc00]瞄准线[-]至指定位置";
                    planList[3].transform.FindChild("bombbox").localPosition = new Vector3(49, 352, 0);
                    planList[3].transform.FindChild("bombbox").FindChild("sanjiao_Sprite").localPosition = new Vector3(0, -101f, 0);
                    planList[3].transform.FindChild("bombbox").FindChild("sanjiao_Sprite").eulerAngles = Vector3.zero;
                    planList[3].transform.FindChild("hand_R").gameObject.SetActive(false);
                    planList[3].transform.FindChild("hand").gameObject.SetActive(true);
                    planList[3].transform.FindChild("arrow").transform.localPosition = new Vector3(-16, 170, 0);
                    planList[3].transform.FindChild("arrow").transform.eulerAngles = Vector3.zero;
                }
                break;
            case NoviceCourseType.Ninth:
                {
                    // Hides the aim line drawn in step Third and turns jiasaiBool on while
                    // planList[5] is shown.
                    line.enabled = false;
                    planList[3].SetActive(false);
                    planList[5].SetActive(true);
                    GameFactory.GetInstance().gamePlayModel.jiasaiBool = true;
                }
                break;
            case NoviceCourseType.Tenth:
                {
                    // Turns jiasaiBool back off and points at the ReadHit button, which
                    // OnChickEvent accepts only in this step.
                    GameFactory.GetInstance().gamePlayModel.jiasaiBool = false;
                    planList[5].SetActive(false);
                    planList[4].SetActive(true);
                    planList[4].transform.FindChild("bombbox").FindChild("sanjiao_Sprite").localPosition = new Vector3(0, -83.4f, 0);
                    planList[4].transform.FindChild("bombbox").FindChild("Label").GetComponent<UILabel>().text = "点击下方提示按钮，[fffc00]确认击球瞄准及加塞[-]操作准备击球！";
                    planList[4].transform.FindChild("hand").gameObject.SetActive(true);
                    planList[4].transform.FindChild("hand").localPosition = new Vector3(95, -627, 0);

                }
                break;

            case NoviceCourseType.Eleventh:
                {
                    planList[4].SetActive(false);
                    planList[6].SetActive(true);
                }
                break;

            case NoviceCourseType.Twelfth:
                {
                    // Shows the end panel planList[7] and restores the control buttons. The Rest
                    // and End handlers are added each time this step is entered.
                    planList[7].SetActive(true);
                    planList[0].SetActive(true);
                    planList[0].transform.FindChild("Rotate_Button").gameObject.SetActive(true);
                    planList[0].transform.FindChild("Expression_Button").gameObject.SetActive(true);
                    planList[0].transform.FindChild("ReadHit_Button").gameObject.SetActive(false);
                    planList[0].transform.FindChild("Prompt_Sprite").gameObject.SetActive(false);
                    planList[0].transform.FindChild("BackHomePage_Button").gameObject.SetActive(false);
                    planList[0].transform.FindChild("Menu_Button").gameObject.SetActive(true);
                    planList[0].transform.FindChild("LookDown_Button").gameObject.SetActive(true);

                    planList[8].SetActive(true);
                    planList[8].transform.localPosition = new Vector3(-152, 130, 0);
                    EventDelegate.Add(planList[7].transform.FindChild("RestButton").GetComponent<UIButton>().onClick, RestBtnEvent);
                    EventDelegate.Add(planList[7].transform.FindChild("EndButton").GetComponent<UIButton>().onClick, EndBtnEvent);
                }
                break;
        }

    }

    /*
     * 再来一次按钮
    */
    private void RestBtnEvent()
    {
        // InitCourse sets isStart back to true, so FixedUpdate does not start the course a second
        // time.
        isStart = false;
        InitCourse();
    }

    /*
     * 结束按钮
    */
    private void EndBtnEvent()
    {
        // Reports completion to the server, marks the course done through setNoviceCourse, clears
        // isNovice and swaps the tutorial for the home page.
        SmartFox.smartExtension("getting_started_guidance", "type", "update");
        GameStatus.setNoviceCourse("1");
        GameFactory.GetInstance().isNovice = false;
        GameFactory.GetInstance().homePageUI.SetActive(true);
        GameFactory.GetInstance().noviceCourse.SetActive(false);
    }

    /*
     * 技能菜单按钮点击事件
    */
    public void OnChickEvent(GameObject _obj)
    {
        // Button names not listed here are ignored. Each listed button acts in only one step and
        // returns in any other step, which keeps the player on the scripted order.
        switch (_obj.name)
        {
            #region 目标球观察
                case "LookDown_Button":
                {


                    if (noviceType != NoviceCourseType.Fourth)
                    {
                        return;
                    }
                
                    // LookDown at step Fourth switches to StrikeBall and exposes the ReadHit and
                    // BackHomePage buttons before step Fifth.
                    GameFactory.GetInstance().playMode = PlayMode.StrikeBall;
                    planList[0].transform.FindChild("LookDown_Button").gameObject.SetActive(false);
                    planList[0].transform.FindChild("BackHomePage_Button").gameObject.SetActive(true);
                    planList[0].transform.FindChild("ReadHit_Button").gameObject.SetActive(true);
                    planList[0].transform.FindChild("Menu_Button").gameObject.SetActive(false);
                    noviceType = NoviceCourseType.Fifth;
                    OperationCourse();
                }
                break;
            #endregion

            #region Strike_Button
                case "Strike_Button":
                {
                    if (noviceType != NoviceCourseType.Eleventh)
                    {
                        return;
                    }
                    // Fires the strike with the value 60. EndNovice then waits and resets the
                    // table.
                    onChick.strike(60);
                    StartCoroutine(EndNovice());
                }
                break;
            #endregion

            #region BackHomePage_Button
                case "BackHomePage_Button":
                    {
                        if (noviceType != NoviceCourseType.Seventh)
                        {
                            return;
                        }
                        GameFactory.GetInstance().playMode = PlayMode.StrikeBall;
                        planList[0].transform.FindChild("BackHomePage_Button").gameObject.SetActive(true);
                        planList[0].transform.FindChild("Menu_Button").gameObject.SetActive(false);
                        planList[0].transform.FindChild("Rotate_Button").gameObject.SetActive(true);
                        planList[0].transform.FindChild("Expression_Button").gameObject.SetActive(true);
                        planList[0].transform.FindChild("ReadHit_Button").gameObject.SetActive(true);

                        noviceType = NoviceCourseType.Eighth;
                        OperationCourse();
                    }
                    break;
            #endregion

            #region 精细瞄准击球
              case "ReadHit_Button":
                    {
                        if (noviceType != NoviceCourseType.Tenth)
                        {
                            return;
                        }
                        planList[0].transform.FindChild("Rotate_Button").gameObject.SetActive(false);
                        planList[0].transform.FindChild("Expression_Button").gameObject.SetActive(false);
                        planList[0].transform.FindChild("ReadHit_Button").gameObject.SetActive(false);
                        planList[0].transform.FindChild("Prompt_Sprite").gameObject.SetActive(true);
                        planList[0].transform.FindChild("BackHomePage_Button").gameObject.SetActive(true);
                        planList[0].transform.FindChild("Menu_Button").gameObject.SetActive(false);

                        planList[8].SetActive(false);
                        // Once isReadHit is set, the Fifth-step tap check and the StrikeBall
                        // fine-aim drag in FixedUpdate return early.
                        GameFactory.GetInstance().isReadHit = true;
                        noviceType = NoviceCourseType.Eleventh;
                        OperationCourse();
                    }
                    break;
            #endregion
        }
    }

    private void LookButton()
    {
        // In StrikeBall mode it first clears the Bluetooth flag and moves the cue model back to x
        // 0, then switches to ChooseBall. chooseCamera runs only when the cue is hidden.
        if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall)
        {
            GameFactory.GetInstance().blueTouthLEObj.GetComponent<BluetoothLE>().flag = string.Empty;
            var cue = GameFactory.GetInstance().cueObj.transform.FindChild("QiuGan").FindChild("QiuGan").FindChild("Model");
            cue.transform.localPosition = new Vector3(0, cue.transform.localPosition.y, cue.transform.localPosition.z);
        }
        GameFactory.GetInstance().playMode = PlayMode.ChooseBall;
        planList[0].transform.FindChild("LookDown_Button").gameObject.SetActive(true);
        planList[0].transform.FindChild("LookDownUp_Button").gameObject.SetActive(false);
        planList[0].transform.FindChild("LookUp_Button").gameObject.SetActive(true);
        planList[0].transform.FindChild("Look_Button").gameObject.SetActive(false);
        planList[0].transform.FindChild("BackHomePage_Button").gameObject.SetActive(true);
        if (!GameFactory.GetInstance().cueObj.activeSelf)
        {
            GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().chooseCamera();
        }
    }

    /*
    * 结束新手教程
    */
    public  IEnumerator EndNovice()
    {
        // WaitForSeconds counts scaled game time. After the 3-second wait, every ball in ballDic
        // is reactivated, including those hidden in step Third, before reStart runs and step
        // Twelfth begins.
        planList[6].SetActive(false);
        yield return new WaitForSeconds(3);
        foreach (KeyValuePair<int, GameObject> b in GameFactory.GetInstance().ballDic)
        {
            b.Value.SetActive(true);
        }
        InitGame.instance.reStart();
        noviceType = NoviceCourseType.Twelfth;
        OperationCourse();
    }
}
