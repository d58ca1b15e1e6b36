/*
 * Loading overlay shown while the game waits for a server reply. It spins Wait_Sprite and animates
 * the dots on Load_Label. If the overlay stays up for more than 10 seconds, it swaps to a "poor
 * network" message and reloads scene 0 three seconds later.
 */
using UnityEngine;
using System.Collections;

public class WaitSmartCallBackUI : MonoBehaviour {
		/// <summary>
		/// Seconds until the next dot step. It is not reset on enable, so it carries over from the
		/// last time the overlay was shown.
		/// </summary>
		float time = 0.5f;
		/// <summary>
		/// The timeout countdown. It is reset to 10 on each enable, so every new wait gets the full
		/// time.
		/// </summary>
		float showTime = 10;
		/// <summary>
		/// The dot step to show next. 1, 2 and 3 map to one, two and three dots, and 3 wraps back
		/// to 1.
		/// </summary>
		int index = 1;

		// Use this for initialization
		void Start ()
		{
	
		}
	
		void OnEnable ()
		{
				transform.FindChild ("Load_Label").gameObject.SetActive (true);
				transform.FindChild ("ChangeScene_Label").gameObject.SetActive (false);
				transform.FindChild ("Load_Label").GetComponent <UILabel> ().text = "加载中.";
				// Only showTime is reset here; time and index keep their last values.
				showTime = 10;
		}
	
		// Update is called once per frame
		void Update ()
		{
				// The spinner turns 300 degrees per second around its own position, so one turn
				// takes about 1.2 s.
				gameObject.transform.FindChild ("Wait_Sprite").RotateAround (gameObject.transform.FindChild ("Wait_Sprite").position, new Vector3 (0f, 0f, 1f), 300 * Time.deltaTime);

				if (transform.FindChild ("Load_Label").gameObject.activeSelf) {
						if (time > 0) {
								time -= Time.deltaTime;
						} else {
								if (index == 1) {
										transform.FindChild ("Load_Label").GetComponent <UILabel> ().text = "加载中.";
										index = 2;
								} else if (index == 2) {
										transform.FindChild ("Load_Label").GetComponent<UILabel> ().text = "加载中..";
										index = 3;
								} else if (index == 3) {
										transform.FindChild ("Load_Label").GetComponent<UILabel> ().text = "加载中...";
										index = 1;
								}
								time = 0.5f;
						}
				}

				if (showTime >= 0) {
						showTime -= Time.deltaTime;
				} else if (transform.FindChild ("Load_Label").gameObject.activeSelf) {
						transform.FindChild ("Load_Label").gameObject.SetActive (false);
						transform.FindChild ("ChangeScene_Label").gameObject.SetActive (true);
						transform.FindChild ("ChangeScene_Label").GetComponent <UILabel> ().text = "(T_T)您的网路状态不佳，页面即将重新载入";
						StartCoroutine (waitChangeScene ());
				}
		}

		IEnumerator waitChangeScene ()
		{
				yield return new WaitForSeconds (3.0f);
				// This loads scene index 0 about 13 seconds after the overlay was enabled.
				UnityEngine.SceneManagement.SceneManager.LoadScene (0);
		}
}
