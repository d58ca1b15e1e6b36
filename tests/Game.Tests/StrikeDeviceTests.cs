using System;
using System.Globalization;
using UnityEngine;
using Xunit;

// The strike devices on the practice table: the Bluetooth cue, the phone's sensors, the compass, the gesture guide.
[Collection(Boot.Collection)]
public class StrikeDeviceTests : IDisposable
{
    const string CueMac = "A4:C1:38:00:00:01";
    readonly GameFactory f;
    readonly Phone phone;

    // alice's phone knows her cue (getUserCode's third part); the practice table, the cue ball placed and the cue out
    public StrikeDeviceTests()
    {
        BluetoothLEHardwareInterface.cueAddress = CueMac;
        // The cue's address without colons is the third part of the user string.
        phone = Boot.Phone("alice@t1@" + CueMac.Replace(":", ""));
        Run("wait 3", "click OnClick FreeGame_Button", "wait 1", "touch down 375 534", "touch move 380 540", "touch up 380 540");
        f = GameFactory.GetInstance();
    }

    /// <summary>
    /// The address is static; resetting it keeps later tests from finding the cue.
    /// </summary>
    public void Dispose() { BluetoothLEHardwareInterface.cueAddress = null; }

    void Run(params string[] lines)
    {
        // Execute returns "" on success; any other text fails the test.
        foreach (string line in lines) Assert.Equal("", phone.Execute(line));
    }

    // the cue setting from the in-game menu (closing the menu applies it)
    void SetUp(string toggle)
    {
        Run("click OnClick Menu_Button", "wait 0.5", "click OnClick SetUp_Button", "click GameUI " + toggle,
            "touch down 100 1200", "touch up 100 1200", "wait 0.5");
    }

    // LookDown, ReadHit and the second the swing detection waits for
    void Aim() { Run("click OnClick LookDown_Button", "click OnClick ReadHit_Button", "wait 1.2"); }

