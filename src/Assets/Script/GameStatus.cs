/*
 * Reads and writes the player's local settings in Unity PlayerPrefs under fixed keys, and reports
 * whether the device has any network. initGame writes every default once and sets the initGame
 * flag to 1; getInitGame reads that flag. Each getter falls back to the same default that initGame
 * writes, so reading a value before initGame has run returns the same result. Each setter calls
 * PlayerPrefs.Save, so a change is written at once.
 */
using UnityEngine;

/// <summary>
/// 本机设置（保存在 PlayerPrefs）与网络状态
/// </summary>
public class GameStatus
{
    private const string INIT_GAME = "initGame";
    private const string HAND = "hand";
    private const string USE_CLUB = "useClub";
    private const string USE_CUE = "useCue";
    private const string SOUND = "sound";
    private const string LINE = "line";
    private const string NOVICE_COURSE = "noviceCourse";

    /// <summary>
    /// 设备是否有网络
    /// </summary>
    public static bool NetWorkStatus()
    {
        // Checks only that some network (carrier or local) is reachable; it does not test whether
        // a server answers.
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    /// <summary>
    /// 设置是否已初始化：0 未初始化，1 已初始化
    /// </summary>
    public static int getInitGame()
    {
        // Returns 0 when the key was never written, so a fresh install reads as not initialized.
        return PlayerPrefs.GetInt(INIT_GAME, 0);
    }

    /// <summary>
    /// 第一次运行时写入默认设置
    /// </summary>
    public static void initGame()
    {
        PlayerPrefs.SetString(HAND, "right");
        PlayerPrefs.SetInt(USE_CLUB, 0);
        PlayerPrefs.SetInt(USE_CUE, 0);
        PlayerPrefs.SetInt(SOUND, 1);
        PlayerPrefs.SetInt(LINE, 1);
        // Written after the other defaults, so the flag is set only once all of them are in place.
        PlayerPrefs.SetInt(INIT_GAME, 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 操作手："left" / "right"
    /// </summary>
    public static string getHand()
    {
        return PlayerPrefs.GetString(HAND, "right");
    }

    public static void setHand(string hand)
    {
        PlayerPrefs.SetString(HAND, hand);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 球杆类型：0 / 1
    /// </summary>
    public static int getUseClub()
    {
        return PlayerPrefs.GetInt(USE_CLUB, 0);
    }

    public static void setUseClub(int club)
    {
        PlayerPrefs.SetInt(USE_CLUB, club);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 击球方式：0 手机（业余），1 蓝牙球杆（专业）
    /// </summary>
    public static int getUseCue()
    {
        return PlayerPrefs.GetInt(USE_CUE, 0);
    }

    public static void setUseCue(int cue)
    {
        PlayerPrefs.SetInt(USE_CUE, cue);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 音效：1 开，0 关
    /// </summary>
    public static int getSound()
    {
        return PlayerPrefs.GetInt(SOUND, 1);
    }

    public static void setSound(int sound)
    {
        PlayerPrefs.SetInt(SOUND, sound);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 瞄准线：1 显示，0 隐藏
    /// </summary>
    public static int getLine()
    {
        return PlayerPrefs.GetInt(LINE, 1);
    }

    public static void setLine(int line)
    {
        PlayerPrefs.SetInt(LINE, line);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 新手教程已完成："1"
    /// </summary>
    public static void setNoviceCourse(string noviceCourse)
    {
        PlayerPrefs.SetString(NOVICE_COURSE, noviceCourse);
        PlayerPrefs.Save();
    }
}
