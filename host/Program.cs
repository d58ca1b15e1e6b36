// The start: stands in for the phone. It sets the settings, registers the Android side and the scenes, loads scene 0,
// hands the user to MainGame.getUserCode as the Android app does, then runs frames and the commands it reads.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using com.example.smart_android;
using com.unity3d.player;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Main parses the options, builds one Phone and feeds it one line at a time. It returns 0 when the
/// input ends or the game quits, and 2 on bad options.
/// </summary>
public static class Program
{
    const string Usage = "usage: host --user NAME@TOKEN[@CUEMAC[@TEAM]] [--server 127.0.0.1] [--data DIR] [--script FILE] [--cue MAC]";

    public static int Main(string[] args)
    {
        string user = null, server = "127.0.0.1", data = null, script = null;
        // Options come in pairs, so i steps by 2, and a flag given last gets a null value. An
        // unknown word clears user and stops the loop, so "--user a@b --verbose x" ends with the
        // usage text and exit code 2.
        for (int i = 0; i < args.Length; i += 2)
        {
            string value = i + 1 < args.Length ? args[i + 1] : null;
            switch (args[i])
            {
                case "--user": user = value; break;
                case "--server": server = value; break;
                case "--data": data = value; break;
                case "--script": script = value; break;
                case "--cue": BluetoothLEHardwareInterface.cueAddress = value; break; // the electronic cue in range
                default: user = null; i = args.Length; break;
            }
        }
        // server is null only when --server is the last argument.
        if (user == null || server == null)
        {
            Console.Error.WriteLine(Usage);
            return 2;
        }
        Phone phone = new Phone(user, server, data);
        TextReader input = script != null ? new StreamReader(script) : Console.In;
        string line;
        // Each command's output is written as soon as it runs; no line after the one that makes
        // Ended true is read.
        while (!phone.Ended && (line = input.ReadLine()) != null)
            Console.Write(phone.Execute(line));
        return 0;
    }
}

/// <summary>
/// The settings the constructor writes are static (Config, Screen, Time, UnityPlayer), so every
/// Phone shares them and a new Phone overwrites the previous one's.
/// </summary>
public class Phone
{
    public Phone(string user, string server, string dataDir)
    {
        // The plugin and player state is reset first, before any setting or scene touches it.
        GameSmartFoxAndroid.Reset();
        BluetoothLEHardwareInterface.FinishDeInitialize(); // a new app: the plugin starts uninitialised
        Player.Reset();
        Config.remoteHost = server;
        if (dataDir != null) Application.persistentDataPath = dataDir;
        Screen.width = 750;
        Screen.height = 1334;
        Time.fixedDeltaTime = Config.fixTime;
        UnityPlayer.currentActivity = new Activity();
        // These map the Java class names the scripts ask AndroidJavaObject for onto the C# types
        // that play those classes' part.
        AndroidJavaObject.Register("com.unity3d.player.UnityPlayer", typeof(UnityPlayer));
        AndroidJavaObject.Register("com.example.smart_android.GameSmartFoxAndroid", typeof(GameSmartFoxAndroid));
        Scenes.Register();
        // Scene 0 is loaded and a frame run before the message, so the MainGame object that
        // Scenes.LoadingScene creates exists to receive getUserCode; the second frame lets it act
        // on the user.
        SceneManager.LoadScene(0);
        Player.Frame();
        UnityPlayer.UnitySendMessage("MainGame", "getUserCode", user);
        Player.Frame();
    }

    public bool Ended { get { return Player.QuitRequested; } }

    // Runs one command line; returns what it prints.
    public string Execute(string line)
    {
        // The line splits into at most four words and the last keeps its spaces, so "send Obj
        // Method a b" passes "a b" as one argument.
        string[] w = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return "";
        try
        {
            switch (w[0])
            {
                case "wait": Player.Run(Number(w[1])); return "";
                case "click": return Click(w[1], w[2]);
                case "touch":
                    // Any first word other than "up" holds the touch down; the frame after it lets
                    // the scripts see the touch.
                    Input.SetTouch(new Vector3(Number(w[2]), Number(w[3]), 0), w[1] != "up");
                    Player.Frame();
                    return "";
                case "send":
                    string arg = w.Length > 3 ? w[3] : "";
                    // PhoneStrike and MoveCue are reached only through the activity's Sensor,
                    // which can refuse them; every other object gets the message directly. A
                    // missing argument is sent as "".
                    if ((w[1] == "PhoneStrike" || w[1] == "MoveCue") && !UnityPlayer.currentActivity.Sensor(w[1], w[2], arg))
                        return "sensors are off\n";
                    if (w[1] != "PhoneStrike" && w[1] != "MoveCue") UnityPlayer.UnitySendMessage(w[1], w[2], arg);
                    Player.Frame();
                    return "";
                case "cue":
                    BluetoothLEHardwareInterface.FeedAccelerometer(Number(w[1]), Number(w[2]), Number(w[3]));
                    Player.Frame();
                    return "";
                case "screen": return ScreenText();
                case "quit": Application.Quit(); return "";
                default: return "unknown command: " + w[0] + "\n";
            }
        }
        catch (IndexOutOfRangeException)
        {
            return "missing argument: " + line + "\n";
        }
        catch (FormatException)
        {
            return "not a number: " + line + "\n";
        }
    }

