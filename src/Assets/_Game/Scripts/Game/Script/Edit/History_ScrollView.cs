/*
 * Shows the player's match history as a paged, scrolling list of rows. OnEnable resets the paging
 * state and requests the first page. Update clears the old rows on the next frame and turns each
 * page that arrives in the shared historyList into History_List prefab rows stacked downward in
 * the History grid. It asks for the next page once the list is scrolled past a threshold. Rows are
 * kept in the shared historyObjList so they can be destroyed on the next enable, and an empty page
 * stops further requests.
 */
using UnityEngine;
using System;
using LitJson;

public class History_ScrollView : MonoBehaviour {

	/// <summary>
	/// Vertical step between rows; each row sits 140 units below the previous one, so the ten rows
	/// of the first page land at y = 0, -140, ..., -1260.
	/// </summary>
	private int high_interval = -140;
	private int pageSize = 10;
	/// <summary>
	/// Index of the next page to request; it is raised when a page arrives, not when it is
	/// requested, so after the first page it is 1.
	/// </summary>
	private int pageNow = 0;
	/// <summary>
	/// Local y for the next row; it keeps running across pages, so the second page of ten starts at
	/// -1400.
	/// </summary>
	private int high_y = 0;
	/// <summary>
	/// Set by OnEnable so the next Update destroys the rows of the previous visit before new ones
	/// are built.
	/// </summary>
	private bool removedata = false;
	/// <summary>
	/// While true no further page is requested; it is set when Update sends a request and stays
	/// true after an empty page, which ends paging until the next enable.
	/// </summary>
	private bool updateHistory_bool = false;
	/// <summary>
	/// Running total of the panel constrain offsets added after each page; the load-more test
	/// compares the scroll position against its y.
	/// </summary>
	private Vector3 constraint = Vector3.zero;
	/// <summary>
	/// Fixed offset added to constraint.y in the load-more test, together with a 50-unit margin.
	/// </summary>
	private int scrollInitY = -26;

	public UIScrollView history_view;

	// Use this for initialization
	void OnEnable () {
		// Needs both a live network and the play model's login flag; otherwise only the
		// cannot-connect handler runs and the rows from an earlier visit are left as they are.
		if(GameStatus.NetWorkStatus() && GameFactory.GetInstance().gamePlayModel.loginNetWork)
		{
			// Restart paging from page 0 at the top of the grid, and mark the old rows for removal
			// on the next frame.
			pageNow = 0;
			high_y = 0;
			removedata = true;
			updateHistory_bool = false;
			constraint = Vector3.zero;
			// Shows a wait indicator, then asks for page 0 of the history records for the current
			// user code, with a page size of 10.
			GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showWaitSmartCallBack();
			SmartFox.smartListInfo("user_history_record", GameFactory.GetInstance().playerModelInfo.userCode, pageSize, pageNow);
		}
		else
		{
			GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
		}

	}
	
