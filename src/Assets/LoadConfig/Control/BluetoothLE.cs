/*
 * Connects to a Bluetooth LE cue sensor and turns its motion readings into strikes. Start, and a
 * 5-second retry in Update, initialize the BLE plugin; success starts a scan whose results collect
 * in addressList. Update connects to the address that, with colons and spaces removed, equals the
 * player's stored bleAddress, and subscribes once a characteristic has been reported. Each
 * notification is decoded into three axis values for bleControl, which finds a swing peak and
 * calls OnClick.strike. FixedUpdate and two coroutines cycle the flag and flagFront strings passed
 * to InitGame's cue-shift methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class BluetoothLE : MonoBehaviour
{
    /// <summary>
    /// Countdown for retrying Initialize. It starts at 2 seconds and is reset to 5 after each
    /// expiry.
    /// </summary>
    private float second = 2;
    /// <summary>
    /// Every address the scan reports, duplicates included. It is cleared after subscribing and on
    /// disconnect.
    /// </summary>
    private List<string> addressList;
    private bool connected;
    private string address;
    private string serviceUUID;
    private string characteristicUUID;
    /// <summary>
    /// Maps each service UUID to the first characteristic reported for it; later characteristics of
    /// the same service are ignored.
    /// </summary>
    private Dictionary<string, string> serviceUUIDList;
    private byte[] data;
    private bool scanBool;
    private float rotateTime = 0.1f;
    private string response;
    private string length;
    private string length1;
    private string eString;
    private GameObject onClick;
    private float clickTime;
    private List<float> power;
    private float average = 2.2f;
    private Vector3 averageBle = Vector3.zero;
    private Vector3 total = Vector3.zero;
    private Vector3 startVect3 = Vector3.zero;
    private Vector3 totalVect3 = Vector3.zero;
    private float directionTime = 0.35f;
    public string flag = string.Empty;
    public string flagFront = string.Empty;
    private bool initialize;
    private bool onScan;
    /// <summary>
    /// beforeHit, hit and afterHit form a sliding three-sample window of acceleration magnitudes.
    /// hit is the middle sample tested for a peak.
    /// </summary>
    private float beforeHit;
    private float hit;
    private float afterHit;
    private float averageNum;
    private int count;
    private float direction;
    private bool directionBool;
    private float shift;
    private float shiftBefore;
    private bool start;
    private int interval;
    private bool animBool;

    void Start()
    {
        this.addressList = new List<string>();
        this.serviceUUIDList = new Dictionary<string, string>();
        this.data = new byte[1024];
        this.Initialize();
        this.onClick = GameFactory.GetInstance().onClickObj;
        power = new List<float>();
    }

    void Update()
    {
        // A useCue of 0 stops connecting, subscribing and initialization retries.
        if (GameFactory.GetInstance().useCue == 0)
            return;
        if (this.addressList.Count > 0)
        {
            if (!this.connected)
            {
                foreach (string address in this.addressList)
                {
                    string name = address.Replace(":", string.Empty).Replace(" ", string.Empty);
                    if (name.Equals(GameFactory.GetInstance().playerModel.bleAddress))
                    {
                        // Stops scanning before connecting and breaks at the first match, so only
                        // one peripheral is used.
                        this.StopScan();
                        this.Connect(address);
                        break;
                    }
                }
            }
            else
            {
                // `address` is set only by the characteristic callback in Connect, so subscription
                // waits for discovery. Clearing addressList keeps this branch from subscribing
                // again on later frames.
                if (!string.IsNullOrEmpty(this.address))
                {
                    read(this.address);
                    this.addressList.Clear();
                }
            }
        }
        if (clickTime > 0)
            clickTime -= Time.deltaTime;
        if (second > 0)
            second -= Time.deltaTime;
        else
        {
            second = 5;
            // Retries only while the plugin has not reported a successful initialization.
            if (!this.initialize)
                this.Initialize();
        }
    }

    public void Initialize()
    {
        // Success marks the plugin ready and starts scanning. The error callback de-initializes,
        // clears the BLE tip flag and lets the Update timer retry.
        BluetoothLEHardwareInterface.Initialize(true, false, () =>
        {
            initialize = true;
            OnScan();
        }, (action) =>
        {
            initialize = false;
            BluetoothLEHardwareInterface.FinishDeInitialize();
            GameFactory.GetInstance().tipsModel.blueLE = false;
        });
    }

    public void OnScan()
    {
        // A null service list scans for all peripherals.
        BluetoothLEHardwareInterface.ScanForPeripheralsWithServices(null, (address, name) =>
        {
            this.AddPeripheral(name, address);
            onScan = true;
        }, (address, name, rssi, advertisingInfo) =>
        {
        }, scanBool);
    }

    void AddPeripheral(string name, string address)
    {
        this.addressList.Add(address);
    }

    public void Connect(string Address)
    {
        // Set before the plugin answers, so Update stops matching addresses at once. Only the
        // disconnect callback resets it.
        this.connected = true;
        BluetoothLEHardwareInterface.ConnectToPeripheral(Address, (action) =>
        {
            GameFactory.GetInstance().tipsModel.blueLE = true;
        }, (address, serviceUUID) =>
        {
        }, (address, serviceUUID, characteristicUUID) =>
        {
            this.address = address;
            if (!this.serviceUUIDList.ContainsKey(serviceUUID))
                this.serviceUUIDList.Add(serviceUUID, characteristicUUID);

        }, (disconnectAddress) =>
        {
            // Resets connection state so that new scan results can be matched and connected again.
            GameFactory.GetInstance().tipsModel.blueLE = false;
            this.onScan = false;
            this.addressList.Clear();
            this.address = string.Empty;
            this.connected = false;
        });
    }

    /// <summary>
    /// Always returns an empty string. The readings arrive through the subscription callback, and
    /// exceptions are kept in eString.
    /// </summary>
    public string read(string Address)
    {
        string value = string.Empty;
        try
        {
            int index = 0;
            // Picks the last enumerated service and its characteristic. The subscription below
            // uses the fixed UUID strings assigned after the loop.
            foreach (string key in this.serviceUUIDList.Keys)
            {
                index++;
                if (index == this.serviceUUIDList.Count)
                {
                    this.serviceUUID = key;
                    this.characteristicUUID = this.serviceUUIDList[key];
                }
            }
            //获取到Ble扩播的嗯服务uuid和特征值
            this.serviceUUID = "6e400001-b5a3-f393-e0a9-e50e24dcca9e";
            this.characteristicUUID = "6e400003-b5a3-f393-e0a9-e50e24dcca9e";
            BluetoothLEHardwareInterface.SubscribeCharacteristic(Address, serviceUUID, characteristicUUID,
            (notificationAction) =>
            {
            },(address,data) =>
           {
               float x = 0,y = 0,z = 0;
               int orient = 0;
               if(data.Length!=0){
                   // Reads little-endian signed 16-bit values at offsets 1, 3 and 5. Byte 0 is not
                   // used, and a non-empty packet needs at least 7 bytes. An empty packet passes
                   // zeros.
                   x = getShort (data, 1);
                   y = getShort (data, 3);
                   z = getShort (data, 5);
				   // Maps the 16-bit range to ±8; a raw 16384 becomes 4.0, -32768 becomes -8.
				   x = x * 8 / 32768;
				   y = y * 8 / 32768;
				   z = z * 8 / 32768;
               }
               try{
                   //orient装态箭头
                   bleControl(x,y,z,orient);
               }catch(Exception e){
                   // Exceptions from the game logic are kept in length1 so the notification
                   // callback keeps running.
                   length1 = e.ToString ();
               }
           });
        }
        catch (Exception e)
        {
            this.eString = e.ToString();
        }
        return value;
    }

    public void Pause(bool pause)
    {
        BluetoothLEHardwareInterface.PauseMessages(pause);
    }

    public void StopScan()
    {
        BluetoothLEHardwareInterface.StopScan();
    }

    //BLE读取数据
    public short getShort(byte[] b, int index)
    {
        // `&` binds before `|`, so the low byte is masked to 0..255 while the high byte keeps its
        // sign. For example, bytes 0x10, 0xFF give -1 << 8 = -256, OR 0x10 = -240, which is 0xFF10
        // as a short.
        return (short)(((parse(b[index + 1])) << 8) | parse(b[index]) & 0xff);
    }
    private int parse(byte b)
    {
        int result = 0;
        // Turns an unsigned byte 0..255 into a signed value -128..127; 200 becomes -56.
        if (b >= 128)
        {
            result = b - 256;
        }
        else
        {
            result = b;
        }
        return result;
    }

    //BLE控制
    public void bleControl(float x, float y, float z, int o)
    {
		if (GameFactory.GetInstance ().useCue == 0)
			return;
        // Strikes are read only for Batter or Free players, in StrikeBall mode, with the cue
        // active.
        if (GameFactory.GetInstance().playerType == PlayerType.Batter || GameFactory.GetInstance().playerType == PlayerType.Free)
        {
            length = GameFactory.GetInstance().playMode.ToString();
            if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall && GameFactory.GetInstance().cueObj.activeSelf)
            {
                switch (o)
                {
                    //棍子甩动速度 重击球速
                    case 0:
                        // beforeHitTime acts as a cooldown. FixedUpdate raises it back to 1 second
                        // after each strike, and no samples enter the window before then.
                        if (GameFactory.GetInstance().beforeHitTime >= 1f)
                        {
                            this.afterHit = Mathf.Sqrt(x * x + y * y + z * z);
                            float t_strike = GameFactory.GetInstance().strikeTemp_0;
                            float v_strike = GameFactory.GetInstance().strikeValue_0;
                            if (GameFactory.GetInstance().clubType == 1)
                            {
                                t_strike = GameFactory.GetInstance().strikeTemp_1;
                                v_strike = GameFactory.GetInstance().strikeValue_1;
                            }
                            float max = 60;
                            if (GameFactory.GetInstance().isNovice)
                            {
                                // Novices use a fixed 1.6 threshold whatever the club type.
                                t_strike = 1.6f;
                            }
                            // Fires when the middle sample reaches the threshold and is above both
                            // neighbours. With threshold 3 and samples 1.0, 3.5, 2.0, it fires on
                            // the 2.0 sample with force cueMaxForce * (3.5 - v_strike).
                            if (hit >= t_strike && hit > beforeHit && hit > afterHit && averageNum >= 0)
                            {
                                // Caps the peak at 7 so the force is at most cueMaxForce * (7 -
                                // v_strike).
                                if (this.hit > 7f)
                                    this.hit = 7f;
                                this.flag = string.Empty;
                                // In the eleventh novice step, the strike uses the fixed 60 and
                                // ends the course. In other novice steps, no strike is made, but
                                // the window and cooldown still reset.
                                if (GameFactory.GetInstance().isNovice && NoviceCourse.instance.noviceType == NoviceCourseType.Eleventh)
                                {
                                    onClick.GetComponent<OnClick>().strike(max);
                                    StartCoroutine(NoviceCourse.instance.EndNovice());
                                }
                                else if (!GameFactory.GetInstance().isNovice)
                                {
                                    onClick.GetComponent<OnClick>().strike(Config.cueMaxForce * (hit - v_strike));
                                }
                                this.beforeHit = 0f;
                                this.hit = 0f;
                                this.afterHit = 0f;
                                GameFactory.GetInstance().beforeHitTime = 0f;
                            }
                            // Slides the window by one sample. After a strike, both become 0, so a
                            // new peak needs fresh samples.
                            this.beforeHit = this.hit;
                            this.hit = this.afterHit;
                        }
                        break;
                    // read always passes 0 for o, so these cases are reached only by other
                    // callers.
                    case 1:
                        break;
                    case 4:
                        break;
                    case 8:
                        break;
                }
            }
        }
    }

    private void FixedUpdate()
    {
        // Adds fixedDeltaTime per physics step until the value reaches 1 second.
        if (GameFactory.GetInstance().beforeHitTime < 1f && GameFactory.GetInstance().playMode == PlayMode.StrikeBall)
            GameFactory.GetInstance().beforeHitTime += Time.fixedDeltaTime;
        if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall && GameFactory.GetInstance().cueObj.activeSelf && GameFactory.GetInstance().isReadHit)
        {
            GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cueShift(flag);
            // Inside FixedUpdate, Time.deltaTime returns the fixed step. A "forward" flag whose
            // timer has expired starts the front animation; an expired "afterward" switches to
            // "forward" for 0.5 s.
            if (directionTime > 0)
                directionTime -= Time.deltaTime;
            else if (flag.Equals("forward"))
            {
                flag = string.Empty;
                cueShiftAnim();
            }
            else if (flag.Equals("afterward"))
            {
                flag = "forward";
                directionTime = 0.5f;
            }
            GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cueShiftFront(flagFront);
        }
    }

    /// <summary>
    /// flagFront is "afterward" for 0.15 s, then "forward" for 0.3 s, then empty. After that, flag
    /// restarts at "afterward" for 0.35 s, giving a repeating cycle while in StrikeBall mode.
    /// </summary>
    public void cueShiftAnim()
    {
        this.flagFront = "afterward";
        StartCoroutine(waitCueShiftAnim(0.15f));
    }

    IEnumerator waitCueShiftAnim(float time)
    {
        yield return new WaitForSeconds(time);
        this.flagFront = "forward";
        StartCoroutine(waitCueShiftAnim1(0.3f));
    }

    IEnumerator waitCueShiftAnim1(float time)
    {
        yield return new WaitForSeconds(time);
        this.flagFront = string.Empty;
        if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall)
        {
            flag = "afterward";
            directionTime = 0.35f;
        }
    }

    void CreateFile(string path, string name, string info)
    {
        StreamWriter sw;
        // Appends one line to the file, creating it first if absent. The writer is closed after
        // each call.
        FileInfo t = new FileInfo(path + "//" + name);
        if (!t.Exists)
        {
            sw = t.CreateText();
        }
        else
        {
            sw = t.AppendText();
        }
        sw.WriteLine(info);
        sw.Close();
        sw.Dispose();
    }

    List<float> x_list = new List<float>();
    List<float> y_list = new List<float>();
    List<float> z_list = new List<float>();
    private int index = 0;
    private int flag_x = 0;
    private int flag_y = 0;
    private int flag_z = 0;
    private float x_sum = 0;
    private float y_sum = 0;
    private float z_sum = 0;
    private float x_average = 0;
    private float y_average = 0;
    private float z_average = 0;
    private double before = 0;
    private string log = string.Empty;
    /// <summary>
    /// The first 50 calls sum a baseline per axis, and call 51 turns the sums into averages without
    /// adding its own sample. Calls after that look for the axis moving most.
    /// </summary>
    public string orient1(double x, double y, double z)
    {
        if (index == 50)
        {
            index++;
            x_average = x_sum / 50f;
            y_average = y_sum / 50f;
            z_average = z_sum / 50f;
        }
        else if (index < 50)
        {
            index++;
            x_sum += (float)x;
            y_sum += (float)y;
            z_sum += (float)z;
        }
        else if (index > 50)
        {
            // Counts only samples where all three axes are more than 0.1 from their averages. The
            // axis with the strictly largest deviation gains a count and resets the others; a tie
            // counts nothing.
            if (flag_x < 5 && flag_y < 5 && flag_z < 5)
            {
                if (Mathf.Abs((float)x - x_average) > 0.1 && Mathf.Abs((float)y - y_average) > 0.1 && Mathf.Abs((float)z - z_average) > 0.1)
                {
                    if (Mathf.Abs((float)x - x_average) > Mathf.Abs((float)y - y_average) && Mathf.Abs((float)x - x_average) > Mathf.Abs((float)z - z_average))
                    {
                        flag_x++;
                        flag_y = 0;
                        flag_z = 0;
                    }
                    else if (Mathf.Abs((float)y - y_average) > Mathf.Abs((float)x - x_average) && Mathf.Abs((float)y - y_average) > Mathf.Abs((float)z - z_average))
                    {
                        flag_y++;
                        flag_x = 0;
                        flag_z = 0;
                    }
                    else if (Mathf.Abs((float)z - z_average) > Mathf.Abs((float)x - x_average) && Mathf.Abs((float)z - z_average) > Mathf.Abs((float)y - y_average))
                    {
                        flag_z++;
                        flag_x = 0;
                        flag_y = 0;
                    }
                }
            }
            else if (flag_x == 5)
            {
                orient2(x);
            }
            else if (flag_y == 5)
            {
                orient2(y);
            }
            else if (flag_z == 5)
            {
                orient2(z);
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Remembers the first non-zero offset from x_average. Each later sample with the same sign
    /// sets flag to "afterward"; one with the opposite sign or zero sets it to "forward". A flag
    /// already set by the cycle is left unchanged.
    /// </summary>
    public void orient2(double x)
    {
        if (before == 0)
        {
            before = x - x_average;
        }
        else if (before * (x - x_average) > 0)
        {
            if (flag.Equals(string.Empty) || flag.Equals("forward"))
            {
                flag = "afterward";
            }
        }
        else
        {
            if (flag.Equals(string.Empty) || flag.Equals("afterward"))
            {
                flag = "forward";
            }
        }
    }
}