    void Swing(params float[] accelerations)
    {
        // InvariantCulture writes '.' whatever culture the test runs under.
        foreach (float a in accelerations) Run("send PhoneStrike bleControl " + a.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    void AssertStruckWith(float force, Vector3 cueBallBefore)
    {
        Assert.Equal(force, f.strikeModel.cueForce, 3);
        Run("wait 6");
        // The cue ball must have moved more than 0.3 along x after 6 s.
        Assert.True(f.ballDic[0].transform.position.x > cueBallBefore.x + 0.3f);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void BluetoothSwingStrikesWithTheForceOfThePacketsPeakAndThePullAnimationRuns()
    {
        SetUp("Toggle_Major");
        Assert.Equal(1, f.useCue);
        Assert.True(f.tipsModel.blueLE); // scanned, found alice's cue, connected
        // the cue's pull animation while aiming: the stick draws back and comes forward again
        Run("click OnClick LookDown_Button", "click OnClick ReadHit_Button");
        Transform model = f.cueObj.transform.Find("QiuGan/QiuGan/Model");
        // back keeps the lowest x seen. forward counts only once back is past -0.2, so the stick
        // must draw back first and then return. 48 × 0.025 s covers 1.2 s.
        float back = 0, forward = -1;
        for (int i = 0; i < 48; i++)
        {
            Run("wait 0.025");
            back = Math.Min(back, model.localPosition.x);
            forward = back < -0.2f ? Math.Max(forward, model.localPosition.x) : forward;
        }
        Assert.True(back < -0.2f && forward > -0.1f);
        Vector3 start = f.ballDic[0].transform.position;
        Run("cue 0 0 1", "cue 1 -2 3.5"); // rising
        Assert.True(f.isReadHit);
        Run("cue -0.5 1 1.5"); // falling: the peak of 4.15 g strikes
        // |(1, -2, 3.5)| = √(1 + 4 + 12.25) = √17.25 ≈ 4.15.
        AssertStruckWith(Config.cueMaxForce * (Mathf.Sqrt(1 + 4 + 12.25f) - f.strikeValue_0), start);
    }

    [Fact]
    public void ACueSwitchedOffBetweenTheScanAndItsConnectionBreaksNoFrame()
    {
        BluetoothLEHardwareInterface.cueAddress = null; // found by the scan, gone before the connection answers
        SetUp("Toggle_Major");
        Run("wait 1");
        Assert.False(f.tipsModel.blueLE);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void PhoneSwingStrikesWithTheForceOfItsPeak()
    {
        Assert.Equal(0, f.useCue);
        Aim();
        Vector3 start = f.ballDic[0].transform.position;
        // 14.8 − 9.8 = 5.
        Swing(9.8f, 14.8f, 12f); // 5 m/s2 over gravity at the peak
        AssertStruckWith(Config.cueMaxForce * (5f - f.strikeValue_0), start);
    }

    [Fact]
    public void WeakSwingDoesNotStrike()
    {
        Aim();
        Vector3 start = f.ballDic[0].transform.position;
        // The peak is 11.5 − 9.8 = 1.7 over gravity, too weak to strike.
        Swing(9.8f, 11.5f, 10f, 9.8f);
        Run("cue 0 0 1", "cue 1 1 6", "cue 0 0 1"); // the cue while the phone is the setting: ignored
        Run("wait 1");
        Assert.True(f.isReadHit);
        Assert.Equal(start, f.ballDic[0].transform.position);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void SnookerCueNeedsAFirmerSwingAndTheForceIsCapped()
    {
        SetUp("Toggle_Snooker");
        Assert.Equal(1, f.clubType);
        Aim();
        Vector3 start = f.ballDic[0].transform.position;
        Swing(9.8f, 12.3f, 9.8f); // 2.5: enough for the nine-ball cue, not for this one
        Assert.True(f.isReadHit);
        Swing(40f, 9.8f); // 30 over gravity: counted as 12
        AssertStruckWith(Config.cueMaxForce * (12f - f.strikeValue_1), start);
    }

    [Fact]
    public void PhoneTiltPastTheDeadZoneSteersByTheExcessOnBothSides()
    {
        Run("send PhoneStrike phoneDirection 3");
        // 3 gives 1 here and 3.5 gives 1.5 below: a dead zone of 2 on each side, with only the
        // excess used.
        Assert.Equal(1f, f.phoneAngle);
        Run("send PhoneStrike phoneDirection -3");
        Assert.Equal(-1f, f.phoneAngle);
    }

    [Fact]
    public void SensorReadingsAreReadAlikeUnderACommaDecimalCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { Run("send PhoneStrike phoneDirection 3.5", "send MoveCue getCompass 200.5"); }
        finally { CultureInfo.CurrentCulture = culture; }
        // Under de-DE, "3.5" read with the current culture would not be 3.5.
        Assert.Equal(1.5f, f.phoneAngle);
        Assert.Equal(200.5f, f.directionBenchmark);
    }

    [Fact]
    public void CompassTurnsTheCueFromTheFirstReading()
    {
        Run("touch down 500 900", "touch move 540 900", "touch up 540 900"); // aimed by touch first
        float yaw = f.cueObj.transform.eulerAngles.y;
        // Four equal readings: the first is the reference, so the aim must not move.
        Run("send MoveCue getCompass 200", "send MoveCue getCompass 200", "send MoveCue getCompass 200", "send MoveCue getCompass 200");
        Assert.Equal(yaw, f.cueObj.transform.eulerAngles.y, 3); // the phone held at the first reading keeps the aim
        for (int i = 0; i < 30; i++) Run("send MoveCue getCompass 220");
        // (d + 540) % 360 − 180 maps the turn into [−180, 180), so a wrap past 0/360 does not
        // matter. For example, 355 → 5 gives 10.
        Assert.InRange((f.cueObj.transform.eulerAngles.y - yaw + 540f) % 360f - 180f, 3f, 10f); // turned right
        Vector3 aim = f.cueObj.transform.Find("Cue").position - f.ballDic[0].transform.position;
        // The aim line must follow the turned cue.
        Assert.Equal(aim, f.ballDic[0].GetComponent<Line>().direction);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void ReadHitShowsTheBridgeHandBehindTheCueBallUntilBackOrTheStrike()
    {
        Transform hand = f.cueObj.transform.Find("GestureController/Hand0"); // the open-cloth bridge: the rail is far behind
        Run("click OnClick LookDown_Button");
        Assert.False(hand.gameObject.activeSelf);
        Run("click OnClick ReadHit_Button", "wait 1");
        Assert.True(hand.gameObject.activeSelf);
        // Within 2 decimals.
        Assert.Equal(0.3f, Vector3.Distance(hand.position, f.ballDic[0].transform.position), 2);
        Assert.Contains("GestureController/Hand0 at", Phone.ScreenText());
        Run("click OnClick BackHomePage_Button");
        Assert.False(hand.gameObject.activeSelf);
        Run("click OnClick ReadHit_Button", "wait 0.5");
        Assert.True(hand.gameObject.activeSelf);
        Run("click OnClick Strike_Button", "wait 1");
        Assert.False(hand.gameObject.activeSelf);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void GetShortReadsTheCuesSignedLittleEndianValues()
    {
        BluetoothLE ble = f.blueTouthLEObj.GetComponent<BluetoothLE>();
        byte[] frame = { 0x55, 0x00, 0xF0, 0x01, 0x80, 0xFF, 0xFF };
        // Low byte first: bytes 0x00, 0xF0 make 0xF000, which is −4096 as a signed 16-bit value.
        Assert.Equal(-4096, ble.getShort(frame, 1));
        // 0x8001 signed is −32767.
        Assert.Equal(-32767, ble.getShort(frame, 3));
        Assert.Equal(-1, ble.getShort(frame, 5));
        Assert.Equal(0x7F12, ble.getShort(new byte[] { 0x12, 0x7F }, 0));
    }
}
