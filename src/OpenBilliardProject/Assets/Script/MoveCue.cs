/*
 * Turns the cue from compass headings passed in as strings. getCompass converts each heading to a
 * signed offset from the factory's benchmark and stores the first reading as that benchmark. After
 * that, while the cue is active, it rotates the cue by half the offset no more than once per 0.05
 * s of accumulated time, then re-aims the cue ball's Line.
 */
using UnityEngine;
using System.Globalization;
public class MoveCue:MonoBehaviour{
	//拉动时计算方向
	float direction;
	float time = 0.05f;

	static AndroidJavaObject _android = null;

	void Start () {
	}

	void Update () {
	}

	public void getCompass(string directionString){
		GameFactory factory = GameFactory.GetInstance ();
		// InvariantCulture makes '.' the decimal separator whatever the device's locale.
		direction = float.Parse (directionString, CultureInfo.InvariantCulture);

		// Maps the 0–360 heading to an offset within about ±180 of the benchmark. For example,
		// benchmark 350 and heading 10 take the 0 ≤ 10 ≤ 170 branch, giving 10 − 350 + 360 = 20.
		if (factory.directionBenchmark <= 180 && factory.directionBenchmark >= 0) {
			if (direction >= 0 && direction <= factory.directionBenchmark) {
				direction = direction - factory.directionBenchmark;
			} else if (direction <= factory.directionBenchmark + 180 && direction > factory.directionBenchmark) {
				direction = direction - factory.directionBenchmark;
			} else if (direction > factory.directionBenchmark + 180 && direction <= 360) {
				direction = direction - factory.directionBenchmark - 360;
			}
		} else if (factory.directionBenchmark > 180 && factory.directionBenchmark <= 360) {
			if (direction >= factory.directionBenchmark - 180 && direction <= factory.directionBenchmark) {
				direction = direction - factory.directionBenchmark;
			} else if (direction >= 0 && direction <= factory.directionBenchmark - 180) {
				direction = direction - factory.directionBenchmark + 360;
			} else if (direction > factory.directionBenchmark && direction <= 360) {
				direction = direction - factory.directionBenchmark;
			}
		}

		// -1000 marks an unset benchmark. It falls in neither range above, so the raw heading
		// becomes the benchmark.
		if (factory.directionBenchmark == -1000) {
			factory.directionBenchmark = direction;
		} else if (factory.cueObj.activeSelf) {
			// time starts at 0.05, so the first reading rotates at once. Afterwards it grows by
			// Time.deltaTime only on calls that do not rotate.
			if (time >= 0.05f) {
				time = 0.0f;
				Transform cueTransform = factory.cueObj.transform;
				iTween.RotateUpdate (factory.cueObj, new Vector3 (cueTransform.eulerAngles.x, cueTransform.eulerAngles.y + direction / 2f, cueTransform.eulerAngles.z), 0.5f);
				GameObject cueBall = factory.ballDic[0];
				cueBall.GetComponent<Line> ().direction = cueTransform.FindChild ("Cue").position - cueBall.transform.position;
			} else {
				time += Time.deltaTime;
			}
		}
	}
}
