// Stand-in for the Unity Bluetooth LE plugin's BluetoothLEHardwareInterface: the phone as a BLE central, with the electronic cue as the only device.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BluetoothLEHardwareInterface
{
    // Setting: the address of the cue in range (e.g. "C8:FD:19:3A:7B:21"); null or empty: no cue in range.
    // Changing it away from a connected cue drops that link.
    public static string cueAddress;

    // The cue: its advertised name, its UART-like service and the characteristic that notifies the
    // accelerometer packets (the ids BluetoothLE.read subscribes to).
    private const string CueName = "E-Cue";
    private const string CueService = "6e400001-b5a3-f393-e0a9-e50e24dcca9e";
    private const string CueNotifyCharacteristic = "6e400003-b5a3-f393-e0a9-e50e24dcca9e";
    // First byte of a packet; BluetoothLE reads the three values after it.
    private const byte FrameHeader = 0x55;

    private static readonly object gate = new object();
    private static List<Action> pending = new List<Action>();
    private static BluetoothDeviceScript receiver;

    private static bool scanning;
    private static bool scanRssiOnly;
    private static string scanReported;
    private static Action<string, string> scanFound;
    private static Action<string, string, int, byte[]> scanFoundWithAdvertising;

    private static string connectingAddress;
    private static string linkAddress;
    private static readonly List<Action<string>> linkLostHandlers = new List<Action<string>>();
    private static Action<string, byte[]> subscriber;
    private static string subscriberAddress;
    private static bool paused;

    // Starts the plugin: a receiver object "BluetoothLEReceiver" (kept across scenes) that delivers the
    // plugin's reports on the main loop, then the report that it is ready. The phone's Bluetooth is
    // always on here, so errorAction is never called.
    public static BluetoothDeviceScript Initialize(bool asCentral, bool asPeripheral, Action action, Action<string> errorAction)
    {
        if (receiver == null)
        {
            GameObject go = new GameObject("BluetoothLEReceiver");
            receiver = go.AddComponent<BluetoothDeviceScript>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }
        Queue(() =>
        {
            if (action != null)
                action();
        });
        return receiver;
    }

    // Ends the plugin: forgets scan, connection and subscription and removes the receiver.
    public static void FinishDeInitialize()
    {
        lock (gate)
        {
            scanning = false;
            scanFound = null;
            scanFoundWithAdvertising = null;
            connectingAddress = null;
            linkAddress = null;
            linkLostHandlers.Clear();
            subscriber = null;
            subscriberAddress = null;
            paused = false;
            pending.Clear();
        }
        if (receiver != null)
            UnityEngine.Object.Destroy(receiver.gameObject);
        receiver = null;
    }

    // Scans until StopScan: the cue in range (cueAddress), when it offers one of the services asked for
    // (null: any), is reported once per scan with its address and name; with rssiOnly only through the
    // advertising action (address, name, rssi, advertising data).
    public static void ScanForPeripheralsWithServices(string[] serviceUUIDs, Action<string, string> action,
        Action<string, string, int, byte[]> actionAdvertisingInfo = null, bool rssiOnly = false)
    {
        lock (gate)
        {
            bool offersService = serviceUUIDs == null || serviceUUIDs.Length == 0;
            if (!offersService)
            {
                foreach (string uuid in serviceUUIDs)
                    offersService |= SameId(uuid, CueService);
            }
            scanning = offersService;
            scanRssiOnly = rssiOnly;
            scanReported = null;
            scanFound = action;
            scanFoundWithAdvertising = actionAdvertisingInfo;
        }
    }

    public static void StopScan()
    {
        lock (gate)
        {
            scanning = false;
        }
    }

    // Connects to the cue when it is in range: reports the connection, the cue's service and its notifying
    // characteristic. disconnectAction is called when the link is lost later. A device not in range never
    // answers.
    public static void ConnectToPeripheral(string name, Action<string> connectAction, Action<string, string> serviceAction,
        Action<string, string, string> characteristicAction, Action<string> disconnectAction = null)
    {
        lock (gate)
        {
            if (string.IsNullOrEmpty(name) || name != cueAddress)
                return;
            connectingAddress = name;
            linkLostHandlers.Clear();
            if (disconnectAction != null)
                linkLostHandlers.Add(disconnectAction);
        }
        Queue(() =>
        {
            lock (gate)
            {
                if (connectingAddress != name || cueAddress != name)
                    return;
                connectingAddress = null;
                linkAddress = name;
            }
            if (connectAction != null)
                connectAction(name);
            if (serviceAction != null)
                serviceAction(name, CueService);
            if (characteristicAction != null)
                characteristicAction(name, CueService, CueNotifyCharacteristic);
        });
    }

    // Subscribes to the cue's notifying characteristic on a connected cue: reports the subscription, then
    // every packet the cue sends (FeedAccelerometer) goes to dataAction with the cue's address.
    public static void SubscribeCharacteristic(string name, string service, string characteristic,
        Action<string> notificationAction, Action<string, byte[]> dataAction)
    {
        lock (gate)
        {
            if (name == null || name != linkAddress || !SameId(service, CueService) || !SameId(characteristic, CueNotifyCharacteristic))
                return;
            subscriber = dataAction;
            subscriberAddress = name;
            if (notificationAction != null)
                Queue(() => notificationAction(characteristic));
        }
    }

    // While paused (the app in the background) the cue's packets are dropped.
    public static void PauseMessages(bool isPaused)
    {
        lock (gate)
        {
            paused = isPaused;
        }
    }

    // The cue sends one accelerometer packet (in g, within +-8 g); callable from any thread. The 7-byte
    // frame: a header byte, then x, y, z as little-endian 16-bit signed values of g x 4096, which
    // BluetoothLE.getShort reads back and scales by 8 / 32768.
    public static void FeedAccelerometer(float x, float y, float z)
    {
        byte[] frame = new byte[7];
        frame[0] = FrameHeader;
        PutShort(frame, 1, x);
        PutShort(frame, 3, y);
        PutShort(frame, 5, z);
        lock (gate)
        {
            if (subscriber == null || paused)
                return;
            Action<string, byte[]> target = subscriber;
            string address = subscriberAddress;
            Queue(() => target(address, frame));
        }
    }

    private static void PutShort(byte[] frame, int index, float g)
    {
        float scaled = (float)Math.Round(g * 4096f);
        short raw = (short)Mathf.Clamp(scaled, short.MinValue, short.MaxValue);
        frame[index] = (byte)(raw & 0xff);
        frame[index + 1] = (byte)((raw >> 8) & 0xff);
    }

    private static bool SameId(string a, string b)
    {
        return a != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }

    private static void Queue(Action report)
    {
        lock (gate)
        {
            pending.Add(report);
        }
    }

    // Called by BluetoothDeviceScript.Update on the main loop: notices the cue coming into range of a scan
    // or leaving a link, then delivers the queued reports in order.
    internal static void Deliver()
    {
        List<Action> reports;
        lock (gate)
        {
            string cue = string.IsNullOrEmpty(cueAddress) ? null : cueAddress;
            if (scanning && cue != null && scanReported != cue)
            {
                scanReported = cue;
                Action<string, string> found = scanRssiOnly ? null : scanFound;
                Action<string, string, int, byte[]> advertised = scanFoundWithAdvertising;
                pending.Add(() =>
                {
                    if (found != null)
                        found(cue, CueName);
                    if (advertised != null)
                        advertised(cue, CueName, -60, new byte[0]);
                });
            }
            if (linkAddress != null && linkAddress != cue)
            {
                string lost = linkAddress;
                List<Action<string>> handlers = new List<Action<string>>(linkLostHandlers);
                linkAddress = null;
                subscriber = null;
                subscriberAddress = null;
                linkLostHandlers.Clear();
                pending.Add(() =>
                {
                    foreach (Action<string> handler in handlers)
                        handler(lost);
                });
            }
            reports = pending;
            pending = new List<Action>();
        }
        foreach (Action report in reports)
        {
            try
            {
                report();
            }
            catch (Exception e)
            {
                Debug.Log("BluetoothLE callback failed: " + e);
            }
        }
    }
}