    /// <summary>
    /// With the invariant culture, "0.5" parses the same in every locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // Presses BUTTON under PATH: its UIButton / UIEventListener handlers, else the scene's message to PATH's scripts.
    static string Click(string path, string buttonName)
    {
        // GameObject.Find sees only active objects, so a hidden panel is reported as missing.
        GameObject target = GameObject.Find(path);
        if (target == null) return "no active object " + path + "\n";
        // The whole subtree is searched by name first; Transform.Find then also accepts a slash
        // path such as "Setting/Sound".
        Transform button = Descendant(target.transform, buttonName) ?? target.transform.Find(buttonName);
        button.gameObject.SendMessage("OnClick", null); // NGUI's press message: a toggle flips
        UIButton[] buttons = button.gameObject.GetComponents<UIButton>();
        UIEventListener[] listeners = button.gameObject.GetComponents<UIEventListener>();
        // Only the first UIButton and the first UIEventListener count, and at most one of them
        // runs: the button's onClick list when it has entries, otherwise the listener's delegate.
        bool pressed = buttons.Length > 0 && buttons[0].onClick.Count > 0;
        bool listened = !pressed && listeners.Length > 0 && listeners[0].onClick != null;
        try
        {
            if (pressed) EventDelegate.Execute(buttons[0].onClick);
            else if (listened) listeners[0].onClick(button.gameObject);
        }
        catch (Exception e)
        {
            // as the engine does with a script's exception: logged, and the game goes on
            Player.Exceptions.Add(e);
            Debug.LogException(e);
        }
        // When the button has no handler, the press goes to the target's scripts under each of the
        // three message names, with the button as argument.
        if (!pressed && !listened)
            foreach (string handler in new[] { "UIActive", "OnActive", "OnChickEvent" })
                target.SendMessage(handler, button.gameObject);
        // One frame after every click lets the scene react before the next command.
        Player.Frame();
        return "";
    }

    /// <summary>
    /// The search is depth-first in child order: a child's whole subtree is searched before its
    /// next sibling, so the first match in that order wins.
    /// </summary>
    static Transform Descendant(Transform t, string name)
    {
        foreach (Transform c in t)
        {
            if (c.name == name) return c;
            Transform d = Descendant(c, name);
            if (d != null) return d;
        }
        return null;
    }

    public static string PathOf(Transform t)
    {
        // For example, the message label built by Scenes gives "UI Root/Camera/Message_Label".
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    // What the screen shows: every active label, every picture (a head: its texture's name), every ball on the table,
    // the cue's aim (where its line ends: on a ball's trigger, a rail) and the bridge-hand guide.
    public static string ScreenText()
    {
        // Sections come in a fixed order: labels, textures, sprites, balls, cue, hands. Newlines
        // in label text become "\n" so each entry stays on one line.
        StringBuilder sb = new StringBuilder();
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
            if (!string.IsNullOrEmpty(label.text))
                sb.Append(PathOf(label.transform)).Append(": ").Append(label.text.Replace("\n", "\\n")).Append('\n');
        foreach (UITexture picture in UnityEngine.Object.FindObjectsOfType<UITexture>())
            if (picture.mainTexture != null)
                sb.Append(PathOf(picture.transform)).Append(": [").Append(picture.mainTexture.name).Append("]\n");
        // a sprite the code chose (an expression, a ball's group), while it shows
        foreach (UISprite sprite in UnityEngine.Object.FindObjectsOfType<UISprite>())
            if (sprite.spriteName != "" && sprite.color.a > 0 && sprite.transform.lossyScale.x > 0)
                sb.Append(PathOf(sprite.transform)).Append(": <").Append(sprite.spriteName).Append(">\n");
        foreach (GameObject ball in GameObject.FindGameObjectsWithTag("Ball"))
            At(sb, ball.transform);
        // The cue's aim is its y rotation to a tenth of a degree. The line's end is the last point
        // of the renderer found under ballDic[0], written only while that renderer is enabled.
        GameObject cue = GameFactory.GetInstance().cueObj;
        if (cue != null && cue.activeInHierarchy)
        {
            sb.Append(PathOf(cue.transform)).Append(string.Format(CultureInfo.InvariantCulture, " aims at {0:F1} degrees", cue.transform.eulerAngles.y));
            LineRenderer line = GameFactory.GetInstance().ballDic[0].transform.Find("Line").GetComponent<LineRenderer>();
            if (line.enabled) At(sb.Append(", its line ends"), line.GetPosition(line.positionCount - 1), "");
            sb.Append('\n');
        }
        // Only hands active in the hierarchy are listed; Scenes creates Hand0 to Hand3 inactive.
        if (GestureController.instance != null)
            foreach (Transform hand in GestureController.instance.transform)
                if (hand.gameObject.activeInHierarchy) At(sb, hand);
        return sb.ToString();
    }

    static void At(StringBuilder sb, Transform t)
    {
        At(sb.Append(PathOf(t)), t.position, "\n");
    }

    /// <summary>
    /// Positions use three decimals in the invariant culture. END lets the cue's entry continue on
    /// the same row, while the other overload ends with a newline.
    /// </summary>
    static void At(StringBuilder sb, Vector3 p, string end)
    {
        sb.Append(string.Format(CultureInfo.InvariantCulture, " at {0:F3} {1:F3} {2:F3}", p.x, p.y, p.z)).Append(end);
    }
}
