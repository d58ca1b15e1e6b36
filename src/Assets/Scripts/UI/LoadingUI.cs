/*
 * Loads scene index 1 in the background behind a progress bar and an animated dot label, with one
 * of two tips picked at random. Update moves the bar one percent per frame toward the real
 * progress and lets the scene activate only when the bar shows 100.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoadingUI : MonoBehaviour {

	AsyncOperation async= null;
	private int nowProcess;

	private float time=0.5f;

	private int index=1;
	void Start () {
		StartCoroutine(loadScene());

		int a=Random.Range(0,2);
		if(a==0){
			transform.FindChild("Toast_Label").GetComponent<UILabel>().text="温馨提示:游戏中的断线行为，会输掉比赛.";
		}else if(a==1){
			transform.FindChild("Toast_Label").GetComponent<UILabel>().text="温馨提示:锁屏、断网、后台等操作会被系统判定为断线行为.";
		}

	}
	
	IEnumerator loadScene(){
		async=SceneManager.LoadSceneAsync(1);
		//跳转设置关闭
		async.allowSceneActivation=false;
		yield return async;
	}

	void Update () {
		if(async == null)
			return;
		int target;
		// With activation held back, Unity's load progress stops at 0.9, so from there the target
		// is 100; for example, a progress of 0.45 gives a target of 45.
		if(async.progress<0.9f){
			target=(int)(async.progress*100);
		}else{
			target=100;
		}
		if(nowProcess<target){
			nowProcess++;
		}
		transform.FindChild("ProgressBar").GetComponent<UIProgressBar>().value=nowProcess/100f;
		if(nowProcess==100){
			async.allowSceneActivation=true;
		}

		if(time>0){
			time-=Time.deltaTime;
		}else{
			if(index==1){
				transform.FindChild("Point_Label").GetComponent<UILabel>().text=".";
				index=2;
			}else if(index==2){
				transform.FindChild("Point_Label").GetComponent<UILabel>().text="..";
				index=3;
			}else if(index==3){
				transform.FindChild("Point_Label").GetComponent<UILabel>().text="...";
				index=1;
			}
			time=0.5f;
		}
	}
}
