/*
 * Shows the messages queued in GameFactory.toastString one at a time, two seconds each, sizing the
 * background sprite to the label width plus 30. When time runs out, the head of the queue is
 * removed, and the object hides itself once the queue is empty.
 */
using UnityEngine;

public class Toast : MonoBehaviour {
	public float showTime;
	void OnEnable()
	{
		showTime=2f;

		if(GameFactory.GetInstance().toastString.Count>0){
			//弹出全部消息
			gameObject.GetComponent<UILabel>().text=GameFactory.GetInstance().toastString[0];
			gameObject.GetComponent<UILabel>().keepCrispWhenShrunk=UILabel.Crispness.OnDesktop;
			gameObject.transform.FindChild("Sprite").GetComponent<UISprite>().width=gameObject.GetComponent<UILabel>().width+30;
		}
	}


	void Update () {
		if(showTime<=0){
			GameFactory.GetInstance().toastString.RemoveAt(0);
			if(GameFactory.GetInstance().toastString.Count>0){
				showTime=2f;
				gameObject.GetComponent<UILabel>().text=GameFactory.GetInstance().toastString[0];
				gameObject.GetComponent<UILabel>().keepCrispWhenShrunk=UILabel.Crispness.OnDesktop;
				gameObject.transform.FindChild("Sprite").GetComponent<UISprite>().width=gameObject.GetComponent<UILabel>().width+30;
			}else{
				gameObject.SetActive(false);
			}
		}else{
			showTime-=Time.deltaTime;
		}
	}
}
