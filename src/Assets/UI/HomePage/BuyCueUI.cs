using UnityEngine;

public class BuyCueUI : MonoBehaviour {
		// Use this for initialization
		void Start ()       
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}
	
		public void OnActive (GameObject obj)
		{
				switch (obj.name) {
				case "BuyCue_Button":
						
						#if UNITY_ANDROID && !UNITY_EDITOR
						AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
						AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
						jo.Call ("buyCueToApp");
						#endif
						break;
				case "BangDingCue_Button":
						#if UNITY_ANDROID && !UNITY_EDITOR
						AndroidJavaClass jc1 = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
						AndroidJavaObject jo1 = jc1.GetStatic<AndroidJavaObject> ("currentActivity");
						jo1.Call ("bangDingCueToApp");
						#endif
						break;
				case "Back_Button":
						gameObject.SetActive (false);
						break;
				default:
						break;
				}
		}
}