	// Update is called once per frame
	void Update () {
		// Rows in historyObjList are destroyed here rather than in OnEnable, so they disappear one
		// frame after the panel is enabled.
		if(removedata)
		{
			removedata = false;
			if(GameFactory.GetInstance().historyObjList.Count > 0)
			{
				for(int i=0;i<GameFactory.GetInstance().historyObjList.Count;i++)
				{
					Destroy(GameFactory.GetInstance().historyObjList[i]);
				}
				GameFactory.GetInstance().historyObjList.Clear();
			}

			// The grid reposition is requested and the History scroll view is reset to its start
			// while keepWithinPanel is off; the flag is turned back on afterwards.
			gameObject.GetComponent<UIGrid>().keepWithinPanel = false;
			gameObject.GetComponent<UIGrid>().repositionNow = true;
			
			GameFactory.GetInstance().scrollView.transform.FindChild("History").GetComponent<UIScrollView>().ResetPosition();

			gameObject.GetComponent<UIGrid>().keepWithinPanel = true;
		}
		// Consumes the flag that announces a new page in historyList; the flag is cleared first,
		// so each page is built once per raise.
		if(GameFactory.GetInstance().gamePlayModel.historyInfoBool && !removedata)
		{
			GameFactory.GetInstance().gamePlayModel.historyInfoBool = false;

			// Counted on arrival, so the next request asks for the page after the ones already
			// shown.
			pageNow++;
			for(int i=0;i<GameFactory.GetInstance().historyList.Count;i++)
			{
				GameObject Prefab = (GameObject)Instantiate(Resources.Load("Prefabs/UI/History_List"));
				
				// If the current user's code matches the winner's, the row shows a win with the
				// winner's award and the loser as opponent; otherwise it shows a loss with the
				// loser's expense and the winner as opponent.
				if(GameFactory.GetInstance().playerModelInfo.userCode.Equals(GameFactory.GetInstance().historyList[i].winner_ucode))
				{
					Prefab.transform.FindChild("Result_Sprite").GetComponent<UISprite>().spriteName = "win_label";

					// Types 1 and 2 show a signed amount in Result_Label, and types 3 and 4 switch
					// to the HB or PK sprite; any other type value leaves these children as the
					// prefab has them.
					if(GameFactory.GetInstance().historyList[i].type == 1)
					{
						Prefab.transform.FindChild("Result_Data").FindChild("Result_Label").gameObject.SetActive(true);
						Prefab.transform.FindChild("Result_Data").FindChild("Result_HB").gameObject.SetActive(false);
						Prefab.transform.FindChild("Result_Data").FindChild("Result_PK").gameObject.SetActive(false);
						
						Prefab.transform.FindChild("Result_Data").FindChild("Result_Label").GetComponent<UILabel>().text = StringConfig.gold+"+"+GameFactory.GetInstance().historyList[i].winner_award_value;
						
						Prefab.transform.FindChild("Match_Type").GetComponent<UILabel>().text = StringConfig.gold_room;
					}
					else if(GameFactory.GetInstance().historyList[i].type == 2)
					{
						Prefab.transform.FindChild("Result_Data").FindChild("Result_Label").gameObject.SetActive(true);
						Prefab.transform.FindChild("Result_Data").FindChild("Result_HB").gameObject.SetActive(false);
						Prefab.transform.FindChild("Result_Data").FindChild("Result_PK").gameObject.SetActive(false);
						
						Prefab.transform.FindChild("Result_Data").FindChild("Result_Label").GetComponent<UILabel>().text = StringConfig.silver+"+"+GameFactory.GetInstance().historyList[i].winner_award_value;
						
						Prefab.transform.FindChild("Match_Type").GetComponent<UILabel>().text = StringConfig.silver_room;
					}
					else if(GameFactory.GetInstance().historyList[i].type == 3)
					{
						Prefab.transform.FindChild("Result_Data").FindChild("Result_Label").gameObject.SetActive(false);
						Prefab.transform.FindChild("Result_Data").FindChild("Result_HB").gameObject.SetActive(true);
						Prefab.transform.FindChild("Result_Data").FindChild("Result_PK").gameObject.SetActive(false);
						
						Prefab.transform.FindChild("Result_Data").FindChild("Result_HB").GetComponent<UISprite>().spriteName = "history_success_HB";
						
						Prefab.transform.FindChild("Match_Type").GetComponent<UILabel>().text = StringConfig.HB_room;
					}
					else if(GameFactory.GetInstance().historyList[i].type == 4)
					{
						Prefab.transform.FindChild("Result_Data").FindChild("Result_Label").gameObject.SetActive(false);
						Prefab.transform.FindChild("Result_Data").FindChild("Result_HB").gameObject.SetActive(false);
						Prefab.transform.FindChild("Result_Data").FindChild("Result_PK").gameObject.SetActive(true);
						
						Prefab.transform.FindChild("Result_Data").FindChild("Result_PK").GetComponent<UISprite>().spriteName = "history_success_PK";
						
						Prefab.transform.FindChild("Match_Type").GetComponent<UILabel>().text = StringConfig.PK_room;
					}

					// Sex 0 sets the woman default head and 1 the man one before the opponent's
					// icon is requested asynchronously into the same texture; any other value
					// skips the default.
					if(GameFactory.GetInstance().historyList[i].loser_sex == 0)
					{
						Prefab.transform.FindChild("Player_Head").GetComponent<UITexture>().mainTexture = Resources.Load <Texture> ("Textures/woman");
					}
					else if(GameFactory.GetInstance().historyList[i].loser_sex == 1)
					{
						Prefab.transform.FindChild("Player_Head").GetComponent<UITexture>().mainTexture = Resources.Load <Texture> ("Textures/man");
					}

					AsyncImageDownload.Instance.SetAsyncImage(GameFactory.GetInstance().historyList[i].loser_icon_url,Prefab.transform.FindChild("Player_Head").GetComponent<UITexture>());

					Prefab.transform.FindChild("Player_Name").GetComponent<UILabel>().text = GameFactory.GetInstance().historyList[i].loser_uname;
				}
				else
				{
					// The loss branch mirrors the win branch: a minus sign with
					// loser_expend_value, the fail variants of the HB and PK sprites, and the
					// winner's head and name.
					Prefab.transform.FindChild("Result_Sprite").GetComponent<UISprite>().spriteName = "lose_label";

					if(GameFactory.GetInstance().historyList[i].type == 1)
					{
						Prefab.transform.FindChild("Result_Data").FindChild("Result_Label").gameObject.SetActive(true);
						Prefab.transform.FindChild("Result_Data").FindChild("Result_HB").gameObject.SetActive(false);
						Prefab.transform.FindChild("Result_Data").FindChild("Result_PK").gameObject.SetActive(false);

						Prefab.transform.FindChild("Result_Data").FindChild("Result_Label").GetComponent<UILabel>().text = StringConfig.gold+"-"+GameFactory.GetInstance().historyList[i].loser_expend_value;
						
						Prefab.transform.FindChild("Match_Type").GetComponent<UILabel>().text = StringConfig.gold_room;
					}
					else if(GameFactory.GetInstance().historyList[i].type == 2)
					{
						Prefab.transform.FindChild("Result_Data").FindChild("Result_Label").gameObject.SetActive(true);
						Prefab.transform.FindChild("Result_Data").FindChild("Result_HB").gameObject.SetActive(false);
						Prefab.transform.FindChild("Result_Data").FindChild("Result_PK").gameObject.SetActive(false);

						Prefab.transform.FindChild("Result_Data").FindChild("Result_Label").GetComponent<UILabel>().text = StringConfig.silver+"-"+GameFactory.GetInstance().historyList[i].loser_expend_value;
						
						Prefab.transform.FindChild("Match_Type").GetComponent<UILabel>().text = StringConfig.silver_room;
					}
					else if(GameFactory.GetInstance().historyList[i].type == 3)
					{
						Prefab.transform.FindChild("Result_Data").FindChild("Result_Label").gameObject.SetActive(false);
						Prefab.transform.FindChild("Result_Data").FindChild("Result_HB").gameObject.SetActive(true);
						Prefab.transform.FindChild("Result_Data").FindChild("Result_PK").gameObject.SetActive(false);
						
						Prefab.transform.FindChild("Result_Data").FindChild("Result_HB").GetComponent<UISprite>().spriteName = "history_fail_HB";
						
						Prefab.transform.FindChild("Match_Type").GetComponent<UILabel>().text = StringConfig.HB_room;
					}
					else if(GameFactory.GetInstance().historyList[i].type == 4)
					{
						Prefab.transform.FindChild("Result_Data").FindChild("Result_Label").gameObject.SetActive(false);
						Prefab.transform.FindChild("Result_Data").FindChild("Result_HB").gameObject.SetActive(false);
						Prefab.transform.FindChild("Result_Data").FindChild("Result_PK").gameObject.SetActive(true);
						
						Prefab.transform.FindChild("Result_Data").FindChild("Result_PK").GetComponent<UISprite>().spriteName = "history_fail_PK";
						
						Prefab.transform.FindChild("Match_Type").GetComponent<UILabel>().text = StringConfig.PK_room;
					}

					if(GameFactory.GetInstance().historyList[i].winner_sex == 0)
					{
						Prefab.transform.FindChild("Player_Head").GetComponent<UITexture>().mainTexture = Resources.Load <Texture> ("Textures/woman");
					}
					else if(GameFactory.GetInstance().historyList[i].winner_sex == 1)
					{
						Prefab.transform.FindChild("Player_Head").GetComponent<UITexture>().mainTexture = Resources.Load <Texture> ("Textures/man");
					}

					AsyncImageDownload.Instance.SetAsyncImage(GameFactory.GetInstance().historyList[i].winner_icon_url,Prefab.transform.FindChild("Player_Head").GetComponent<UITexture>());
					
					Prefab.transform.FindChild("Player_Name").GetComponent<UILabel>().text = GameFactory.GetInstance().historyList[i].winner_uname;
				}

				Prefab.transform.FindChild("Result_Time").GetComponent<UILabel>().text = GameFactory.GetInstance().historyList[i].createDate;
				
				// Match_Mode depends on the type. Types 1 and 2 map mateType 1, 3 or 5 to a mode
				// text and leave the label untouched for other values. Types 3 and 4 show the
				// amount won or spent followed by the gold text, so an award of 200 reads "200"
				// plus StringConfig.gold.
				if(GameFactory.GetInstance().historyList[i].type == 1 || GameFactory.GetInstance().historyList[i].type == 2)
				{
					if(GameFactory.GetInstance().historyList[i].mateType == 1)
					{
						Prefab.transform.FindChild("Match_Mode").GetComponent<UILabel>().text = StringConfig.gameover_mode1;
					}
					else if(GameFactory.GetInstance().historyList[i].mateType == 3)
					{
						Prefab.transform.FindChild("Match_Mode").GetComponent<UILabel>().text = StringConfig.gameover_mode3;
					}
					else if(GameFactory.GetInstance().historyList[i].mateType == 5)
					{
						Prefab.transform.FindChild("Match_Mode").GetComponent<UILabel>().text = StringConfig.gameover_mode5;
					}
				}
				else if(GameFactory.GetInstance().historyList[i].type == 3)
				{
					if(GameFactory.GetInstance().playerModelInfo.userCode.Equals(GameFactory.GetInstance().historyList[i].winner_ucode))
					{
						Prefab.transform.FindChild("Match_Mode").GetComponent<UILabel>().text = GameFactory.GetInstance().historyList[i].winner_award_value + StringConfig.gold;
					}
					else
					{
						Prefab.transform.FindChild("Match_Mode").GetComponent<UILabel>().text = GameFactory.GetInstance().historyList[i].loser_expend_value + StringConfig.gold;
					}
				}
				else if(GameFactory.GetInstance().historyList[i].type == 4)
				{
					if(GameFactory.GetInstance().playerModelInfo.userCode.Equals(GameFactory.GetInstance().historyList[i].winner_ucode))
					{
						// Only type 4 blanks the label when the amount is 0, so a PK result with
						// no amount shows nothing here.
						if(GameFactory.GetInstance().historyList[i].winner_award_value != 0)
						{
							Prefab.transform.FindChild("Match_Mode").GetComponent<UILabel>().text = GameFactory.GetInstance().historyList[i].winner_award_value + StringConfig.gold;
						}
						else
						{
							Prefab.transform.FindChild("Match_Mode").GetComponent<UILabel>().text = string.Empty;
						}
					}
					else
					{
						if(GameFactory.GetInstance().historyList[i].loser_expend_value != 0)
						{
							Prefab.transform.FindChild("Match_Mode").GetComponent<UILabel>().text = GameFactory.GetInstance().historyList[i].loser_expend_value + StringConfig.gold;
						}
						else
						{
							Prefab.transform.FindChild("Match_Mode").GetComponent<UILabel>().text = string.Empty;
						}
					}
				}

				// Registered so the next OnEnable can destroy it.
				GameFactory.GetInstance().historyObjList.Add(Prefab);

				// Parented under the History grid with unit scale and placed at high_y, which then
				// moves down one row height.
				Prefab.transform.parent = GameFactory.GetInstance().scrollView.transform.FindChild("History").FindChild("Grid");
				Prefab.transform.localScale = new Vector3(1f,1f,1f);
				Prefab.transform.localPosition = new Vector3(0,high_y,0);
				
				high_y += high_interval;
			}

			// A page with no entries keeps further requests blocked; any non-empty page allows the
			// next one.
			updateHistory_bool = GameFactory.GetInstance().historyList.Count == 0;

			// Adds the panel's constrain offset for the bounds' min corner after this page's rows
			// are placed, so the next load threshold follows the grown content.
			constraint += history_view.panel.CalculateConstrainOffset(history_view.bounds.min, history_view.bounds.min);
		}
		// Requests the next page once the scroll view's local y passes constraint.y - 26 + 50;
		// with constraint.y = 300 that is any y above 324. The flag is set first, so only one
		// request goes out until a page arrives.
		if(constraint.y + scrollInitY + 50f < history_view.transform.localPosition.y && !updateHistory_bool)
		{
			updateHistory_bool = true;

			SmartFox.smartListInfo("user_history_record", GameFactory.GetInstance().playerModelInfo.userCode, pageSize, pageNow);
		}
	}
}
