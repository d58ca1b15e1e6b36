/*
 * Cycles a UISprite through every sprite name in its atlas while isPlay is true, changing at most
 * once every time seconds. After the last name, one frame goes to resetting the index to 0.
 * Pausing keeps the current frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationSprite : MonoBehaviour {

	// Use this for initialization
	void Start () {
		sprite=GetComponent<UISprite>();
		foreach(string a in sprite.atlas.GetListOfSprites()){
			spriteName.Add(a);
		}
	}
	private List<string> spriteName=new List<string>();
	public bool isPlay;
	public float time=0.1f;
	float nextFire=0;
	UISprite sprite;
	int i;
	// Update is called once per frame
	void Update () {
		IsPlay(isPlay);
	}
	void IsPlay(bool _isPlay){
			if(_isPlay){
				if(i<spriteName.Count){
					if(Time.time>nextFire){
						nextFire=Time.time+time;
						sprite.spriteName=spriteName[i];
						i++;
					}
				}else{
					i=0;
				}
			}
		
	}
}
