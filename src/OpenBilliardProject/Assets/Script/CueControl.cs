/*
 * Aims the cue ball's Line from ballDic[0] toward this object's "Cue" child, once in Start and
 * again every time the object is enabled.
 */
using UnityEngine;

public class CueControl : MonoBehaviour {
    public GameObject target = null;

	// Use this for initialization
	void Start () {
        target = GameFactory.GetInstance().ballDic[0];
        GameFactory.GetInstance().ballDic[0].GetComponent<Line>().direction = gameObject.transform.FindChild("Cue").position - GameFactory.GetInstance().ballDic[0].transform.position;
	}

    void OnEnable()
    {
        GameFactory.GetInstance().ballDic[0].GetComponent<Line>().direction = gameObject.transform.FindChild("Cue").position - GameFactory.GetInstance().ballDic[0].transform.position;
    }
}
