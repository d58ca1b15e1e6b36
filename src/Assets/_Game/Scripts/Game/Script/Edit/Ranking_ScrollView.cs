/*
 * Shows a paged leaderboard. OnEnable resets paging and sends the first rank request. Update
 * clears the old rows, fills the My_Rank panel from the first entry of page 0, and builds a
 * Rank_List prefab row for every other entry in the shared rankingList. Further pages are
 * requested when the list is scrolled past a threshold, until a page comes back empty. UIActive
 * handles the exit and rule buttons, and sendRank encodes the request as JSON and hands it to the
 * Android activity.
 */
using UnityEngine;
using System.Text;
using LitJson;

public class Ranking_ScrollView : MonoBehaviour {

	/// <summary>
	/// Rows are stacked 160 units apart, so a page of ten spans y = 0 down to -1440.
	/// </summary>
	private int high_interval = -160;
	/// <summary>
	/// When true, the next Update destroys the existing rows and resets the view.
	/// </summary>
	private bool removedata = true;
	private int pageSize = 10;
	/// <summary>
	/// Index of the page that sendRank asks for; it is raised when a page arrives, so the first
	/// scroll-triggered request asks for page 1.
	/// </summary>
	private int pageNow = 0;
	private int high_y = 0;
	/// <summary>
	/// Blocks further requests while true; it is set when a scroll-triggered request is made and
	/// stays true after an empty page.
	/// </summary>
	private bool updateRanking_bool = false;
	private Vector3 constraint = Vector3.zero;
	/// <summary>
	/// Added with a 30-unit margin to constraint.y in the load-more test, giving a threshold of
	/// constraint.y + 50.
	/// </summary>
	private int scrollInitY = 20;

