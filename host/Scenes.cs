// The scenes and prefabs of the Unity project, which are not in the repository: only the objects the scripts look up
// by name, tag, GetComponent or inspector reference, with the project scripts they carry. No art.
using System;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        // the project's layers and collision matrix: a ball's tap collider touches nothing
        LayerMask.SetLayerName(8, "Ball");
        // The project's layers are named before the NameToLayer lookups below, which need the
        // names.
        LayerMask.SetLayerName(9, "BallTrigger");
        LayerMask.SetLayerName(10, "PocketTrigger");
        // Layer 9 ignores layers 0, 8 and 10, and itself.
        foreach (int layer in new[] { 0, 8, 9, 10 }) Physics.IgnoreLayerCollision(9, layer);

        for (int i = 0; i < 16; i++)
        {
            // n is copied on each pass. A lambda capturing i itself would see its final value, 16,
            // when the prefab is built later.
            int n = i;
            Resources.Register("Prefabs/Ball/PoolEight/Ball" + n, () => Ball(n));
        }
        Resources.Register("Prefabs/QiuGan", Cue);
        foreach (string path in new[] { "Prefabs/Ball/Shadow", "Prefabs/Ball/PoolEight/BallEmpty", "Prefabs/UI/Room_List",
                     "Prefabs/UI/History_List", "Prefabs/UI/Rank_List", "Prefabs/UI/Follow_List" })
        {
            // The object is named after the last path segment: "Prefabs/UI/Room_List" gives
            // "Room_List".
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Resources.Register(path, () => new GameObject(name));
        }
        Player.RegisterScene(0, LoadingScene);
        Player.RegisterScene(1, GameScene);
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // The child is parented with worldPositionStays false, so a local position set afterwards
        // is relative to the parent.
        if (parent != null) go.transform.SetParent(parent, false);
        // The object is turned off after parenting, so it is off in its own right and stays off
        // when its parent turns on.
        if (!active) go.SetActive(false);
        return go;
    }

    static GameObject Obj<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        GameObject go = Obj(name, parent, active);
        go.AddComponent<T>();
        return go;
    }

    static GameObject Ball(int n)
    {
        // The body radius is half a diameter, so two bodies meet when their centres are one
        // diameter apart, the distance BallTrigger solves for.
        float radius = Config.ballDiameter / 2;
        GameObject ball = Obj("Ball" + n);
        ball.tag = "Ball";
        ball.layer = LayerMask.NameToLayer("Ball");
        ball.AddComponent<Ball>().flag = 1;
        ball.AddComponent<BallTrigger>();
        // The ball is kinematic, and its body is a trigger. BallTrigger pots only a ball that is
        // still kinematic, and then turns it into a dynamic solid so it falls.
        ball.AddComponent<Rigidbody>().isKinematic = true;
        SphereCollider body = ball.AddComponent<SphereCollider>();
        body.radius = radius;
        body.isTrigger = true;
        // Only the cue ball carries Line.
        if (n == 0) ball.AddComponent<Line>();
        // BallTrigger finds the child "Sound" by this name for every collision and pocket sound.
        Obj<GameSound>("Sound", ball.transform).AddComponent<AudioSource>();
        Obj("Halo", ball.transform);
        GameObject trigger = Obj("Trigger", ball.transform);
        trigger.tag = "BallTrigger";
        trigger.layer = LayerMask.NameToLayer("BallTrigger");
        // The tap collider is twice the body's radius, one full diameter.
        trigger.AddComponent<SphereCollider>().radius = radius * 2;
        trigger.AddComponent<Rigidbody>().isKinematic = true; // its own body: a tap's hit names the Trigger (Watch)
        return ball;
    }

    // the cue: its local +x points from the cue ball to the aim, the stick and its camera lie behind
    static GameObject Cue()
    {
        GameObject cue = Obj<CueControl>("QiuGan");
        Obj("Cue", cue.transform).transform.localPosition = new Vector3(0.1f, 0, 0);
        // The local height is 1.45 - ballHigh. With the cue at the balls' height, the camera
        // stands at 1.45.
        Obj("Camera", cue.transform).transform.localPosition = new Vector3(-1.75f, 1.45f - Config.ballHigh, 0);
        Obj("Model", Obj("QiuGan", Obj("QiuGan", cue.transform).transform).transform);
        // the bridge-hand guide rides on the cue: the hands wait behind the cue ball and settle 0.3 behind it
        Obj("DetectionPoint", cue.transform).transform.localPosition = new Vector3(-0.3f, 0, 0);
        GameObject hands = Obj<GestureController>("GestureController", cue.transform);
        // The hands start off, and ScreenText lists only active ones.
        for (int i = 0; i < 4; i++) Obj("Hand" + i, hands.transform, false);
        return cue;
    }

    static void LoadingScene()
    {
        Obj<MainGame>("MainGame");
        Obj<LoadingUI>("LoadingUI");
    }

    static void GameScene()
    {
        // InitGame first: its Awake binds the roots for the others' Awake and OnEnable
        InitGame initGame = Obj("InitGame").AddComponent<InitGame>();
        Transform uiRoot = Obj("UI Root").transform;
        GameObject uiCamera = Obj<Camera>("Camera", uiRoot);
        // Layer 5 is Unity's built-in UI layer.
        uiCamera.layer = 5;
        initGame.textMessage = Obj<UILabel>("Message_Label", uiCamera.transform).GetComponent<UILabel>();
        Transform ui = uiCamera.transform;

        Obj<SmartFoxCallBack>("SmartFoxCallBack");
        Obj<Encryption>("Encryption");
        Obj<PhoneStrike>("PhoneStrike");
        Obj<MoveCue>("MoveCue");
        Obj<BluetoothLE>("BluetoothLE");
        Obj<Queue>("Queue");
        Obj<SocketRespond>("SocketRespond");

        GameObject main = Obj<Camera>("Main Camera");
        main.tag = "MainCamera";
        main.transform.position = new Vector3(Config.startNewLayPosX, Config.startNewLayPosY, Config.startNewLayPosZ);
        main.transform.rotation = Quaternion.Euler(Config.startNewLayRotX, Config.startNewLayRotY, Config.startNewLayRotZ);
        main.GetComponent<Camera>().fieldOfView = Config.fieldView;
        main.AddComponent<FollowTarget>();
        main.AddComponent<CameraMove>();
        main.AddComponent<CameraScale>();

        // The XuanDing guide starts off and is tagged XuanDingObj so it can be looked up by that
        // tag. Its hands shou and shou_L are added below.
        GameObject xuanDing = Obj("XuanDing", Table(), false);
        xuanDing.tag = "XuanDingObj";
        Obj("shou", xuanDing.transform);
        Obj("shou_L", xuanDing.transform);

        OnClick(ui);
        GameUI(ui);
        HomePage(ui);
        OtherUI(ui);
        ScrollViews(ui);
        GameOver(ui);
        BuyToApp(ui);
        Obj<JoinMemoryRoomUI>("JoinMemoryRoom", Obj("noticeObj", ui).transform, false);
        Obj<Toast>("toastUI", ui, false).AddComponent<UILabel>();
        Obj<WaitSmartCallBackUI>("waitSmartCallBack", ui, false);
        Obj<DisConnectLogoUI>("disConnectLogo", ui, false);
        NoviceCourse(ui);
    }

    // the table's geometry as Config implies: the balls rest at ballHigh, the pockets at x ±1.3 / 0, z ±0.66, the
    // cushion noses at |x| 1.27 and |z| 0.635, the jaws along Formula.arcCollidePoint's arcs. Boxes only, no art.
    static Transform Table()
    {
        GameObject table = Obj("PoolEightTable");
        table.tag = "PoolEightTable";
        float y = Config.ballHigh;
        Obj("CenterPoint", table.transform).transform.localPosition = new Vector3(0, y, 0);
        // the bed: TableTop triggers a ball on the table is in (the cue ball's OnTriggerStay handles the step's contacts).
        // Middle between the end jaws, Middle1 along the side rails, and across each mouth a piece under the pocket's
        // name reaching a little further: leaving it last, a ball is over the hole and drops. Kept out of raycasts.
        Transform bed = Obj("TableTop", table.transform).transform;
        // A 2.54 by 1.07 box about the centre: x reaches ±1.27 and z reaches ±0.535, the ends of
        // the end cushions.
        Piece(bed, "Middle", 0, 0, 0, 2.54f, 1.07f);
        foreach (int sz in new[] { 1, -1 })
        {
            // Each Mouth piece sits under an object named after its pocket.
            // BallTrigger.OnTriggerExit reads the parent's name to pick the pocket. Middle and
            // Middle1 sit under TableTop and match no pocket.
            string side = sz > 0 ? "Left" : "Right";
            // The side mouth is centred at z ±0.52575 with depth 0.1515, so it spans |z| 0.45 to
            // 0.6015, 0.24 wide around x 0.
            Piece(Obj(side + "Middle", bed).transform, "Mouth", 0, sz * 0.52575f, 0, 0.24f, 0.1515f);
            foreach (int sx in new[] { 1, -1 })
            {
                // Each of the four pieces is centred at x ±0.635 and is 1.09 long. That covers |x|
                // 0.09 to 1.18, along the side cushions from 0.09 to 1.181, and |z| 0.535 to
                // 0.599.
                Piece(bed, "Middle1", sx * 0.635f, sz * 0.56725f, 0, 1.09f, 0.0645f);
                // The corner mouth is turned ±45 degrees with the sign of sx·sz, so it lies across
                // the corner's diagonal.
                Piece(Obj(side + (sx > 0 ? "Top" : "Bottom"), bed).transform, "Mouth", sx * 1.1775f, sz * 0.5375f, 45 * sx * sz, 0.2687f, 0.1626f);
            }
        }
        // the cushions: TableEdge triggers the balls rebound on, the end rails, the side rails and the jaws each side of a
        // pocket, named as BallTrigger.ballRebound and Line read them
        Transform rails = Obj("TableEdge", table.transform).transform;
        Vector3 centre = new Vector3(0, y, 0);
        foreach (int sx in new[] { 1, -1 })
        {
            string end = sx > 0 ? "Top" : "Bottom";
            // The end cushion runs along x ±1.27 between z ±0.535, measured against the centre so
            // its box lies outside the bed.
            Cushion(rails, end + "Center", new Vector3(sx * 1.27f, y, -0.535f), new Vector3(sx * 1.27f, y, 0.535f), centre);
            foreach (int sz in new[] { 1, -1 })
            {
                string side = (sz > 0 ? "Left" : "Right") + end;
                // For sx = sz = 1 this gives TopRight and LeftTopRight by the corner, and
                // LeftTopLeft by the side pocket.
                string near = sx * sz > 0 ? "Right" : "Left", far = sx * sz > 0 ? "Left" : "Right"; // the jaws by the corner, by the side pocket
                // Each jaw's box is put on the far side from its own reference point, the corner
                // or the side pocket, not from the table centre.
                Vector3 corner = new Vector3(sx * 1.24f, y, sz * 0.6f), middle = new Vector3(0, y, sz * 0.6f);
                // The side cushions start at |x| 0.09, which leaves a 0.18 gap for the side
                // pocket.
                Cushion(rails, side + "Center", new Vector3(sx * 0.09f, y, sz * 0.635f), new Vector3(sx * 1.181f, y, sz * 0.635f), centre);
                Cushion(rails, end + near, new Vector3(sx * 1.271f, y, sz * 0.535f), new Vector3(sx * 1.336f, y, sz * 0.635f), corner);
                Cushion(rails, side + near, new Vector3(sx * 1.181f, y, sz * 0.635f), new Vector3(sx * 1.267f, y, sz * 0.695f), corner);
                Cushion(rails, side + far, new Vector3(sx * 0.09f, y, sz * 0.635f), new Vector3(sx * 0.049f, y, sz * 0.695f), middle);
            }
        }
        // BallTrigger rebounds a ball only off colliders with this tag.
        foreach (Transform cushion in rails) cushion.gameObject.tag = "TableEdge";
        // below the pockets, the ball return a potted ball falls on (the code puts a ball off the table at y 0.6)
        GameObject ret = Obj("BallReturn", table.transform);
        ret.layer = LayerMask.NameToLayer("Ignore Raycast");
        // The box is 0.1 thick, so its top lies at 0.6 minus the ball radius. A ball whose centre
        // is at 0.6 rests on it.
        ret.transform.position = new Vector3(0, 0.6f - Config.ballDiameter / 2 - 0.05f, 0);
        // 4 by 2.4 spans all six pockets (x ±1.3, z ±0.66). It is not a trigger: a potted ball,
        // once made solid, lands on it.
        ret.AddComponent<BoxCollider>().size = new Vector3(4, 0.1f, 2.4f);
        // the rails as GestureController reads them (in this order, each facing +x): the end rails' bands reach 0.15
        // into the table, the side rails' bands run 2.8 along the table from the bottom end
        Transform edges = Obj("BilliardEdge", Obj("SceneModel").transform).transform;
        Obj("Edge_Bottom", edges).transform.position = new Vector3(Config.leftBottomHoleX, y, 0);
        Obj("Edge_Top", edges).transform.position = new Vector3(Config.leftTopHoleX, y, 0);
        Obj("Edge_Left", edges).transform.position = new Vector3(Config.leftBottomHoleX - 0.1f, y, Config.leftTopHoleZ);
        Obj("Edge_Right", edges).transform.position = new Vector3(Config.leftBottomHoleX - 0.1f, y, Config.RightTopHoleZ);
        foreach (Transform edge in edges)
        {
            edge.gameObject.tag = "TableEdge";
            // Euler(0, 90, 0) turns local +z onto world +x.
            edge.rotation = Quaternion.Euler(0, 90, 0);
        }
        // the cushions as the gesture's ray meets them, through the pockets' centres. Untagged: no rebound on them.
        Transform gesture = Obj("EdgeTrigger", table.transform).transform;
        float hx = Config.leftTopHoleX, hz = Config.leftTopHoleZ;
        Cushion(gesture, "Left", new Vector3(-hx, y, hz), new Vector3(hx, y, hz), centre);
        Cushion(gesture, "Right", new Vector3(-hx, y, -hz), new Vector3(hx, y, -hz), centre);
        Cushion(gesture, "Top", new Vector3(hx, y, -hz), new Vector3(hx, y, hz), centre);
        Cushion(gesture, "Bottom", new Vector3(-hx, y, -hz), new Vector3(-hx, y, hz), centre);
        // The gesture cushions go on PocketTrigger, layer 10.
        foreach (Transform cushion in gesture) cushion.gameObject.layer = LayerMask.NameToLayer("PocketTrigger");
        return table.transform;
    }

    // a piece of the bed: WIDTH along the box's x, DEPTH along its z, turned ANGLE degrees about y
    static void Piece(Transform parent, string name, float x, float z, float angle, float width, float depth)
    {
        GameObject piece = Obj(name, parent);
        piece.tag = "TableTop";
        // The piece is in Ignore Raycast so a tap's ray passes through the bed.
        piece.layer = LayerMask.NameToLayer("Ignore Raycast");
        // This is a world position, and the parents sit at the origin.
        piece.transform.position = new Vector3(x, Config.ballHigh, z);
        piece.transform.rotation = Quaternion.Euler(0, angle, 0);
        BoxCollider box = piece.AddComponent<BoxCollider>();
        box.isTrigger = true;
        // The piece is 0.06 thick around ballHigh, so a ball's centre lies inside it while the
        // ball is on the table.
        box.size = new Vector3(width, 0.06f, depth);
    }

    // a cushion: a trigger box whose face runs from A to B, reaching 0.05 away from the side of INSIDE
    static void Cushion(Transform parent, string name, Vector3 a, Vector3 b, Vector3 inside)
    {
        // away is along turned a quarter turn in the x-z plane, then flipped if it points toward
        // INSIDE.
        Vector3 along = b - a, away = new Vector3(along.z, 0, -along.x).normalized;
        if (Vector3.Dot(away, inside - a) > 0) away = -away;
        GameObject cushion = Obj(name, parent);
        // The centre is offset by half the 0.05 thickness, so the face lies on AB. For TopCenter,
        // along is (0, 0, 1.07), away is (1, 0, 0), and the box spans x 1.27 to 1.32.
        cushion.transform.position = (a + b) / 2 + away * 0.025f;
        // LookRotation puts the box's z along AB, which is why the length goes in size.z.
        cushion.transform.rotation = Quaternion.LookRotation(along);
        BoxCollider box = cushion.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(0.05f, 0.06f, along.magnitude);
    }

    static void OnClick(Transform ui)
    {
        OnClick onClick = Obj<OnClick>("OnClick", ui).GetComponent<OnClick>();
        Transform game = ui.Find("GameUI/GameUI");
        onClick.setting = Obj<Setting>("Setting", game, false);
        onClick.black = Obj("Black", game, false);
        Setting setting = onClick.setting.GetComponent<Setting>();
        setting.blackBottom = onClick.black;
        setting.soundBtn = game.Find("Setting/Sound").gameObject;
        setting.lineBtn = game.Find("Setting/Line").gameObject;
        onClick.strikeBall_Button = game.Find("LookDown_Button").gameObject; // the button that enters StrikeBall
        onClick.backHomePage_Button = game.Find("BackHomePage_Button").gameObject;
        onClick.lookDownUp_Button = game.Find("LookDownUp_Button").gameObject;
        onClick.zhaGan_Button = game.Find("ZhaGan_Button").gameObject;
        onClick.readHit_Button = game.Find("ReadHit_Button").gameObject;
        onClick.rotate_Button = game.Find("Rotate_Button").gameObject;
        onClick.Expression_Button = game.Find("Expression_Button").gameObject;
        onClick.menu_Button = game.Find("Menu_Button").gameObject;
        onClick.free_Button = game.Find("Free_Button").gameObject;
        game.Find("Free_Button/Free_Button_Sprite").gameObject.AddComponent<AnimationSprite>();
        // the menu's SetUp toggles: radio pairs that report to OnClick
        string[] toggles = { "Toggle_1/Toggle_Left", "Toggle_1/Toggle_Right", "Toggle_2/Toggle_Nine", "Toggle_2/Toggle_Snooker",
            "Toggle_3/Toggle_Amateur", "Toggle_3/Toggle_Major" };
        for (int i = 0; i < toggles.Length; i++)
        {
            GameObject toggle = game.Find("BombBox/SetUp_Sprite/" + toggles[i]).gameObject;
            // i / 2 + 1 pairs the toggles: 0 and 1 form group 1, 2 and 3 group 2, 4 and 5 group 3.
            toggle.GetComponent<UIToggle>().group = i / 2 + 1;
            // Assigning onClick replaces any earlier handler instead of adding one.
            UIEventListener.Get(toggle).onClick = onClick.UIActive;
        }
    }

    static void GameUI(Transform ui)
    {
        GameObject gameUI = ui.Find("GameUI").gameObject;
        // The panel is turned off before GameUI is added, so that script's Awake and OnEnable wait
        // until the panel is shown.
        gameUI.SetActive(false);
        GameUI script = gameUI.AddComponent<GameUI>();
        // the expression panel's faces: a tap hands the face to ExpressiOnClick
        for (int i = 1; i <= 6; i++)
            UIEventListener.Get(Obj("expression_" + i, gameUI.transform.Find("GameUI/Expression"))).onClick = script.ExpressiOnClick;
        RotateBall(gameUI, gameUI.transform.Find("GameUI"));
    }

    static void RotateBall(GameObject owner, Transform panel)
    {
        RotateBall rotate = owner.AddComponent<RotateBall>();
        rotate.rotateObj = panel.Find("Rotate_Sprite").gameObject;
        // the spin panel's highlights, off until a touch picks one
        Obj("Choose_Centeer", rotate.rotateObj.transform, false);
        // 8 directions times 2 rings gives 16 highlights, beside the centre one.
        foreach (string part in new[] { "Up", "Down", "Left", "Right", "LeftUp", "LeftDown", "RightUp", "RightDown" })
            foreach (string ring in new[] { "_Down", "_Up" })
                Obj("Choose_" + part + ring, rotate.rotateObj.transform, false);
        rotate.smallRotateObj = panel.Find("Rotate_Button").gameObject;
        rotate.blackBottom = panel.Find("Black").gameObject;
    }

    static void HomePage(Transform ui)
    {
        Transform home = Obj<HomePageUI>("homePageUI", ui).transform;
        Obj<RoomList>("Room", home);
        Obj<HomePageOnClick>("HomePageOnClick", home);
        Obj<MessageUI>("Message", home);
        Obj<FriendPKUI>("FriendPK", home, false);
        // the create-room panel: the new one (HongBao / Gold / FriendPK toggles) and the old friend-PK one (Mode1-3) that
        // FriendPK's CreateRoom_Button opens by the same name; each create button reports to its own panel's script
        GameObject create = Obj<NewCreateRoomUI>("CreateRoom", home, false);
        // Both scripts sit on one object, and each create button below reports to a different one.
        CreateRoomUI old = create.AddComponent<CreateRoomUI>();
        UIEventListener.Get(create.transform.Find("CreateRoom_Button").gameObject).onClick = create.GetComponent<NewCreateRoomUI>().OnActive;
        UIEventListener.Get(create.transform.Find("FriendPK_Mode/CreateRoom_Button").gameObject).onClick = old.OnActive;
        Obj<SearchRoomUI>("SeachRoom", home, false);
        Obj<ChooseMode>("SelectMode", home, false);
        Obj<WaitPlayerSelectUI>("WaitPlayerSelect", home, false);
        Obj<GameModeShow>("GameModeShow", home, false);
        Obj<MatchingUI>("Matching", home, false);
    }

    static void OtherUI(Transform ui)
    {
        // always on: the code shows and hides its panels (GameGiveUp, Ranking) without it
        Transform other = Obj("otherUI", ui).transform;
        PlayerInfoUI info = Obj<PlayerInfoUI>("PlayerInfo", other, false).GetComponent<PlayerInfoUI>();
        Obj<BattleinfoUI>("Battleinfo", info.transform, false).GetComponent<BattleinfoUI>().playerInfo = info.gameObject;
        Obj("History", info.transform, false);
        Obj("Follow", info.transform, false);
        Obj("Ranking", other, false);
        Obj<BreakUI>("Break", other, false);
        Obj<GameGiveUpUI>("GameGiveUp", other, false);
    }

    static void ScrollViews(Transform ui)
    {
        Transform views = Obj("scrollView", ui).transform;
        Obj<UIScrollView>("Room", views);
        History_ScrollView history = Obj<History_ScrollView>("Grid", Obj<UIScrollView>("History", views, false).transform).GetComponent<History_ScrollView>();
        history.history_view = history.transform.parent.GetComponent<UIScrollView>();
        Follow_ScrollView follow = Obj<Follow_ScrollView>("Grid", Obj<UIScrollView>("Follow", views, false).transform).GetComponent<Follow_ScrollView>();
        follow.follow_view = follow.transform.parent.GetComponent<UIScrollView>();
        PlayerInfoUI info = ui.Find("otherUI/PlayerInfo").GetComponent<PlayerInfoUI>();
        info.history_view = history.history_view.gameObject;
        info.follow_view = follow.follow_view.gameObject;
        Ranking_ScrollView ranking = Obj<Ranking_ScrollView>("Grid", Obj<UIScrollView>("Ranking", views, false).transform).GetComponent<Ranking_ScrollView>();
        ranking.ranking_view = ranking.transform.parent.GetComponent<UIScrollView>();
        ranking.rankRule = Obj("RankRule", ui.Find("otherUI/Ranking"), false);
    }

    static void GameOver(Transform ui)
    {
        Transform over = Obj<GameOverUI>("gameoverUI", ui, false).transform;
        Obj<SuccessUI>("Success", over, false);
        Obj("Fail", over, false);
        Obj<HBSucessUI>("HBSuccess", over, false);
        Obj<OhterExitAgainGame>("OhterExitAgainGame", over, false);
        Obj<WaitPlayerSelectAgainGame>("WaitPlayerSelectAgainGame", over, false);
        Obj<ShareMatchUI>("ShareMatch", over, false);
        Obj("GameoverBg", over, false);
    }

    static void BuyToApp(Transform ui)
    {
        Transform buy = Obj("buyToApp", ui).transform;
        Obj<NeedMoreSilverUI>("NeedMoreSilver", buy, false);
        Obj<BuyExpressionUI>("BuyExpression", buy, false);
        Obj<BuyGoldUI>("BuyGold", buy, false);
        Obj<BuyVipUI>("BuyVip", buy, false);
        Obj<BuyVipSilverUI>("BuyVipSilver", buy, false);
        Obj<BuyCueUI>("BuyCue", buy, false);
    }

    static void NoviceCourse(Transform ui)
    {
        Transform course = Obj<NoviceCourse>("noviceCourse", ui, false).transform;
        // These are Plan0 to Plan8, and GetChild(0) is Plan0, the first created.
        for (int i = 0; i < 9; i++) Obj("Plan" + i, course);
        RotateBall(course.GetChild(0).gameObject, course.GetChild(0));
        // the game panel's buttons whose presses go to NoviceCourse.OnChickEvent
        foreach (string button in new[] { "LookDown_Button", "BackHomePage_Button", "ReadHit_Button", "Strike_Button" })
            Obj(button, course.GetChild(0));
    }
}
