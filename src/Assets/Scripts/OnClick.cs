/*
 * Routes UI button presses, chosen by the pressed object's name, to changes in the shared
 * GameFactory state, the camera and which buttons are visible. It also runs the strike sequence.
 * strike snapshots the cue and every ball into strikeModel, then the cueMoveWait, wait and
 * waitCamera coroutines set flag so that Update feeds "afterward" and then "forward" to
 * InitGame.cueStrike each frame before the cue ball is given its direction. Menu_Button slides the
 * menu open, and CloseMenu slides it shut and applies the settings toggles through SetAction.
 * strikeCameraMove is a static helper that picks a table corner from the aiming line.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class OnClick : MonoBehaviour
{
    /// <summary>
    /// Awake overwrites this on every OnClick that wakes, so with several such objects the last one
    /// to wake is kept; nothing here clears it.
    /// </summary>
    public static OnClick instance;
    /// <summary>
    /// Activated together with black when Back_Button is pressed outside StrikeBall mode.
    /// </summary>
    public GameObject setting;
    public GameObject black;

    /// <summary>
    /// These buttons are toggled in fixed groups: the choose-ball layout shows strikeBall_Button
    /// and menu_Button, while the strike layout shows backHomePage_Button and readHit_Button
    /// instead. reGameUI and wait restore the choose-ball group.
    /// </summary>
    public GameObject strikeBall_Button;
    public GameObject backHomePage_Button;
    public GameObject lookDownUp_Button;
    public GameObject zhaGan_Button;
    public GameObject readHit_Button;
    public GameObject rotate_Button;
    public GameObject Expression_Button;
    public GameObject menu_Button;
    public GameObject free_Button;
    /// <summary>
    /// Cooldown in seconds for Strike_Button. A strike sets it to 1 and Update counts it down, so
    /// another strike is refused until it reaches 0 or below.
    /// </summary>
    private float time = 0;
    /// <summary>
    /// While this is non-empty, Update passes it to InitGame.cueStrike every frame. cueMoveWait
    /// sets "afterward", wait sets "forward" and later clears it.
    /// </summary>
    private string flag = string.Empty;
    /// <summary>
    /// Debug text started in strike and finished in wait, built only when GameFactory.testLog is
    /// on.
    /// </summary>
    private string testLog = string.Empty;
    /// <summary>
    /// Receives the corner chosen by strikeCameraMove in strike.
    /// </summary>
    private HoleType holeType = HoleType.LeftBottomHole;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Collects the direct children of SetUp_Sprite in hierarchy order. SetAction and
        // Toggle_Major index them 0 to 2, so the children holding Toggle_Left, Toggle_Nine and
        // Toggle_Amateur must come first, in that order. SetAction called before Start has run
        // would find the list empty.
        foreach (Transform child in GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").FindChild("BombBox").FindChild("SetUp_Sprite"))
        {
            setToggle.Add(child);
        }
    }

    void Update()
    {
        // Runs on every frame that a strike coroutine leaves flag set: about 0.3 s of "afterward"
        // and then 0.17 s of "forward".
        if (!flag.Equals(string.Empty))
        {
            GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cueStrike(flag);
        }
        // The countdown may end slightly below zero, which UIActive treats as expired.
        if (time > 0)
        {
            time -= Time.deltaTime;
        }
        // Closes the menu on a tap outside it. This check only runs after the opening tween has
        // finished and set isMenu, and it fires on every frame the primary button or touch is
        // held.
        if (isMenu == true)
        {
            if(Input.GetMouseButton(0))
            {
                // Casts a ray from the UI camera through the pointer. A hit on layer 5 (Unity's
                // built-in UI layer) keeps the menu open; a hit on any other layer, or no hit at
                // all, closes it.
                _ray = GameFactory.GetInstance().UICameraobj.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(_ray, out objhit))
                {
                    if (objhit.collider.gameObject.layer != 5)
                    {
                        StartCoroutine(CloseMenu());
                    }
                }
                else
                {
                    StartCoroutine(CloseMenu());
                }
            }
        }
    }


    /// <summary>
    /// Does nothing unless isMenu is set. Otherwise it slides Menu_Sprite back to its closed x of
    /// ±486, against the open x of ±272 used by Menu_Button. After the 0.3 s the tween takes, it
    /// shows menu_Button, clears isMenu and applies the settings toggles.
    /// </summary>
    public IEnumerator CloseMenu()
    {
        if (isMenu == true)
        {
            // Hides the settings box only when SetUp_Button or Quit_Button set isBombBox. It then
            // clears the flag so the next close leaves the box alone.
            if (isBombBox)
            {
                GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").FindChild("BombBox").gameObject.SetActive(false);
                GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").FindChild("BombBox").FindChild("SetUp_Sprite").gameObject.SetActive(false);
                isBombBox = false;
            }
            Vector3 dis = Vector3.zero;
            // Any value other than "left" puts the menu on the right side.
            if (GameFactory.GetInstance().operationHand == "left")
            {
                dis = new Vector3(-486, -554, 0);
            }
            else
            {
                dis = new Vector3(486, -554, 0);
            }
            TweenPosition.Begin(GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").FindChild("Menu_Sprite").gameObject, 0.3f, dis);

            // Waits exactly the tween's duration, so the button and state change together with the
            // end of the slide.
            yield return new WaitForSeconds(0.3f);
            menu_Button.SetActive(true);
            isMenu = false;
            // In this file settings take effect only here, when the menu closes, not as each
            // toggle is flipped.
            SetAction();
        }
    }

    private Ray _ray;
    /// <summary>
    /// True only from the end of Menu_Button's opening tween until CloseMenu finishes. It gates
    /// both Update's outside-tap check and CloseMenu itself.
    /// </summary>
    public bool isMenu = false;
    /// <summary>
    /// Tells CloseMenu to hide the BombBox and its SetUp_Sprite while closing.
    /// </summary>
    private bool isBombBox = false;
    private RaycastHit objhit;
    /// <summary>
    /// Filled once in Start; see there for the order the children must have.
    /// </summary>
    private List<Transform> setToggle = new List<Transform>();

    /// <summary>
    /// 设置
    /// </summary>
    public void SetAction()
    {
        // Toggle_Left on means left-handed, anything else means right-handed. The choice goes to
        // GameUI's layout, to GameStatus, and to GameFactory.operationHand, which decides the side
        // the menu slides on.
        if (setToggle[0].FindChild("Toggle_Left").GetComponent<UIToggle>().value)
        {
            GameFactory.GetInstance().gameUI.GetComponent<GameUI>().leftHand();
            GameFactory.GetInstance().operationHand = "left";
            GameStatus.setHand("left");
        }
        else
        {
            GameFactory.GetInstance().gameUI.GetComponent<GameUI>().rightHand();
            GameFactory.GetInstance().operationHand = "right";
            GameStatus.setHand("right");
        }

        // Club type is 0 when Toggle_Nine is on and 1 otherwise. It is stored both in GameStatus
        // and in GameFactory.clubType.
        if (setToggle[1].FindChild("Toggle_Nine").GetComponent<UIToggle>().value)
        {
            GameStatus.setUseClub(0);
            GameFactory.GetInstance().clubType = 0;
        }
        else
        {
            GameStatus.setUseClub(1);
            GameFactory.GetInstance().clubType = 1;
        }

        // Cue mode is 0 for Toggle_Amateur. Mode 1 is set only when the player has a non-empty
        // bleAddress; with no address and the amateur toggle off, useCue keeps whatever value it
        // had before.
        if (setToggle[2].FindChild("Toggle_Amateur").GetComponent<UIToggle>().value)
        {
            GameStatus.setUseCue(0);
            GameFactory.GetInstance().useCue = 0;
        }
        else
        {
            if (!GameFactory.GetInstance().playerModel.bleAddress.Equals(string.Empty))
            {
                GameStatus.setUseCue(1);
                GameFactory.GetInstance().useCue = 1;
            }
        }
    }


    /// <summary>
    /// Single entry point for button presses. The case is chosen by obj.name, so a scene object
    /// must keep exactly one of these names to reach its handler, and any other name does nothing.
    /// </summary>
    public void UIActive(GameObject obj)
    {
        switch (obj.name)
        {
            case "LeftMove_Button":
                this.add();
                break;
            case "RightMove_Button":
                this.sub();
                break;
            case "Strike_Button":
                // A strike needs StrikeBall mode, an active cue and an expired cooldown. The
                // one-second cooldown starts even when strike then returns early because no hit is
                // being read.
                if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall && GameFactory.GetInstance().cueObj.activeSelf && time <= 0)
                {
                    time = 1;
                    // 70 becomes strikeModel.cueForce, which later scales the cue ball's
                    // lineDirection in wait.
                    strike(70);
                }
                break;
            case "Back_Button":
                // In StrikeBall mode this leaves aiming and restores the mode saved in
                // playModeBefore. The camera moves to the cue-ball placement view when
                // serveCueBall is set, or otherwise to the front start view, and the table is
                // marked as seen from the front (ZhengMian).
                if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall)
                {
                    GameFactory.GetInstance().beforeHitTime = 0;
                    // Turns off the highlighted ball's Halo and drops the reference, the same
                    // cleanup wait does after a strike.
                    if (GameFactory.GetInstance().ballLight != null)
                    {
                        if (GameFactory.GetInstance().ballLight.transform.FindChild("Halo").gameObject.activeSelf)
                        {
                            GameFactory.GetInstance().ballLight.transform.FindChild("Halo").gameObject.SetActive(false);
                        }
                        GameFactory.GetInstance().ballLight = null;
                    }
                    GameFactory.GetInstance().cueObj.SetActive(false);
                    Camera.main.transform.GetComponent<FollowTarget>().SceneMove();
                    GameFactory.GetInstance().playMode = GameFactory.GetInstance().playModeBefore;
                    if (GameFactory.GetInstance().gamePlayModel.serveCueBall)
                    {
                        iTween.MoveTo(Camera.main.gameObject, new Vector3(Config.chooseLayPosX, Config.chooseLayPosY, Config.chooseLayPosZ), Config.itweenTime);
                        iTween.RotateTo(Camera.main.gameObject, new Vector3(Config.chooseLayRotX, Config.chooseLayRotY, Config.chooseLayRotZ), Config.itweenTime);
                    }
                    else
                    {
                        iTween.MoveTo(Camera.main.gameObject, new Vector3(Config.startNewLayPosX, Config.startNewLayPosY, Config.startNewLayPosZ), Config.itweenTime);
                        iTween.RotateTo(Camera.main.gameObject, new Vector3(Config.startNewLayRotX, Config.startNewLayRotY, Config.startNewLayRotZ), Config.itweenTime);
                        InitGame.instance.tableDir = BallTableDirection.ZhengMian;
                    }
                }
                else
                {
                    // Outside StrikeBall mode, Back activates the setting object together with
                    // black.
                    setting.SetActive(true);
                    black.SetActive(true);
                }
                // Watching is switched off in either branch.
                if (GameFactory.GetInstance().gamePlayModel.watchBool)
                {
                    GameFactory.GetInstance().gamePlayModel.watchBool = false;
                }
                break;
            case "Gold_Add":
                break;
            case "Silver_Add":
                break;
            case "Search_Button":
                break;
            case "FreeGame_Button":
                // Starts a free game with gameMode "0". It hides the home page and the Room view,
                // shows the game UI and restarts the table through InitGame.
                GameFactory.GetInstance().playerType = PlayerType.Free;
                GameFactory.GetInstance().gamePlayModel.gameMode = "0";
                GameFactory.GetInstance().homePageUI.SetActive(false);
                GameFactory.GetInstance().scrollView.transform.FindChild("Room").gameObject.SetActive(false);
                GameFactory.GetInstance().gameUI.SetActive(true);
                GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().reStart();
                break;
            case "ReGame_Button":
                GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().reStart();
                break;
            case "BackHomePage_Button":
                // Play mode is tested before player type, so the player-type branches below are
                // reached only in modes other than Watch and StrikeBall, such as ChooseBall.
                if (GameFactory.GetInstance().playMode == PlayMode.Watch)
                {
                    // From Watch this goes straight into StrikeBall and shows the read-hit, rotate
                    // and expression buttons.
                    GameFactory.GetInstance().playMode = PlayMode.StrikeBall;
                    readHit_Button.SetActive(true);
                    rotate_Button.SetActive(true);
                    Expression_Button.SetActive(true);
                }
                else if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall)
                {
                    GestureController.instance.closeHand();
                    // While balls are still rolling, only the hand gesture is closed and nothing
                    // else changes.
                    if (!GameFactory.GetInstance().gamePlayModel.ballRollingBool)
                    {
                        // While a hit is being read, the first press only cancels the reading and
                        // restores the buttons ReadHit_Button hid. A further press then leaves
                        // aiming.
                        if (GameFactory.GetInstance().isReadHit)
                        {
                            readHit_Button.SetActive(true);
                            GameFactory.GetInstance().isReadHit = false;
                            rotate_Button.SetActive(true);
                            Expression_Button.SetActive(true);
                            GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").FindChild("Prompt_Sprite").gameObject.SetActive(false);
                        }
                        else
                        {
                            if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall)
                            {
                                // Clears the Bluetooth cue's flag and sets the cue model's local x
                                // to 0, keeping its y and z, before switching to ChooseBall with
                                // the choose-ball buttons.
                                GameFactory.GetInstance().blueTouthLEObj.GetComponent<BluetoothLE>().flag = string.Empty;
                                Transform qiuGan = GameFactory.GetInstance().cueObj.transform.FindChild ("QiuGan").FindChild ("QiuGan").FindChild ("Model");
                                qiuGan.transform.localPosition = new Vector3(0,qiuGan.transform.localPosition.y,qiuGan.transform.localPosition.z);
                            }
                            readHit_Button.SetActive(false);
                            GameFactory.GetInstance().playMode = PlayMode.ChooseBall;
                            strikeBall_Button.SetActive(true);
                            backHomePage_Button.SetActive(false);
                            menu_Button.SetActive(true);
                            // The rear camera mirrors the front one by negating the x position and
                            // the y rotation.
                            if (InitGame.instance.tableDir == BallTableDirection.ZhengMian)
                            {
                                iTween.MoveTo(Camera.main.gameObject, new Vector3(Config.startNewLayPosX, Config.startNewLayPosY, Config.startNewLayPosZ), Config.itweenTime);
                                iTween.RotateTo(Camera.main.gameObject, new Vector3(Config.startNewLayRotX, Config.startNewLayRotY, Config.startNewLayRotZ), Config.itweenTime);
                            }
                            else
                            {
                                iTween.MoveTo(Camera.main.gameObject, new Vector3(-Config.startNewLayPosX, Config.startNewLayPosY, Config.startNewLayPosZ), Config.itweenTime);
                                iTween.RotateTo(Camera.main.gameObject, new Vector3(Config.startNewLayRotX, -Config.startNewLayRotY, Config.startNewLayRotZ), Config.itweenTime);
                            }
                        }
                    }
                }
                else if (GameFactory.GetInstance().playerType == PlayerType.Free)
                {
                    // A player who created the room removes it and rejoins "lobby" through
                    // SmartFox before the home page is shown.
                    if (GameFactory.GetInstance().gamePlayModel.gameMode.Equals("CreateRoom"))
                    {
                        SmartFox.smartRemoveCreateRoom(GameFactory.GetInstance().playerModel.userCode);
                        SmartFox.smartJoinReconnectRoom("lobby");
                    }
                    GameFactory.GetInstance().homePageUI.SetActive(true);
                    GameFactory.GetInstance().gameUI.SetActive(false);
                }
                else if (GameFactory.GetInstance().playerType == PlayerType.Batter || GameFactory.GetInstance().playerType == PlayerType.Match)
                {
                    // In Batter or Match games, leaving opens the GameGiveUp panel instead and
                    // hides the game UI.
                    GameFactory.GetInstance().otherUI.transform.FindChild("GameGiveUp").gameObject.SetActive(true);
                    GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").gameObject.SetActive(false);
                }
                break;
            case "LookDown_Button":
                // In Match games this button cannot be used to enter aiming.
                if (GameFactory.GetInstance().playerType != PlayerType.Match)
                {
                    if (GameFactory.GetInstance().playMode == PlayMode.ChooseBall || GameFactory.GetInstance().playMode == PlayMode.Watch)
                    {
                        // Entering aiming needs ChooseBall or Watch mode and a cue that exists and
                        // is active. It switches to the strike-layout buttons and sets the
                        // Bluetooth cue's flag to "afterward".
                        if (GameFactory.GetInstance().cueObj != null && GameFactory.GetInstance().cueObj.activeSelf)
                        {
                            GameFactory.GetInstance().playMode = PlayMode.StrikeBall;
                            strikeBall_Button.SetActive(false);
                            backHomePage_Button.SetActive(true);
                            readHit_Button.SetActive(true);
                            menu_Button.SetActive(false);
                            GameFactory.GetInstance().blueTouthLEObj.GetComponent<BluetoothLE>().flag = "afterward";
                        }
                    }
                }
                break;
            case "Exit_Button":
                Application.Quit();
                break;
            case "ZhaGan_Button":
                // In games other than Match, this shows the ZhaGan label for two seconds through
                // Remind.
                if (GameFactory.GetInstance().playerType != PlayerType.Match)
                {
                    StartCoroutine(Remind());
                }
                break;
            case "ReadHit_Button":
                // Starting to read a hit is what lets strike proceed. It hides the read-hit,
                // rotate and expression buttons, shows Prompt_Sprite and starts gesture choice,
                // and it is ignored while a reading is already running.
                if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall)
                {
                    if (!GameFactory.GetInstance().isReadHit)
                    {
                        GameFactory.GetInstance().isReadHit = true;
                        readHit_Button.SetActive(false);
                        rotate_Button.SetActive(false);
                        Expression_Button.SetActive(false);
                        GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").FindChild("Prompt_Sprite").gameObject.SetActive(true);
                        GestureController.instance.ChooseGesture();
                    }

                }
                break;

            case "Menu_Button":

                // Slides the menu to x ±272. isMenu is set only when the tween finishes, so
                // Update's outside-tap check cannot close the menu mid-slide.
                menu_Button.SetActive(false);
                Vector3 dis2 = Vector3.zero;
                if (GameFactory.GetInstance().operationHand == "left")
                {
                    dis2 = new Vector3(-272, -554, 0);
                }
                else
                {
                    dis2 = new Vector3(272, -554, 0);
                }
                TweenPosition tw = TweenPosition.Begin(GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").FindChild("Menu_Sprite").gameObject, 0.3f, dis2);
                tw.AddOnFinished(
                    () =>
                    {
                        isMenu = true;
                    }
                );
                break;
            case "SetUp_Button":
                // Shows the settings box, and isBombBox makes the next CloseMenu hide it again and
                // apply the toggles.
                GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").FindChild("BombBox").gameObject.SetActive(true);
                GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").FindChild("BombBox").FindChild("SetUp_Sprite").gameObject.SetActive(true);
                isBombBox = true;
                break;
            case "Quit_Button":
                // Acts only in ChooseBall mode. With the cue out, a free-ball state (FreeBall or
                // LineFreeBall) just puts the cue away. Otherwise a Free player puts the cue away
                // and resets xuanDingObj's yaw, while Batter and Match players get the give-up
                // panel.
                if (GameFactory.GetInstance().playMode == PlayMode.ChooseBall)
                {
                    if (GameFactory.GetInstance().cueObj != null && GameFactory.GetInstance().cueObj.activeSelf)
                    {
                        if (GameFactory.GetInstance().change == Change.FreeBall || GameFactory.GetInstance().change == Change.LineFreeBall)
                        {
                            GameFactory.GetInstance().cueObj.SetActive(false);
                        }
                        else
                        {
                            if (GameFactory.GetInstance().playerType == PlayerType.Free)
                            {
                                GameFactory.GetInstance().cueObj.SetActive(false);
                                if (InitGame.instance.tableDir == BallTableDirection.ZhengMian)
                                {
                                    // Yaw is 0 for the front table direction and 180 for the
                                    // other.
                                    GameFactory.GetInstance().xuanDingObj.transform.eulerAngles = new Vector3(0, 0, 0);
                                }
                                else
                                {
                                    GameFactory.GetInstance().xuanDingObj.transform.eulerAngles = new Vector3(0, 180, 0);
                                }
                            }
                            else if (GameFactory.GetInstance().playerType == PlayerType.Batter || GameFactory.GetInstance().playerType == PlayerType.Match)
                            {
                                GameFactory.GetInstance().otherUI.transform.FindChild("GameGiveUp").gameObject.SetActive(true);
                                GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").gameObject.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        // With no cue out, Free players leave to the home page as
                        // BackHomePage_Button does, and Batter and Match players get the give-up
                        // panel.
                        if (GameFactory.GetInstance().playerType == PlayerType.Free)
                        {
                            if (GameFactory.GetInstance().gamePlayModel.gameMode.Equals("CreateRoom"))
                            {
                                SmartFox.smartRemoveCreateRoom(GameFactory.GetInstance().playerModel.userCode);
                                SmartFox.smartJoinReconnectRoom("lobby");
                            }
                            GameFactory.GetInstance().homePageUI.SetActive(true);
                            GameFactory.GetInstance().gameUI.SetActive(false);
                        }
                        else if (GameFactory.GetInstance().playerType == PlayerType.Batter || GameFactory.GetInstance().playerType == PlayerType.Match)
                        {
                            GameFactory.GetInstance().otherUI.transform.FindChild("GameGiveUp").gameObject.SetActive(true);
                            GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").gameObject.SetActive(false);
                        }
                    }
                }
                // Set in every mode, even when nothing above ran, so the next CloseMenu hides the
                // settings box.
                isBombBox = true;
                break;
            case "Keep_Button":
                // Hides the box and then closes the menu, which applies the toggles through
                // SetAction.
                GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").FindChild("BombBox").gameObject.SetActive(false);
                StartCoroutine(CloseMenu());
                break;
            case "Free_Button":
                // Acts only in ChooseBall with an active cue. A Batter puts the cue away only in a
                // free-ball state; every other player type always puts it away and sets
                // xuanDingObj's yaw to match the table direction.
                if (GameFactory.GetInstance().playMode == PlayMode.ChooseBall && GameFactory.GetInstance().cueObj != null && GameFactory.GetInstance().cueObj.activeSelf)
                {
                    if (GameFactory.GetInstance().playerType == PlayerType.Batter)
                    {
                        if (GameFactory.GetInstance().change == Change.FreeBall || GameFactory.GetInstance().change == Change.LineFreeBall)
                        {
                            GameFactory.GetInstance().cueObj.SetActive(false);
                        }
                    }
                    else
                    {
                        GameFactory.GetInstance().cueObj.SetActive(false);
                        if (InitGame.instance.tableDir == BallTableDirection.ZhengMian)
                        {
                            GameFactory.GetInstance().xuanDingObj.transform.eulerAngles = new Vector3(0, 0, 0);
                        }
                        else
                        {
                            GameFactory.GetInstance().xuanDingObj.transform.eulerAngles = new Vector3(0, 180, 0);
                        }
                    }
                }
                break;
            case "Toggle_Major":
                // Choosing the electronic cue needs a bound bleAddress. Without one, a toast
                // explains this and both toggles are forced back to Amateur, so SetAction will
                // then store cue mode 0.
                if (GameFactory.GetInstance().playerModel.bleAddress.Equals(string.Empty))
                {
                    GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast("切换失败，当前您未绑定电子球杆，\n游戏结束后您可在【我的设备】中购买和绑定");
                    setToggle[2].FindChild("Toggle_Amateur").GetComponent<UIToggle>().value = true;
                    setToggle[2].FindChild("Toggle_Major").GetComponent<UIToggle>().value = false;
                } 
                break;
        }
    }


    IEnumerator Remind()
    {
        // Each call shows the Label under zhaGan_Button and hides it two seconds after that call
        // began.
        zhaGan_Button.transform.FindChild("Label").gameObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        zhaGan_Button.transform.FindChild("Label").gameObject.SetActive(false);
    }

    /// <summary>
    /// 查看球台
    /// </summary>
    public void lookButton()
    {
        // Leaves aiming for ChooseBall like BackHomePage_Button, but lets InitGame.chooseCamera
        // place the camera instead of moving it here.
        if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall)
        {
            GameFactory.GetInstance().blueTouthLEObj.GetComponent<BluetoothLE>().flag = string.Empty;
            Transform qiuGan = GameFactory.GetInstance().cueObj.transform.FindChild ("QiuGan").FindChild ("QiuGan").FindChild ("Model");
            qiuGan.transform.localPosition = new Vector3(0,qiuGan.transform.localPosition.y,qiuGan.transform.localPosition.z);
        }
        readHit_Button.SetActive(false);
        GameFactory.GetInstance().playMode = PlayMode.ChooseBall;
        strikeBall_Button.SetActive(true);
        backHomePage_Button.SetActive(false);
        menu_Button.SetActive(true);
        GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().chooseCamera();
    }

    /// <summary>
    /// 调整球杆--向左转
    /// </summary>
    public void add()
    {
        // Rotates the cue around its CueControl target about the world up axis by Time.deltaTime
        // degrees per call (negative here, positive in sub). At 60 frames per second one call
        // turns it about 0.017 degrees, so if called every frame that makes one degree per second.
        GameFactory.GetInstance().adjustCue = true;
        GameFactory.GetInstance().cueObj.transform.RotateAround(GameFactory.GetInstance().cueObj.GetComponent<CueControl>().target.transform.position, new Vector3(0, 1f, 0), -1f * Time.deltaTime);
        // The camera follows the cue. The aim line of ballDic[0] is then reset to point from that
        // ball toward the cue's Cue child.
        Camera.main.transform.GetComponent<FollowTarget>().CueMove();
        GameFactory.GetInstance().ballDic[0].GetComponent<Line>().direction = GameFactory.GetInstance().cueObj.transform.FindChild("Cue").position - GameFactory.GetInstance().ballDic[0].transform.position;
    }
    /// <summary>
    /// 调整球杆--向右转
    /// </summary>
    public void sub()
    {
        // Mirror of add, using the positive angle.
        GameFactory.GetInstance().adjustCue = true;
        GameFactory.GetInstance().cueObj.transform.RotateAround(GameFactory.GetInstance().cueObj.GetComponent<CueControl>().target.transform.position, new Vector3(0, 1f, 0), +1f * Time.deltaTime);
        Camera.main.transform.GetComponent<FollowTarget>().CueMove();
        GameFactory.GetInstance().ballDic[0].GetComponent<Line>().direction = GameFactory.GetInstance().cueObj.transform.FindChild("Cue").position - GameFactory.GetInstance().ballDic[0].transform.position;
    }

    /// <summary>
    /// 点击"STRIKE IT"按钮--击球
    /// </summary>
    public void strike(float force)
    {
        // Refuses unless ReadHit_Button has set isReadHit, so Strike_Button alone never starts a
        // strike.
        if (!GameFactory.GetInstance().isReadHit)
        {
            return;
        }
        // Marks balls as rolling, which blocks BackHomePage_Button's leave-aiming path until
        // cleared elsewhere. Then it records the cue's position, rotation and tip position.
        GameFactory.GetInstance().gamePlayModel.ballRollingBool = true;
        GameFactory.GetInstance().strikeModel.cuePos = GameFactory.GetInstance().cueObj.transform.position;
        GameFactory.GetInstance().strikeModel.cueRotate = GameFactory.GetInstance().cueObj.transform.rotation.eulerAngles;
        GameFactory.GetInstance().strikeModel.cueStrikePos = GameFactory.GetInstance().cueObj.transform.FindChild("Cue").position;
        testLog = string.Empty;
        if (GameFactory.GetInstance().testLog)
        {
            testLog = "CueBall：Pos: X=" + GameFactory.GetInstance().strikeModel.cuePos.x + "  Y=" + GameFactory.GetInstance().strikeModel.cuePos.y + "  Z=" + GameFactory.GetInstance().strikeModel.cuePos.z +
                "cue:X=" + GameFactory.GetInstance().cueObj.transform.FindChild("Cue").position.x + "y=" + GameFactory.GetInstance().cueObj.transform.FindChild("Cue").position.y + "z=" + GameFactory.GetInstance().cueObj.transform.FindChild("Cue").position.z +
                "   Rota:  X" + GameFactory.GetInstance().strikeModel.cueRotate.x + "  Y=" + GameFactory.GetInstance().strikeModel.cueRotate.y + "   Z=" + GameFactory.GetInstance().strikeModel.cueRotate.z + "\n";
        }
        // Snapshot of every ball's position and rotation, keyed like ballDic. It is cleared first
        // because Dictionary.Add throws on a key left from the previous strike.
        GameFactory.GetInstance().strikeModel.ballPos.Clear();
        GameFactory.GetInstance().strikeModel.ballRotate.Clear();
        // Clears both Bluetooth flags and resets selectBallNum to -1, meaning no ball is selected.
        GameFactory.GetInstance().blueTouthLEObj.GetComponent<BluetoothLE>().flag = string.Empty;
        GameFactory.GetInstance().blueTouthLEObj.GetComponent<BluetoothLE>().flagFront = string.Empty;
        GameFactory.GetInstance().selectBallNum = -1;
        foreach (int key in GameFactory.GetInstance().ballDic.Keys)
        {
            GameFactory.GetInstance().strikeModel.ballPos.Add(key, GameFactory.GetInstance().ballDic[key].transform.position);
            GameFactory.GetInstance().strikeModel.ballRotate.Add(key, GameFactory.GetInstance().ballDic[key].transform.rotation.eulerAngles);
        }
        GameFactory.GetInstance().strikeModel.cueForce = force;
        // Only Batter games send the strike to the server, after the snapshot and force are in
        // place.
        if (GameFactory.GetInstance().playerType == PlayerType.Batter)
        {
            GameFactory.GetInstance().strikeWithServer();
        }
        // Picks the corner along the line from ball 0 through the cue's Back point.
        holeType = strikeCameraMove(GameFactory.GetInstance().ballDic[0].transform.position.x, GameFactory.GetInstance().ballDic[0].transform.position.z, GameFactory.GetInstance().cueObj.transform.FindChild("QiuGan").FindChild("Back").position.x, GameFactory.GetInstance().cueObj.transform.FindChild("QiuGan").FindChild("Back").position.z);
        // The rest of the strike runs in coroutines, so strike returns before the ball is set
        // moving.
        StartCoroutine(cueMoveWait());
    }

    IEnumerator cueMoveWait()
    {
        // For 0.3 s Update drives cueStrike("afterward"). Then, unless gameTest is on, it calls
        // the vibrate method of the current Android activity reached through UnityPlayer, and
        // starts the forward phase.
        flag = "afterward";
        yield return new WaitForSeconds(0.3f);
        if (!GameFactory.GetInstance().gameTest)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("vibrate");

        }

        StartCoroutine(wait());
    }

    public void reGameUI()
    {
        // Puts the buttons back in the choose-ball layout and hides Prompt_Sprite, the same set
        // that wait restores after a strike.
        strikeBall_Button.SetActive(true);
        backHomePage_Button.SetActive(false);
        rotate_Button.SetActive(true);
        Expression_Button.SetActive(true);
        menu_Button.SetActive(true);
        readHit_Button.SetActive(false);
        GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").FindChild("Prompt_Sprite").gameObject.SetActive(false);
    }

    IEnumerator wait()
    {
        // Gives 0.17 s of "forward", then plays the cue sound and clears flag, which stops
        // Update's calls to cueStrike.
        flag = "forward";
        yield return new WaitForSeconds(0.17f);
        GameFactory.GetInstance().ballDic[0].transform.FindChild("Sound").GetComponent<GameSound>().StartBgm(SoundType.Trigger_Cue);
        flag = string.Empty;
        // Ends the hit reading, restores the choose-ball buttons, hides the cue and clears any
        // ball highlight.
        GestureController.instance.closeHand();
        GameFactory.GetInstance().isReadHit = false;
        strikeBall_Button.SetActive(true);
        backHomePage_Button.SetActive(false);
        rotate_Button.SetActive(true);
        Expression_Button.SetActive(true);
        menu_Button.SetActive(true);
        GameFactory.GetInstance().gameUI.transform.FindChild("GameUI").FindChild("Prompt_Sprite").gameObject.SetActive(false);
        GameFactory.GetInstance().cueObj.SetActive(false);
        if (GameFactory.GetInstance().ballLight != null)
        {
            if (GameFactory.GetInstance().ballLight.transform.FindChild("Halo").gameObject.activeSelf)
            {
                GameFactory.GetInstance().ballLight.transform.FindChild("Halo").gameObject.SetActive(false);
            }
            GameFactory.GetInstance().ballLight = null;
        }
        // The cue ball's direction uses only x and z, with y set to 0. It is built from the cue
        // tip and ball positions through Formula.decimalSub and scaled by cueForce, which is 70
        // from Strike_Button. It is read after the forward phase, so the tip's position at that
        // moment is used.
        GameFactory.GetInstance().ballDic[0].GetComponent<Ball>().ballModel.lineDirection = new Vector3(Formula.decimalSub(GameFactory.GetInstance().cueObj.transform.FindChild("Cue").position.x, GameFactory.GetInstance().ballDic[0].transform.position.x), 0,
             Formula.decimalSub(GameFactory.GetInstance().cueObj.transform.FindChild("Cue").position.z, GameFactory.GetInstance().ballDic[0].transform.position.z)) * GameFactory.GetInstance().strikeModel.cueForce;
        // In test mode this appends the direction and writes the whole log to TestBug.txt under
        // persistentDataPath.
        if (GameFactory.GetInstance().testLog)
        {
            testLog += "lineDirection:X=" + GameFactory.GetInstance().ballDic[0].GetComponent<Ball>().ballModel.lineDirection.x + "Z=" + GameFactory.GetInstance().ballDic[0].GetComponent<Ball>().ballModel.lineDirection.z;
            InitGame.instance.CreateFile(Application.persistentDataPath, "TestBug.txt", testLog);
        }
        // The ball is set moving here only when jiasaiBool is set. A non-zero rotateBallPos starts
        // angular speed from lineDirection; otherwise Ball.power is applied with the cue.
        if (GameFactory.GetInstance().gamePlayModel.jiasaiBool)
        {
            if (GameFactory.GetInstance().rotateBallPos.x != 0 || GameFactory.GetInstance().rotateBallPos.y != 0)
            {
                Formula.startAngularSpeed(GameFactory.GetInstance().ballDic[0].GetComponent<Ball>().ballModel.lineDirection);
            }
            else
            {
                GameFactory.GetInstance().ballDic[0].GetComponent<Ball>().power(Power.Cue, GameFactory.GetInstance().cueObj);
            }
        }
        StartCoroutine(waitCamera());
    }
    /// <summary>
    /// 击球延时切换到对手观战的视角
    /// </summary>
    IEnumerator waitCamera()
    {
        yield return new WaitForSeconds(0.1f);
        InitGame.instance.matchCamera();
    }

    /// <summary>
    /// Treats the table as the rectangle with x in [-1.3, 1.3] and z in [-0.65, 0.65], with a hole
    /// at each corner. It follows the ray from the ball through the cue point, finds where that ray
    /// leaves the rectangle, and picks one of the two corners on that side. If ball and cue
    /// coincide, no test passes, every candidate stays 0 and LeftBottomHole is returned.
    /// </summary>
    public static HoleType strikeCameraMove(float ballx, float ballz, float cuex, float cuez)
    {
        HoleType strikeHole = HoleType.LeftBottomHole;
        float ddx = 1.3f;
        float ddz = 0.65f;
        float dx = 0f;
        float dz = 0f;
        float dzfromx = 0f;
        float dxfromz = 0f;
        float dzfromNegx = 0f;
        float dxfromNegz = 0f;
        float strikeHoleX = 0f;
        float strikeHoleZ = 0f;
        float holex = 0f;
        float holez = 0f;
        float holexs = 0f;
        float holezs = 0f;

        // Vertical ray: each product test keeps the edge z = ±0.65 that lies on the same side of
        // the ball as the cue. The hit is at the ball's x, and that edge's two corners become the
        // candidates.
        if (ballx == cuex)
        {
            dx = ballx;
            if ((cuez - ballz) * (ddz - ballz) > 0)
            {
                dz = ddz;
                holex = ddx;
                holez = ddz;
                holexs = -ddx;
                holezs = ddz;
            }
            else if ((cuez - ballz) * (-(ddz) - ballz) > 0)
            {
                dz = -ddz;
                holex = ddx;
                holez = -ddz;
                holexs = -ddx;
                holezs = -ddz;
            }
        }
        else if (ballz == cuez)
        {
            // Horizontal ray: the hit is on side x = ±1.3 at the ball's z, and that side's two
            // corners become the candidates.
            dz = ballz;
            if ((cuex - ballx) * (ddx - ballx) > 0)
            {
                dx = ddx;
                holex = ddx;
                holez = ddz;
                holexs = ddx;
                holezs = -ddz;
            }
            else if ((cuex - ballx) * (-(ddx) - ballx) > 0)
            {
                dx = -ddx;
                holex = -ddx;
                holez = ddz;
                holexs = -ddx;
                holezs = -ddz;
            }
        }
        else
        {
            // Each of the four edges is tested in turn by solving the line for the other
            // coordinate at that edge. A hit is kept if it lies within the edge and in front of
            // the ball, meaning a positive dot product of cue-minus-ball with hit-minus-ball. A
            // later edge overwrites an earlier match. Example: ball (0,0), cue (1,0.25): edge
            // x=1.3 gives z=0.325 in front, x=-1.3 lies behind, and z=±0.65 give x=±2.6, outside.
            dzfromx = ballz + (ballz - cuez) / (ballx - cuex) * (ddx - ballx);
            if (dzfromx >= -ddz && dzfromx <= ddz && (cuex - ballx) * (ddx - ballx) + (cuez - ballz) * (dzfromx - ballz) > 0)
            {
                dx = ddx;
                dz = dzfromx;
                holex = ddx;
                holez = ddz;
                holexs = ddx;
                holezs = -ddz;
            }

            dzfromNegx = ballz + (ballz - cuez) / (ballx - cuex) * ((-ddx) - ballx);
            if (dzfromNegx >= -ddz && dzfromNegx <= ddz && (cuex - ballx) * ((-ddx) - ballx) + (cuez - ballz) * (dzfromNegx - ballz) > 0)
            {
                dx = -ddx;
                dz = dzfromNegx;
                holex = -ddx;
                holez = ddz;
                holexs = -ddx;
                holezs = -ddz;
            }

            dxfromz = ballx + (ballx - cuex) / (ballz - cuez) * (ddz - ballz);
            if (dxfromz >= -ddx && dxfromz <= ddx && (cuex - ballx) * (dxfromz - ballx) + (cuez - ballz) * (ddz - ballz) > 0)
            {
                dx = dxfromz;
                dz = ddz;
                holex = ddx;
                holez = ddz;
                holexs = -ddx;
                holezs = ddz;
            }

            dxfromNegz = ballx + (ballx - cuex) / (ballz - cuez) * ((-ddz) - ballz);
            if (dxfromNegz >= -ddx && dxfromNegz <= ddx && (cuex - ballx) * (dxfromNegz - ballx) + (cuez - ballz) * ((-ddz) - ballz) > 0)
            {
                dx = dxfromNegz;
                dz = -ddz;
                holex = ddx;
                holez = -ddz;
                holexs = -ddx;
                holezs = -ddz;
            }
        }

        // Dot product of the ray with the step from the hit to the first candidate. Positive picks
        // that corner, negative the other. Zero, as on the pure vertical or horizontal rays, lets
        // the nearer corner win, with ties going to the second. Example: ball (0.5,0), cue (0.5,1)
        // hits (0.5,0.65) with dot 0; squared distances 0.64 against 3.24 pick (1.3,0.65),
        // LeftTopHole.
        if ((cuex - ballx) * (holex - dx) + (cuez - ballz) * (holez - dz) > 0)
        {
            strikeHoleX = holex;
            strikeHoleZ = holez;
        }
        else if ((cuex - ballx) * (holex - dx) + (cuez - ballz) * (holez - dz) < 0)
        {
            strikeHoleX = holexs;
            strikeHoleZ = holezs;
        }
        else
        {
            if ((holex - dx) * (holex - dx) + (holez - dz) * (holez - dz) < (holexs - dx) * (holexs - dx) + (holezs - dz) * (holezs - dz))
            {
                strikeHoleX = holex;
                strikeHoleZ = holez;
            }
            else
            {
                strikeHoleX = holexs;
                strikeHoleZ = holezs;
            }
        }

        // Exact float comparison holds because candidates are assigned ddx and ddz directly. +x
        // corners are the Top holes and +z corners the Left ones; any other point keeps
        // LeftBottomHole.
        if (strikeHoleX == ddx && strikeHoleZ == ddz)
        {
            strikeHole = HoleType.LeftTopHole;
        }
        if (strikeHoleX == ddx && strikeHoleZ == -ddz)
        {
            strikeHole = HoleType.RightTopHole;
        }
        if (strikeHoleX == -ddx && strikeHoleZ == ddz)
        {
            strikeHole = HoleType.LeftBottomHole;
        }
        if (strikeHoleX == -ddx && strikeHoleZ == -ddz)
        {
            strikeHole = HoleType.RightBottomHole;
        }
        return strikeHole;
    }
}