	public UIScrollView ranking_view;
	public GameObject rankRule;

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable () {
		// Only network status is checked here. Offline, the My_Rank panel is hidden and the old
		// rows stay.
		if(GameStatus.NetWorkStatus())
		{
			pageNow = 0;
			high_y = 0;
			removedata = true;
			updateRanking_bool = false;
			constraint = Vector3.zero;
			// The request is sent with pageNow already reset to 0, so its reply is handled as the
			// first page.
			sendRank();

			GameFactory.GetInstance().otherUI.transform.FindChild("Ranking").FindChild("My_Rank").gameObject.SetActive(true);
		}
		else
		{
			GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();

			GameFactory.GetInstance().otherUI.transform.FindChild("Ranking").FindChild("My_Rank").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update () {

		if(removedata)
		{
			removedata = false;
			if(GameFactory.GetInstance().rankingObjList.Count > 0)
			{
				for(int i=0;i<GameFactory.GetInstance().rankingObjList.Count;i++)
				{
					Destroy(GameFactory.GetInstance().rankingObjList[i]);
				}
				GameFactory.GetInstance().rankingObjList.Clear();
			}

			// Destroys the previous rows and resets the Ranking scroll view, then asks the grid to
			// reposition with keepWithinPanel switched off and back on in the same frame.
			GameFactory.GetInstance().scrollView.transform.FindChild("Ranking").GetComponent<UIScrollView>().ResetPosition();
		
			gameObject.GetComponent<UIGrid>().keepWithinPanel = false;
			gameObject.GetComponent<UIGrid>().repositionNow = true;
			
			gameObject.GetComponent<UIGrid>().keepWithinPanel = true;
		}
		
		// Consumes the flag for a newly arrived rankingList page; unlike the history list, this
		// test does not check removedata.
		if(GameFactory.GetInstance().gamePlayModel.rankBool)
		{
			GameFactory.GetInstance().gamePlayModel.rankBool = false;

			// On the first page, entry 0 is the player's own record. It fills the fixed My_Rank
			// panel and is then removed, so the loop below builds rows only for the other entries.
			if(pageNow == 0)
			{
				RankModel model = GameFactory.GetInstance().rankingList[0];
				Transform RankingList = GameFactory.GetInstance().otherUI.transform.FindChild("Ranking").FindChild("My_Rank");
				
				// Ranks 1 to 3 show a medal sprite and hide the number label; any other rank shows
				// the number as text, so rank 27 reads "27".
				if(model.rank == 1)
				{
					RankingList.transform.FindChild("Rank_Num").gameObject.SetActive(true);
					RankingList.transform.FindChild("Rank_Num").GetComponent<UISprite>().spriteName = "rank_1_bg";
					RankingList.transform.FindChild("Label").gameObject.SetActive(false);
				}
				else if(model.rank == 2)
				{
					RankingList.transform.FindChild("Rank_Num").gameObject.SetActive(true);
					RankingList.transform.FindChild("Rank_Num").GetComponent<UISprite>().spriteName = "rank_2_bg";
					RankingList.transform.FindChild("Label").gameObject.SetActive(false);
				}
				else if(model.rank == 3)
				{
					RankingList.transform.FindChild("Rank_Num").gameObject.SetActive(true);
					RankingList.transform.FindChild("Rank_Num").GetComponent<UISprite>().spriteName = "rank_3_bg";
					RankingList.transform.FindChild("Label").gameObject.SetActive(false);
				}
				else
				{
					RankingList.transform.FindChild("Rank_Num").gameObject.SetActive(false);
					RankingList.transform.FindChild("Label").gameObject.SetActive(true);
					RankingList.transform.FindChild("Label").GetComponent<UILabel>().text = model.rank + "";
				}
				
				if(model.sex.Equals("0"))
				{
					RankingList.transform.FindChild("Head").GetComponent<UITexture>().mainTexture = Resources.Load <Texture> ("Textures/woman");
				}
				else if(model.sex.Equals("1"))
				{
					RankingList.transform.FindChild("Head").GetComponent<UITexture>().mainTexture = Resources.Load <Texture> ("Textures/man");
				}

				AsyncImageDownload.Instance.SetAsyncImage(model.icon,RankingList.transform.FindChild("Head").GetComponent<UITexture>());

				RankingList.transform.FindChild("Player_Name").GetComponent<UILabel>().text = model.uname;
				RankingList.transform.FindChild("Player_Name").GetComponent<UILabel>().keepCrispWhenShrunk = UILabel.Crispness.OnDesktop;
				// The sex icon sits 30 units past the name label's width at y 2, so it follows the
				// length of the name; a 120-wide name puts it at x 150.
				RankingList.transform.FindChild("Player_Name").FindChild("Sex_Bg").localPosition = new Vector3(RankingList.transform.FindChild("Player_Name").GetComponent<UILabel>().width + 30,2,0);
				if(model.sex.Equals("0"))
				{
					RankingList.transform.FindChild("Player_Name").FindChild("Sex_Bg").GetComponent<UISprite>().spriteName = "women_flag";
				}
				else if(model.sex.Equals("1"))
				{
					RankingList.transform.FindChild("Player_Name").FindChild("Sex_Bg").GetComponent<UISprite>().spriteName = "man_flag";
				}

				// An empty circle name hides the whole group badge; a non-empty one shows the
				// badge with the name.
				if(!model.circleName.Equals(string.Empty))
				{
					RankingList.transform.FindChild("Group_Sprite").gameObject.SetActive(true);
					RankingList.transform.FindChild("Group_Sprite").FindChild("Group_Name").gameObject.SetActive(true);
					RankingList.transform.FindChild("Group_Sprite").FindChild("Group_Name").GetComponent<UILabel>().text = model.circleName;

				}
				else
				{
					RankingList.transform.FindChild("Group_Sprite").gameObject.SetActive(false);
				}
				RankingList.transform.FindChild("PlayerNum_Label").GetComponent<UILabel>().text = model.user_fighting_capacity;

				// Removed so it is not also drawn as a row; if the first page held only this
				// entry, the list is left empty and paging stops below.
				GameFactory.GetInstance().rankingList.RemoveAt(0);
			}

			pageNow++;
			
			for(int i=0;i<GameFactory.GetInstance().rankingList.Count;i++)
			{
				GameObject Prefab = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Rank_List"));

				if(GameFactory.GetInstance().rankingList[i].rank == 1)
				{
					Prefab.transform.FindChild("Rank_Num").gameObject.SetActive(true);
					Prefab.transform.FindChild("Rank_Num").GetComponent<UISprite>().spriteName = "rank_1_bg";
					Prefab.transform.FindChild("Label").gameObject.SetActive(false);
				}
				else if(GameFactory.GetInstance().rankingList[i].rank == 2)
				{
					Prefab.transform.FindChild("Rank_Num").gameObject.SetActive(true);
					Prefab.transform.FindChild("Rank_Num").GetComponent<UISprite>().spriteName = "rank_2_bg";
					Prefab.transform.FindChild("Label").gameObject.SetActive(false);
				}
				else if(GameFactory.GetInstance().rankingList[i].rank == 3)
				{
					Prefab.transform.FindChild("Rank_Num").gameObject.SetActive(true);
					Prefab.transform.FindChild("Rank_Num").GetComponent<UISprite>().spriteName = "rank_3_bg";
					Prefab.transform.FindChild("Label").gameObject.SetActive(false);
				}
				else
				{
					Prefab.transform.FindChild("Rank_Num").gameObject.SetActive(false);
					Prefab.transform.FindChild("Label").gameObject.SetActive(true);
					Prefab.transform.FindChild("Label").GetComponent<UILabel>().text = GameFactory.GetInstance().rankingList[i].rank + "";
				}
				
				if(GameFactory.GetInstance().rankingList[i].sex.Equals("0"))
				{
					Prefab.transform.FindChild("Head").GetComponent<UITexture>().mainTexture = Resources.Load <Texture> ("Textures/woman");
				}
				else if(GameFactory.GetInstance().rankingList[i].sex.Equals("1"))
				{
					Prefab.transform.FindChild("Head").GetComponent<UITexture>().mainTexture = Resources.Load <Texture> ("Textures/man");
				}
				AsyncImageDownload.Instance.SetAsyncImage(GameFactory.GetInstance().rankingList[i].icon,Prefab.transform.FindChild("Head").GetComponent<UITexture>());

				Prefab.transform.FindChild("Player_Name").GetComponent<UILabel>().text = GameFactory.GetInstance().rankingList[i].uname;
				Prefab.transform.FindChild("Player_Name").GetComponent<UILabel>().keepCrispWhenShrunk = UILabel.Crispness.OnDesktop;
				Prefab.transform.FindChild("Player_Name").FindChild("Sex_Bg").localPosition = new Vector3(Prefab.transform.FindChild("Player_Name").GetComponent<UILabel>().width + 30,2,0);
				if(GameFactory.GetInstance().rankingList[i].sex.Equals("0"))
				{
					Prefab.transform.FindChild("Player_Name").FindChild("Sex_Bg").GetComponent<UISprite>().spriteName = "women_flag";
				}
				else if(GameFactory.GetInstance().rankingList[i].sex.Equals("1"))
				{
					Prefab.transform.FindChild("Player_Name").FindChild("Sex_Bg").GetComponent<UISprite>().spriteName = "man_flag";
				}
				
				if(!GameFactory.GetInstance().rankingList[i].circleName.Equals(string.Empty))
				{
					Prefab.transform.FindChild("Group_Sprite").FindChild("Group_Name").gameObject.SetActive(true);
					Prefab.transform.FindChild("Group_Sprite").FindChild("Group_Name").GetComponent<UILabel>().text = GameFactory.GetInstance().rankingList[i].circleName;
				}
				else
				{
					Prefab.transform.FindChild("Group_Sprite").gameObject.SetActive(false);
				}
				
				Prefab.transform.FindChild("PlayerNum_Label").GetComponent<UILabel>().text = GameFactory.GetInstance().rankingList[i].user_fighting_capacity;
				
				// Kept in rankingObjList so the next restart can destroy it, then parented under
				// the Ranking grid and placed at high_y.
				GameFactory.GetInstance().rankingObjList.Add(Prefab);
				
				Prefab.transform.parent = GameFactory.GetInstance().scrollView.transform.FindChild("Ranking").FindChild("Grid");
				Prefab.transform.localScale = new Vector3(1f,1f,1f);
				Prefab.transform.localPosition = new Vector3(0,high_y,0);
				
				high_y += high_interval;
			}
			// If no rows are left after this page, further requests stop; on page 0 this count is
			// taken after the player's own entry was removed.
			updateRanking_bool = GameFactory.GetInstance().rankingList.Count == 0;

			constraint += ranking_view.panel.CalculateConstrainOffset(ranking_view.bounds.min, ranking_view.bounds.min);
		}
		// Loads the next page once the ranking view's local y exceeds constraint.y + 50. Offline,
		// cannotConnect runs and the flag stays set, so there is no retry until the panel is
		// enabled again.
		if(constraint.y + scrollInitY + 30f < ranking_view.transform.localPosition.y && !updateRanking_bool)
		{
			updateRanking_bool = true;

			if(GameStatus.NetWorkStatus())
			{
				sendRank();
			}
			else
			{
				GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
			}
		}
	}

	/// <summary>
	/// Dispatches on the clicked object's name. While the rule panel is shown, Exit does nothing,
	/// so the rule must be closed with RuleBack first; Exit then shows the home page and hides the
	/// Ranking UI and its scroll view.
	/// </summary>
	public void UIActive(GameObject obj){
		switch(obj.name){
		case "Exit_Button":
			
			if(!rankRule.activeSelf) {
				GameFactory.GetInstance().homePageUI.SetActive(true);
				GameFactory.GetInstance().otherUI.transform.FindChild("Ranking").gameObject.SetActive(false);
				GameFactory.GetInstance().scrollView.transform.FindChild("Ranking").gameObject.SetActive(false);
			}
			break;
		case "RankingRule_Button" :
			if(!rankRule.activeSelf) {
				rankRule.SetActive(true);
			}
			break;
		case "RuleBack_Button" :
			rankRule.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// 请求排行榜.
	/// </summary>
	private void sendRank(){
		// Builds a single JSON object with the user code, the paging values and fixed fields, e.g.
		// {"userID":1,"userCode":"...","circleID":0,"rankType":5,"type":1,"pageNow":0,"pageSize":10}.
		string encodedMessage = string.Empty;
		StringBuilder stringBuilder = new StringBuilder ();
		JsonWriter jsonWriter = new JsonWriter (stringBuilder);
		jsonWriter.WriteObjectStart ();
		jsonWriter.WritePropertyName ("userID");
		jsonWriter.Write (1);
		jsonWriter.WritePropertyName ("userCode");
		jsonWriter.Write (GameFactory.GetInstance().playerModel.userCode);
		jsonWriter.WritePropertyName ("circleID");
		jsonWriter.Write (0);
		jsonWriter.WritePropertyName ("rankType");
		jsonWriter.Write (5);
		jsonWriter.WritePropertyName ("type");
		jsonWriter.Write (1);
		jsonWriter.WritePropertyName ("pageNow");
		jsonWriter.Write (pageNow);
		jsonWriter.WritePropertyName ("pageSize");
		jsonWriter.Write (pageSize);
		jsonWriter.WriteObjectEnd ();
		encodedMessage = stringBuilder.ToString ();
		
		// Passes the JSON to the current Android activity's encryption method with "DownloadRank"
		// as the first argument, so the request depends on running in the Android player, where
		// AndroidJavaClass is available.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("encryption",new object[]{"DownloadRank",encodedMessage});
	}
}
