using UnityEngine;
using System.Collections;

public class NeedMoreSilverUI : MonoBehaviour {

		void OnEnable ()
		{
				// Each enable starts a new 3-second timer that hides the panel; disabling the
				// object stops the timer early.
				StartCoroutine (waitShow (3.0f));
		}

		IEnumerator waitShow (float time)
		{
				yield return new WaitForSeconds (time);
				gameObject.SetActive (false);
		}
		// Use this for initialization
		void Start ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}
}
