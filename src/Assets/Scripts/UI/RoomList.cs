/*
 * Drives the lobby room list. It asks the SmartFox server for the player's coin info and room
 * list, then rebuilds one Room_List prefab per room under the shared scroll view grid whenever
 * gamePlayModel.homePageRoomList is raised. The flag, the selected list and the created row
 * objects all sit on the GameFactory singleton. Update clears the flag as it consumes it, so each
 * raise gives one rebuild. The type field picks both the list that is drawn and the lobby_type
 * that is requested. Button handlers send server requests or switch panels, and delMemory drops
 * the player's own rooms and triggers a redraw.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomList : MonoBehaviour {
	/// <summary>
	/// Keeps initGame from running twice on the first show. Unity calls OnEnable before Start, so
	/// on the first enable init is still false and only Start runs initGame; later enables run it
	/// from OnEnable.
	/// </summary>
	private bool init = false;
	/// <summary>
	/// Maps to the list Update draws: "1" is goldRoomList, "2" is hongBaoRoomList and "3" is
	/// allRoomList. Any other value leaves roomList as it was. It is also sent as lobby_type.
	/// </summary>
	public string type = "3";
	/// <summary>
	/// Y offset for the next row in the grid. It is reset to 0 before each rebuild and lowered by
	/// 165 per row, so rows sit at 0, -165, -330 and so on.
	/// </summary>
	private int high_y = 0;
	/// <summary>
	/// Cached by initGame. OnActive compares its text with the placeholder, so initGame must have
	/// run before a join click.
	/// </summary>
	private UILabel input_Label;
	/// <summary>
	/// Entries of the current list whose roomNumber equals the player's userCode, gathered during a
	/// rebuild so that delMemory can remove them from roomList.
	/// </summary>
	private List<RoomModel> myRoomIndex=new List<RoomModel>();
	void OnEnable()
	{
		if (init) {
			//模拟大厅
			initGame ();
		}
	}
	void Start () {
		if (!init) {
			init = true;
			initGame ();
		}

	}

	/// <summary>
	/// Resets the lobby view. When online and logged in, it clears the pending coin purpose and
	/// requests coin info and the all-rooms list (lobby_type 3). It then empties the room number
	/// input back to its placeholder, sets the filter popup and refreshes the header.
	/// </summary>
	public void initGame(){
		if(GameStatus.NetWorkStatus()&&GameFactory.GetInstance().gamePlayModel.loginNetWork){
			GameFactory.GetInstance().gamePlayModel.gameNeedCoin=GameNeedCoin.Null;
			SmartFox.smartExtension ("get_gold_and_yb_Info","","");
			SmartFox.smartExtension ("lobby_events","lobby_type","3");
		}
		// Runs whether or not the server requests above were sent.
		GameFactory.GetInstance().gamePlayModel.gamePlayModel();

		input_Label=transform.FindChild("SearchRoom/InputRoomNum/Label").GetComponent<UILabel>();
		
		transform.FindChild("SearchRoom/InputRoomNum").GetComponent<UIInput>().value=string.Empty;
		input_Label.text=StringConfig.inputRoomName;
		transform.FindChild("PopupList").GetComponent<UIPopupList>().value="全部房间";
		refresh ();
		//显示消耗
		spendShow();

	}



	/// <summary>
	/// The flag is cleared before anything else, so later frames do nothing until it is raised
	/// again.
	/// </summary>
	void Update () {
		//从房间列表返回
		if(GameFactory.GetInstance().gamePlayModel.homePageRoomList){
			GameFactory.GetInstance().gamePlayModel.homePageRoomList=false;
			GameFactory.GetInstance().scrollView.transform.FindChild("Room").gameObject.SetActive(true);
			// Old rows are destroyed and the tracked list is cleared before the grid resets, so
			// rows from the previous list do not remain under the grid.
			for(int i=0;i<GameFactory.GetInstance().roomObjList.Count;i++){
				Destroy(GameFactory.GetInstance().roomObjList[i]);
			}
			GameFactory.GetInstance().roomObjList.Clear();
			GameFactory.GetInstance().scrollView.transform.FindChild("Room").FindChild("Grid").GetComponent<UIGrid>().keepWithinPanel=false;
			GameFactory.GetInstance().scrollView.transform.FindChild("Room").FindChild("Grid").GetComponent<UIGrid>().repositionNow=true;
			GameFactory.GetInstance().scrollView.transform.FindChild("Room").GetComponent<UIScrollView>().ResetPosition();
			GameFactory.GetInstance().scrollView.transform.FindChild("Room").FindChild("Grid").GetComponent<UIGrid>().keepWithinPanel=true;
			//刷新列表
			myRoomIndex.Clear();
			high_y=0;
			switch(type){
			case "1":
				GameFactory.GetInstance().roomList=GameFactory.GetInstance().goldRoomList;
				break;
			case "2":
				GameFactory.GetInstance().roomList=GameFactory.GetInstance().hongBaoRoomList;
				break;
			case "3":
				GameFactory.GetInstance().roomList=GameFactory.GetInstance().allRoomList;
				break;
			}

			// A room whose roomNumber equals the player's userCode is recorded in myRoomIndex. It
			// gets a row only at index 0, where it is styled as a practice room; anywhere else it
			// is skipped. For example, if the own room is at index 2, rows are built for indexes
			// 0, 1, 3 and onward.
			for(int i=0;i<GameFactory.GetInstance().roomList.Count;i++){
				//自己创建房间显示
				if(GameFactory.GetInstance().roomList[i].roomNumber.Equals(GameFactory.GetInstance().playerModel.userCode)){
					myRoomIndex.Add(GameFactory.GetInstance().roomList[i]);
				}
				//自己的房间不显示
				if(GameFactory.GetInstance().roomList[i].roomNumber.Equals(GameFactory.GetInstance().playerModel.userCode)&&i!=0){
					continue;
				}


				GameObject room=(GameObject)Instantiate(Resources.Load("Prefabs/UI/Room_List"));
				// ItemOnClick finds the room again by matching the clicked button's parent name
				// against createPlayer.uid, so the row must keep this name.
				room.name=GameFactory.GetInstance().roomList[i].createPlayer.uid;
				UIEventListener.Get(room.transform.FindChild("JoinRoom_Button").gameObject).onClick=ItemOnClick;
				if(GameFactory.GetInstance().roomList[i].roomNumber.Equals(GameFactory.GetInstance().playerModel.userCode)){
					room.transform.FindChild("JoinRoom_Button/Label").GetComponent<UILabel>().text="自由练习";
					room.transform.FindChild("JoinRoom_Button/Background").GetComponent<UISprite>().spriteName="homepage_button_green";
					room.transform.FindChild("Bg").GetComponent<UISprite>().spriteName="my_roomlist_bg";
				}
				
				
				room.transform.FindChild("RoomName_Label").GetComponent<UILabel>().text=GameFactory.GetInstance().roomList[i].roomName;
				room.transform.FindChild("Head/Name_Label").GetComponent<UILabel>().text=GameFactory.GetInstance().roomList[i].createPlayer.playerName;
				room.transform.FindChild("Head/Name_Label").GetComponent<UILabel>().keepCrispWhenShrunk=UILabel.Crispness.OnDesktop;
				// Places the sex icon 20 units past the end of the name, using the label width
				// after its text has been set.
				room.transform.FindChild("Head/Name_Label/Sex_bg").localPosition=new Vector3(room.transform.FindChild("Head/Name_Label").GetComponent<UILabel>().width+20,0,0);
				
				// playerSex 0 and 1 choose the flag sprite and a default head texture. Any other
				// value keeps the prefab's defaults. The same UITexture is then handed to the
				// photo download.
				if(GameFactory.GetInstance().roomList[i].createPlayer.playerSex==0){
					room.transform.FindChild("Head/Name_Label/Sex_bg").GetComponent<UISprite>().spriteName="women_flag_v1_1";
					room.transform.FindChild("Head").GetComponent<UITexture>().mainTexture=Resources.Load<Texture>("Textures/woman");
				}else if(GameFactory.GetInstance().roomList[i].createPlayer.playerSex==1){
					room.transform.FindChild("Head/Name_Label/Sex_bg").GetComponent<UISprite>().spriteName="man_flag_v1_1";
					room.transform.FindChild("Head").GetComponent<UITexture>().mainTexture=Resources.Load<Texture>("Textures/man");
				}
				AsyncImageDownload.Instance.SetAsyncImage(GameFactory.GetInstance().roomList[i].createPlayer.playerPhoto,room.transform.FindChild("Head").GetComponent<UITexture>());
				// Hongbao rooms show the flag and the gold cost, and every other room type shows
				// the silver cost. Both costs are read from gameTypeModelDic["1"], so that key
				// must be present before a rebuild.
				if(GameFactory.GetInstance().roomList[i].roomType== MatchType.hb_room){
					room.transform.FindChild("HongBao_Flag").gameObject.SetActive(true);
					room.transform.FindChild("Consume_Label").GetComponent<UILabel>().text="消耗金币:"+GameFactory.GetInstance().gameTypeModelDic["1"].expend_gold_hb;
					room.transform.FindChild("Coin_Bg").GetComponent<UISprite>().spriteName="gold_icon";
				}else{
					room.transform.FindChild("HongBao_Flag").gameObject.SetActive(false);
					room.transform.FindChild("Consume_Label").GetComponent<UILabel>().text="消耗银币:"+GameFactory.GetInstance().gameTypeModelDic["1"].expendGold;
					room.transform.FindChild("Coin_Bg").GetComponent<UISprite>().spriteName="silver_icon";
				}
				// leizhu and if_vip are compared with the string "1"; any other value hides the
				// badge.
				if(GameFactory.GetInstance().roomList[i].createPlayer.leizhu.Equals("1")){
					room.transform.FindChild("LeiZhu_Flag").gameObject.SetActive(true);
				}else{
					room.transform.FindChild("LeiZhu_Flag").gameObject.SetActive(false);
				}
				if(GameFactory.GetInstance().roomList[i].createPlayer.if_vip.Equals("1")){
					room.transform.FindChild("Vip_Flag").gameObject.SetActive(true);
				}else{
					room.transform.FindChild("Vip_Flag").gameObject.SetActive(false);
				}
				

				GameFactory.GetInstance().roomObjList.Add(room);
				// Assigning parent keeps the world transform, so the local scale is set back to 1
				// afterwards. The row then takes its y from high_y.
				room.transform.parent=GameFactory.GetInstance().scrollView.transform.FindChild("Room/Grid");
				room.transform.localScale=new Vector3(1,1,1);
				room.transform.localPosition=new Vector3(0,high_y,0);
				high_y-=165;
			}

		}
	}



	/// <summary>
	/// Click handler chosen by the clicked object's name. The branches that talk to the server
	/// first check network and login, and otherwise show the cannot-connect prompt.
	/// </summary>
	private void OnActive(GameObject obj){
		switch(obj.name){
		case "JoinRoom_Button":
			// Label text equal to the placeholder means nothing was typed, so only a toast is
			// shown. Otherwise the typed number is stored on roomModel and only a coin info
			// request is sent here, with gameNeedCoin and useCoinButton recording its purpose.
			if(input_Label.text.Equals(StringConfig.inputRoomName)){
				GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showToast(StringConfig.joinPrivateRoomFail);
				return;
			}else{
				if(GameStatus.NetWorkStatus()&&GameFactory.GetInstance().gamePlayModel.loginNetWork){
					//请求是否有房间数据
					GameFactory.GetInstance().gamePlayModel.gameNeedCoin=GameNeedCoin.PK_1;
					GameFactory.GetInstance().gamePlayModel.useCoinButton=UseCoinButton.JoinRoom_Botton;
					GameFactory.GetInstance().roomModel.roomNumber=input_Label.text;
					SmartFox.smartExtension("get_gold_and_yb_Info","","");
				}else{
					GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
				}
			}
			break;
		case "CreateRoom_Button":
			if(GameStatus.NetWorkStatus()&&GameFactory.GetInstance().gamePlayModel.loginNetWork){
				// The label text chooses the action. "创建房间" opens the create room panel and hides
				// this list. "退出房间" asks the server to delete the cached room, passing "1" for
				// gold and "2" for hongbao rooms; other room types send nothing.
				if(transform.FindChild("CreateRoom_Button/Label").GetComponent<UILabel>().text.Equals("创建房间")){
					GameFactory.GetInstance().homePageUI.transform.FindChild("CreateRoom").gameObject.SetActive(true);
					GameFactory.GetInstance().scrollView.transform.FindChild("Room").gameObject.SetActive(false);
					gameObject.SetActive(false);
				}else if(transform.FindChild("CreateRoom_Button/Label").GetComponent<UILabel>().text.Equals("退出房间")){
					switch(GameFactory.GetInstance().roomModel.roomType){
					case MatchType.gold_room:
						GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showWaitSmartCallBack();
						SmartFox.smartJoinOrDelMemoryRoom("del_cache_room_events",GameFactory.GetInstance().roomModel.roomNumber,"1");
						break;
					case MatchType.hb_room:
						GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showWaitSmartCallBack();
						SmartFox.smartJoinOrDelMemoryRoom("del_cache_room_events",GameFactory.GetInstance().roomModel.roomNumber,"2");
						break;
					}
					//删除房间
				}
			}
			
			break;
		case "RefreshRoomList_Button":
			if(GameStatus.NetWorkStatus()&&GameFactory.GetInstance().gamePlayModel.loginNetWork){
				GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showWaitSmartCallBack();
				SmartFox.smartExtension("lobby_events","lobby_type",type.ToString());
			}else{
				GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
			}
			break;
		case "FreeGame_Button":
			break;
		// Sends the same delete request as the exit branch above, but without showing the wait
		// indicator.
		case "RemoveRoom_Button":
			if(GameStatus.NetWorkStatus()&&GameFactory.GetInstance().gamePlayModel.loginNetWork){
				switch(GameFactory.GetInstance().roomModel.roomType){
				case MatchType.gold_room:
					SmartFox.smartJoinOrDelMemoryRoom("del_cache_room_events",GameFactory.GetInstance().roomModel.roomNumber,"1");
					break;
				case MatchType.hb_room:
					SmartFox.smartJoinOrDelMemoryRoom("del_cache_room_events",GameFactory.GetInstance().roomModel.roomNumber,"2");
					break;
				}
			}else{
				GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
			}
			break;
		case "Ranking":
			GameFactory.GetInstance().otherUI.transform.FindChild("Ranking").gameObject.SetActive(true);
			GameFactory.GetInstance().scrollView.transform.FindChild("Ranking").gameObject.SetActive(true);
			GameFactory.GetInstance().scrollView.transform.FindChild("Room").gameObject.SetActive(false);
			GameFactory.GetInstance().homePageUI.SetActive(false);
			break;
		case "InputRoomNum":
			SmartFox.IosOpenKey(6,4);
			break;
		case "Popup List":
			print(transform.FindChild("Popup List/Label").GetComponent<UILabel>().text);
			break;
		}
	}
	/// <summary>
	/// showGold, showHongBao and showAllRoom set type before requesting that lobby_type, so the
	/// rebuild that follows draws the matching list. When offline, type keeps its old value.
	/// </summary>
	public void showGold(){
		if(GameStatus.NetWorkStatus()&&GameFactory.GetInstance().gamePlayModel.loginNetWork){
			type="1";
			GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showWaitSmartCallBack();
			SmartFox.smartExtension ("lobby_events","lobby_type",type.ToString());
		}else{
			GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
		}
	}
	public void showHongBao(){
		if(GameStatus.NetWorkStatus()&&GameFactory.GetInstance().gamePlayModel.loginNetWork){
			type="2";
			GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showWaitSmartCallBack();
			SmartFox.smartExtension ("lobby_events","lobby_type",type.ToString());
		}else{
			GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
		}
	}
	public void showAllRoom(){
		if(GameStatus.NetWorkStatus()&&GameFactory.GetInstance().gamePlayModel.loginNetWork){
			type="3";
			GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showWaitSmartCallBack();
			SmartFox.smartExtension ("lobby_events","lobby_type",type.ToString());
		}else{
			GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
		}
	}
	/// <summary>
	/// Copies the player's gold and silver into the header and shows the VIP badge only when if_vip
	/// is "1".
	/// </summary>
	public void refresh(){
		transform.FindChild("Title_Bg/Gold/Label").GetComponent<UILabel>().text=GameFactory.GetInstance().playerModel.gold+"";
		transform.FindChild("Title_Bg/Silver/Label").GetComponent<UILabel>().text=GameFactory.GetInstance().playerModel.silver+"";
		if(GameFactory.GetInstance().playerModel.if_vip.Equals("1")){
			transform.FindChild("Title_Bg/Head/VIP_Bg").gameObject.SetActive(true);
		}else{
			transform.FindChild("Title_Bg/Head/VIP_Bg").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Resets the filter to all rooms, but only once game type data has loaded; with an empty
	/// gameTypeModelDic, type keeps its value.
	/// </summary>
	public void spendShow(){
		if(GameFactory.GetInstance().gameTypeModelDic.Count>0){
			type="3";
		}
	}


	/// <summary>
	/// Matches the clicked row's name against each room's creator uid. If the creator is the
	/// player, free practice starts locally with gameMode "0" and the home UI is swapped for the
	/// game UI. Otherwise the room number and coin purpose for a gold or hongbao room are recorded,
	/// and coin info is requested while the wait indicator shows.
	/// </summary>
	private void ItemOnClick(GameObject obj){
			for(int i=0;i<GameFactory.GetInstance().roomList.Count;i++){
				if(GameFactory.GetInstance().roomList[i].createPlayer.uid.Equals(obj.transform.parent.name)){
					if(GameFactory.GetInstance().roomList[i].createPlayer.uid.Equals(GameFactory.GetInstance().playerModel.uid)){
						//自由练习
						GameFactory.GetInstance().playerType=PlayerType.Free;
						GameFactory.GetInstance().gamePlayModel.gameMode="0";
						GameFactory.GetInstance().homePageUI.SetActive(false);
						GameFactory.GetInstance().scrollView.transform.FindChild("Room").gameObject.SetActive(false);
						GameFactory.GetInstance().gameUI.SetActive(true);
					}else{
						//他人房间
						if(GameStatus.NetWorkStatus()&&GameFactory.GetInstance().gamePlayModel.loginNetWork){
							switch(GameFactory.GetInstance().roomList[i].roomType){
							case MatchType.gold_room:
								GameFactory.GetInstance().gamePlayModel.gameNeedCoin=GameNeedCoin.GoldMode1;
								GameFactory.GetInstance().gamePlayModel.useCoinButton=UseCoinButton.JoinRoom_Botton;
								GameFactory.GetInstance().roomModel.roomNumber=GameFactory.GetInstance().roomList[i].roomNumber;
								break;
							case MatchType.hb_room:
								GameFactory.GetInstance().gamePlayModel.gameNeedCoin=GameNeedCoin.HongBaoMode;
								GameFactory.GetInstance().gamePlayModel.useCoinButton=UseCoinButton.JoinRoom_Botton;
								GameFactory.GetInstance().roomModel.roomNumber=GameFactory.GetInstance().roomList[i].roomNumber;
								break;
							}
							GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showWaitSmartCallBack();
							SmartFox.smartExtension("get_gold_and_yb_Info","","");
						}else{
							GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
						}
					}
				}
			}
	}

	/// <summary>
	/// OnActive reads the label text to decide the button's action, so this switches it to the exit
	/// branch.
	/// </summary>
	public void showMyMemoryRoom(){
		transform.FindChild("CreateRoom_Button/Label").GetComponent<UILabel>().text="退出房间";
	}
	/// <summary>
	/// Removes the own rooms recorded in the last rebuild from roomList. It then raises
	/// homePageRoomList so the next Update redraws, and puts the button back into create mode.
	/// </summary>
	public void delMemory(){
		for(int i=0;i<myRoomIndex.Count;i++){
			GameFactory.GetInstance().roomList.Remove(myRoomIndex[i]);
		}
		myRoomIndex.Clear();
		GameFactory.GetInstance().gamePlayModel.homePageRoomList=true;
		transform.FindChild("CreateRoom_Button/Label").GetComponent<UILabel>().text="创建房间";
	}

}
