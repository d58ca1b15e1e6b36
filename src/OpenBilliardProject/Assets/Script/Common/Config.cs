/// <summary>
/// Collects tuning values shared across scripts. Message-type codes are compile-time integer
/// constants. Camera poses, table geometry, cue-ball placement limits, friction and elasticity
/// coefficients, cue-force and Bluetooth thresholds, and pocket positions are public static fields.
/// These fields are not readonly, so any script can change them at runtime and every reader then
/// sees the new value. CameraMove reads the start-pose fields when tweening the camera back.
/// </summary>
public class Config
{
    // 协议类型
    /**
     * 0 '连接'
     * 1 '投影点'
     * 2 '击球'
     * 3 '交换击球'
     * 4 '选色'
     * 5 '回合结束'
     * 6 '游戏结束'
     * 7 '黑 8 接清'
     * 8 '移动母球'
     * 9 '游戏重新连接'
     * 1000 心跳
     */

    public const int LoginOneMsgType = 0;
    public const int LoginMsgType = 1;

    public const int Strike = 2;

    public const int Change = 3;

    public const int ChooseColor = 4;

    public const int RoundOver = 5;

    public const int GameOver = 6;

    public const int GameCatch = 7;

    public const int MoveCueBall = 8;

    public const int Reconnect = 9;

    /// <summary>
    /// Code 10 follows the 0–9 codes listed above, and the heartbeat code sits apart from them at
    /// 1000.
    /// </summary>
    public const int STRIKE_PLAYER = 10;        // 做球


    public const int Heart = 1000;

    /// <summary>
    /// Start pose used by CameraMove.backPosition on the negative-x side. The positive-x side uses
    /// -startLayPosX and -startLayRotY instead.
    /// </summary>
    public static float startLayPosX = -3f;
    public static float startLayPosY = 2.7f;
    public static float startLayPosZ = 0f;

    public static float startLayRotX = 30f;
    public static float startLayRotY = 90f;
    public static float startLayRotZ = 0f;

    public static float fieldView = 50f;

    public static float startNewLayPosX = -2.7f;
    public static float startNewLayPosY = 2.9f;
    public static float startNewLayPosZ = 0f;

    public static float startNewLayRotX = 40f;
    public static float startNewLayRotY = 90f;
    public static float startNewLayRotZ = 0f;

    /// <summary>
    /// Overhead pose: pitch 90 looks straight down from 4.5 units up.
    /// </summary>
    public static float chooseLayPosX = 0f;
    public static float chooseLayPosY = 4.5f;
    public static float chooseLayPosZ = 0.005f;

    public static float chooseLayRotX = 90f;
    public static float chooseLayRotY = 90f;
    public static float chooseLayRotZ = 0f;

    public static float ballHigh = 0.829f;
    public static float ballDiameter = 0.057f;

    //开球
    public static float startLayCueBallLeft = 0.608f;
    /// <summary>
    /// Break-placement limits: left is +0.608 and right -0.608. Up and down span -1.235 to -0.65, a
    /// narrower band than the ±1.24 used for later placements.
    /// </summary>
    public static float startLayCueBallRight = -0.608f;
    public static float startLayCueBallUp = -0.65f;
    public static float startLayCueBallDown = -1.235f;

    // 非开球
    public static float anyLayCueBallLeft = 0.608f;
    public static float anyLayCueBallRight = -0.608f;
    public static float anyLayCueBallUp = 1.24f;
    public static float anyLayCueBallDown = -1.24f;

    public static float fixTime = 0.005f;

    public static float rollFriction = 0.12f;//滚动摩擦力

    public static float slideFriction = 0.65f;
    public static float angleSlideFriction = 0.8f;

    public static float slideTableSurfaceFriction = 0.3f;
    public static float slideTableFriction = 0.7f;//滑动产生的摩擦力
    public static float m = 0.5f;
    public static float n = 0.2f;

    public static float airFriction = 0.001f;//空气摩擦力

    public static float collideForce = 0.8f;//球完全碰后速度
    public static float ballFriction = 0.015f;//球碰撞摩擦
    // 球对球弹性系数
    public static float e = 0.9f;
    // 球对墙弹性系数
    public static float e1 = 0.75f;
    public static float cueMaxForce = 6.5f;

    public static float cueProgress = 0.5f;

    public static float dragAngularHorizontal = 1f;
    public static float dragBackAngularVertical = 4f;
    public static float dragFrontAngularVertical = 0.8f;
    public static float dampingRollAngularVertical = 0.9f;
    public static float dampingSlideAngularVertical = 0.5f;

    // 模式
    public static string zoon = "AndroidExtension";

    // 投影公式参数
    public static float k1 = 0.4f;
    public static float k2 = 0.3f;
    public static float k3 = 0.3f;
    public static float k4 = 0.3f;
    public static float k5 = 0.8f;
    public static float k6 = 0.5f;
    public static float k7 = 0.1f;
    public static float k8 = 0.6f;

    // 向量放大倍数
    public static int vecScale = 10000;

    public static float tipsTime = 3f;


    // 蓝牙参数

    // 蓝牙最小值
    public static float bleForceMin = 3.5f;
    // 蓝牙最大值
    public static float bleForceMax = 13.856f;
    // 击球时间限制 a and b 防止手机角度问题
    public static float clickTimeMax = 0.35f;
    // 击球距离 用来计算蓝牙数值
    public static float radius = 24f;
    // 击球距离大于 radiusMultiple * radius 就取蓝牙最大值
    public static float radiusMultiple = 6.5f;
    // 挥杆阈值与力度修正（0 九球杆 / 1 斯诺克杆）：峰值过阈值才出杆，力度 cueMaxForce * (峰值 - 修正)
    public static float strikeTemp_0 = 2f;
    public static float strikeValue_0 = 1f;
    public static float strikeTemp_1 = 3f;
    public static float strikeValue_1 = 2f;

    // 投影公式的系数
    public static float calculation = 10000f;

    // 远程推送链接
    public static string remoteHost = "203.0.113.10";

    // 13 位置参数设置
    public static float leftTopHoleX = 1.3f;
    public static float leftTopHoleZ = 0.66f;
    public static float leftCenterHoleX = 0f;
    public static float leftCenterHoleZ = 0.66f;
    public static float leftBottomHoleX = -1.3f;
    public static float leftBottomHoleZ = 0.66f;
    public static float RightTopHoleX = 1.3f;
    public static float RightTopHoleZ = -0.66f;
    public static float RightCenterHoleX = 0f;
    public static float RightCenterHoleZ = -0.66f;
    public static float RightBottomHoleX = -1.3f;
    public static float RightBottomHoleZ = -0.66f;

    public static float itweenTime = 1.5f;

}
