// Stand-in for the Android app's activity (com.unity3d.player.UnityPlayer.currentActivity): vibration, share,
// finishing, the phone's sensors, the rank request's encoding and the app store, which always answers unpaid.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

// only the tests may set what the store answers
[assembly: InternalsVisibleTo("Game.Tests")]

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static Activity currentActivity = new Activity();

        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            Player.UnitySendMessage(objectName, methodName, message);
        }
    }

    public class Activity
    {
        public readonly List<string> log = new List<string>();
        public bool sensorsOn;
        // what the store answers: unpaid, unless a test sets its own answer (which credits the user on its
        // in-process server, as the store's backend would, and returns true); nothing else can reach it
        internal Func<string, bool> storePays = item => false;

        void Log(string line)
        {
            log.Add(line);
            Console.Error.WriteLine("[activity] " + line);
        }

        public void vibrate() { Log("vibrate"); }
        public void share() { Log("share"); }
        public void OnFinsh() { Log("finish"); Application.Quit(); }
        public void readSensor() { Log("readSensor"); sensorsOn = true; }

        // the phone's sensors, once readSensor has started them
        public bool Sensor(string objectName, string methodName, string value)
        {
            if (!sensorsOn) return false;
            UnityPlayer.UnitySendMessage(objectName, methodName, value);
            return true;
        }

        public void encryption(string kind, string json)
        {
            UnityPlayer.UnitySendMessage("Encryption", "encryptionCallBack", kind + "@" + Encode(json));
        }

        public static string Encode(string json)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        public void buyGoldToAPP() { Store("gold"); }
        public void buyVIPToAPP() { Store("vip"); }
        public void buyCueToApp() { Store("cue"); }
        public void bangDingCueToApp() { Store("bindCue"); }

        // the store closes and the app comes back to the foreground
        void Store(string item)
        {
            Log("store " + item + (storePays(item) ? " paid" : " unpaid"));
            UnityPlayer.UnitySendMessage("SmartFoxCallBack", "onResume", "");
        }
    }
}
