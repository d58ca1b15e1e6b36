using UnityEngine;

/// <summary>
/// Pause panel. It only resets isPause to false when enabled.
/// </summary>
public class PauseUI : MonoBehaviour {
    private bool isPause;
    // Use this for initialization
    void OnEnable()
    {
        isPause = false;
    }

	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{

	}
}
