/*
 * Runs the join-by-number panel: each enable empties the input and shows the placeholder. A join
 * click sends the typed number to SmartFox, unless the label still shows the placeholder, in which
 * case a toast appears. Closing reopens the home page Message panel and hides this one.
 */
using UnityEngine;

public class SearchRoomUI : MonoBehaviour {
	private UILabel input_Label;

	void OnEnable()
	{
		input_Label=transform.FindChild("InputRoomNum/Label").GetComponent<UILabel>();

		transform.FindChild("InputRoomNum").GetComponent<UIInput>().value=string.Empty;
		input_Label.text=StringConfig.inputRoomName;

	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnActive(GameObject obj){
		switch(obj.name){
		case "JoinRoom_Button":
			if(input_Label.text.Equals(StringConfig.inputRoomName)){
				GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.joinPrivateRoomFail);
				return;
			}else{
				GameFactory.GetInstance().roomModel.roomNumber=input_Label.text;
				SmartFox.smartJoinPrivateRoom (input_Label.text);
			}
			break;
		case "Close_JoinRoom_Button":
			GameFactory.GetInstance().homePageUI.transform.FindChild("Message").gameObject.SetActive(true);
			gameObject.SetActive(false);
			break;
	
		}
	}
}
