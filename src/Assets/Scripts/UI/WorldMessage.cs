/*
 * Scrolls a world message leftward. Each enable puts it at x -350, records its width, and waits
 * one second. Update then moves it 100 units per second until x reaches -350 minus that width,
 * then hides the parent; for example, a width of 200 stops at -550.
 */
using UnityEngine;

public class WorldMessage : MonoBehaviour {
	private UILabel label;
	private int length;
	private float loadTime;

	void OnEnable()
	{
		//游戏世界消息
		gameObject.transform.localPosition=new Vector3(-350,gameObject.transform.localPosition.y,gameObject.transform.localPosition.z);
		label=gameObject.GetComponent<UILabel>();
		label.keepCrispWhenShrunk=UILabel.Crispness.OnDesktop;
		length=label.width;
		loadTime=1;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(loadTime<=0){
			if(gameObject.transform.localPosition.x>-length-350){
				gameObject.transform.localPosition=new Vector3(gameObject.transform.localPosition.x-100*Time.deltaTime,gameObject.transform.localPosition.y,gameObject.transform.localPosition.z);
			}else{
				gameObject.transform.parent.gameObject.SetActive(false);
			}
		}else{
			loadTime-=Time.deltaTime;
		}
	}
}
