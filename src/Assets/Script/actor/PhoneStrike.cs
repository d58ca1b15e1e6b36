/*
 * Turns phone sensor readings into cue strikes and aiming angles for the game. Start asks the
 * current Android activity to begin reading the sensor. Each reading then arrives as a string in
 * bleControl, which keeps the last three gravity-adjusted samples and fires a strike when the
 * middle one is a peak above a threshold. phoneDirection maps a tilt reading to a clamped angle
 * stored on GameFactory.
 */
using UnityEngine;
using System.Globalization;

public class PhoneStrike: MonoBehaviour
{
	public PhoneStrike()
	{
		
	}

	/// <summary>
	/// Holds the current play mode as text; it is set here but never read.
	/// </summary>
	private string length;
	/// <summary>
	/// beforeHit, hit and afterHit form a three-sample sliding window, oldest to newest.
	/// </summary>
	private float beforeHit;
	private float hit;
	private float afterHit;

    private float average = 2.2f;
    private float averageNum;
	void Start () 
	{
		beforeHit=0;
		hit = 0;
		afterHit = 0;
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("readSensor");

    }
	void Update()
	{
	}
    //手机击打
    public void bleControl(string phoneHit)
	{
        //球杆启动后不计数
        if (GameFactory.GetInstance().useCue==1)
            return;

        // Empty readings are ignored and do not shift the window.
        if (phoneHit == string.Empty)
            return;
		if (GameFactory.GetInstance().playerType == PlayerType.Batter||GameFactory.GetInstance().playerType==PlayerType.Free) {
            length = GameFactory.GetInstance().playMode.ToString();

            if (GameFactory.GetInstance().playMode == PlayMode.StrikeBall && GameFactory.GetInstance().cueObj.activeSelf && GameFactory.GetInstance().beforeHitTime >= 1)
            {
                // The newest sample has 9.8 subtracted to remove gravity.
                afterHit = float.Parse(phoneHit, CultureInfo.InvariantCulture) - 9.8f;

                float value = GameFactory.GetInstance().strikeTemp_0; 
                float value1 = GameFactory.GetInstance().strikeValue_0;

                if (GameFactory.GetInstance().clubType == 1)
                {
                    value = GameFactory.GetInstance().strikeTemp_1;
                    value1 = GameFactory.GetInstance().strikeValue_1;
                }

                // Novice mode lowers the peak threshold to 1.6, whatever the club type.
                if (GameFactory.GetInstance().isNovice)
                {
                    value = 1.6f;
                }

                // Middle sample must reach the threshold and exceed both neighbours, e.g. 1.0,
                // 3.0, 2.0 with threshold 1.6 counts as a peak at 3.0.
                if (hit >= value && hit > beforeHit && hit > afterHit && averageNum>=0)
				{
					// Peak height is capped at 12 before it sets the force.
					if (hit > 12)
					{
						hit = 12;
					}

					GameFactory.GetInstance().blueTouthLEObj.GetComponent <BluetoothLE > ().flag = string.Empty;
                    if (GameFactory.GetInstance().isNovice && NoviceCourse.instance.noviceType == NoviceCourseType.Eleventh)
                    {
                        GameFactory.GetInstance().onClickObj.GetComponent<OnClick>().strike(60);
                        StartCoroutine(NoviceCourse.instance.EndNovice());
                    }
                    else if (!GameFactory.GetInstance().isNovice)
                    {
                        GameFactory.GetInstance().onClickObj.GetComponent<OnClick>().strike(Config.cueMaxForce * (hit - value1));
                    }

					// After a strike the window and beforeHitTime reset, so another strike needs
					// fresh samples and beforeHitTime climbing back to 1.
					beforeHit = 0;
					hit = 0;
					afterHit = 0;
                    GameFactory.GetInstance().beforeHitTime = 0;
                }
				// Window slides by one sample on every accepted reading, struck or not.
				beforeHit = hit;
				hit=afterHit;
			}
		}
	}

	//手机拉力转向
	public void phoneDirection(string anglePhone)
	{
		float value = float.Parse(anglePhone, CultureInfo.InvariantCulture);
		// Readings within ±2 count as zero, larger ones are shifted toward zero by 2, then clamped
		// to ±10: 5 gives 3, 15 gives 10, -1.5 gives 0.
		if(value >= -2f && value <= 2f){
			value = 0f;
		}else if(value > 2f){
			value -= 2f;
		}else if(value < -2f){
			value += 2f;
		}
		if(value >= 10f){
			value = 10f;
		}else if(value <= -10f){
			value = -10f;
		}


        GameFactory.GetInstance().phoneAngle = value;
	}

}
