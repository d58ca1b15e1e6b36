/*
 * Shows the player's follow list as rows in a scroll view, one page per server request. Each time
 * the object is enabled it resets paging, requests page 0, and on its first Update destroys the
 * rows left from an earlier visit. When the shared followBool flag turns true, it builds one row
 * per entry in GameFactory.followList, stacks them downward and adds to the accumulated constraint
 * offset. Scrolling past that offset requests the next page. The cancel button on a row sends an
 * unfollow request, and the row is removed once the shared cancelFollowSuccess flag is set.
 */
using UnityEngine;

public class Follow_ScrollView : MonoBehaviour {

    /// <summary>
    /// Zero-based index of the next page to ask for; it goes up by one as each page arrives, so
    /// after pages 0 and 1 have loaded it is 2.
    /// </summary>
    private int pageNow;
    /// <summary>
    /// Vertical step between rows, so rows are placed at y = 0, -110, -220 and so on.
    /// </summary>
    private int high_interval = -110;
    private int high_y;

    /// <summary>
    /// Starts true and is set again on enable, so the next Update destroys the old rows before any
    /// new page is drawn.
    /// </summary>
    private bool removedata = true;

    private int pageSize = 10;
    /// <summary>
    /// Running sum of the panel's constrain offsets, one added per page; Update compares the scroll
    /// view's y against it to decide when to fetch more.
    /// </summary>
    private Vector3 constraint = Vector3.zero;
    /// <summary>
    /// True while a fetch is pending or after an empty page arrived; it stops Update from sending
    /// another request on every frame.
    /// </summary>
    private bool updateFollow_bool = false;

    public UIScrollView follow_view;
    private int scrollInitY = -10;
    /// <summary>
    /// Row whose cancel request is pending; while it is set, further cancel clicks are ignored.
    /// </summary>
    private GameObject removeObj;

    void OnEnable () {
        if (GameStatus.NetWorkStatus() && GameFactory.GetInstance().gamePlayModel.loginNetWork)
        {
            // Paging and layout state are reset only when the request can go out; without a
            // connection the old state is kept and the no-connection handler runs.
            pageNow = 0;
            high_y = 0;
            removedata = true;

            updateFollow_bool = false;
            constraint = Vector3.zero;
            GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().showWaitSmartCallBack();
            SmartFox.smartListInfo(StringConfig.my_tracking_list, GameFactory.GetInstance().playerModelInfo.uid, pageSize, pageNow);
        }
        else
        {
            GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
        }
    }

    void Start () {

    }

    // Update is called once per frame
    void Update () {
        if (removedata)
        {
            // Cleared at once, so this block runs once per enable and the page handling below can
            // start in the same frame.
            removedata = false;
            if(GameFactory.GetInstance().followObjList.Count > 0)
            {
                for (int i = 0; i < GameFactory.GetInstance().followObjList.Count; i++)
                {
                    Destroy(GameFactory.GetInstance().followObjList[i]);
                }
                GameFactory.GetInstance().followObjList.Clear();
            }

            // The grid is flagged for repositioning with keepWithinPanel off, the Follow scroll
            // view is moved back to its start, and the constraint is switched back on for later
            // repositions.
            this.gameObject.GetComponent<UIGrid>().keepWithinPanel = false;
            this.gameObject.GetComponent<UIGrid>().repositionNow = true;
            GameFactory.GetInstance().scrollView.transform.FindChild(StringConfig.Follow).GetComponent<UIScrollView>().ResetPosition();
            this.gameObject.GetComponent<UIGrid>().keepWithinPanel = true;
        }
        if (GameFactory.GetInstance().gamePlayModel.followBool && !removedata)
        {
            GameFactory.GetInstance().gamePlayModel.followBool = false;
            // An empty page means the list is exhausted; leaving the flag true stops the scroll
            // check from asking again.
            updateFollow_bool = GameFactory.GetInstance().followList.Count == 0;
            pageNow = pageNow + 1;
            for (int i = 0; i < GameFactory.GetInstance().followList.Count; i++)
            {
                GameObject followObj = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Follow_List"));
                // The row is named with the entry's phone value; ItemOnClick finds rows by this
                // name and sends it as the target of the unfollow.
                followObj.name = GameFactory.GetInstance().followList[i].phone;
                UIEventListener.Get(followObj.transform.FindChild(StringConfig.Cancel_Button).gameObject).onClick = ItemOnClick;

                if (GameFactory.GetInstance().followList[i].sex == 0)
                {
                    followObj.transform.FindChild(StringConfig.Head).GetComponent<UITexture>().mainTexture = Resources.Load<Texture>("Textures/woman");
                }
                else if (GameFactory.GetInstance().followList[i].sex == 1)
                {
                    followObj.transform.FindChild(StringConfig.Head).GetComponent<UITexture>().mainTexture = Resources.Load<Texture>("Textures/man");
                }
                AsyncImageDownload.Instance.SetAsyncImage(GameFactory.GetInstance().followList[i].icon, followObj.transform.FindChild(StringConfig.Head).GetComponent<UITexture>());
                followObj.transform.FindChild(StringConfig.Name_Label).GetComponent<UILabel>().text = GameFactory.GetInstance().followList[i].user_name;
                // Rows with no circle name hide the post label; otherwise the label reads member
                // for if_captain 0 and captain for 1, and keeps the prefab's text for any other
                // value.
                if (!GameFactory.GetInstance().followList[i].circleName.Equals(string.Empty))
                {
                    followObj.transform.FindChild(StringConfig.Group_Label).GetComponent<UILabel>().text = GameFactory.GetInstance().followList[i].circleName;
                    followObj.transform.FindChild(StringConfig.Group_Post_Label).gameObject.SetActive(true);
                    if (GameFactory.GetInstance().followList[i].if_captain == 0)
                    {
                        followObj.transform.FindChild(StringConfig.Group_Post_Label).GetComponent<UILabel>().text = StringConfig.member;
                    }
                    else if (GameFactory.GetInstance().followList[i].if_captain == 1)
                    {
                        followObj.transform.FindChild(StringConfig.Group_Post_Label).GetComponent<UILabel>().text = StringConfig.captain;
                    }
                }
                else
                {
                    followObj.transform.FindChild(StringConfig.Group_Post_Label).gameObject.SetActive(false);
                }
                
                GameFactory.GetInstance().followObjList.Add(followObj);
                followObj.transform.parent = GameFactory.GetInstance().scrollView.transform.FindChild(StringConfig.Follow).FindChild(StringConfig.Grid);
                followObj.transform.localScale = new Vector3(1, 1, 1);
                followObj.transform.localPosition = new Vector3(0, high_y, 0);
                // Row i of a page sits at y = -110 * i below the previous page's last row, because
                // high_y is not reset between pages.
                high_y += high_interval;
            }
            // Both arguments are bounds.min, and the offset NGUI reports for them is added once
            // per page.
            constraint = constraint + follow_view.panel.CalculateConstrainOffset(follow_view.bounds.min, follow_view.bounds.min);
        }
        // With constraint.y at 0, the next page is requested once the scroll view's local y goes
        // above 0 - 10 + 30 = 20.
        if (constraint.y + scrollInitY + 30 < follow_view.transform.localPosition.y && !updateFollow_bool)
        {
            updateFollow_bool = true;
            SmartFox.smartListInfo(StringConfig.my_tracking_list, GameFactory.GetInstance().playerModelInfo.uid, pageSize, pageNow);
        }

        if(GameFactory.GetInstance().gamePlayModel.cancelFollowSuccess)
        {
            GameFactory.GetInstance().gamePlayModel.cancelFollowSuccess = false;
            // The row is dropped from the shared list and destroyed, and removeObj is cleared so
            // another cancel can be made.
            GameFactory.GetInstance().followObjList.Remove(removeObj);
            Destroy(removeObj);
            removeObj = null;
            this.gameObject.GetComponent<UIGrid>().repositionNow = true;
        }
	}


    /// <summary>
    /// Matches the clicked button's parent, the row, to an entry in followObjList by name; with a
    /// connection and no cancel pending, it records that row and sends the unfollow request for its
    /// name.
    /// </summary>
    private void ItemOnClick(GameObject obj)
    {
        for (int i = 0; i < GameFactory.GetInstance().followObjList.Count; i++)
        {
            if (obj.transform.parent.name.Equals(GameFactory.GetInstance().followObjList[i].name))
            {
                if (GameStatus.NetWorkStatus() && GameFactory.GetInstance().gamePlayModel.loginNetWork)
                {
                    if (removeObj == null)
                    {
                        removeObj = GameFactory.GetInstance().followObjList[i];
                        SmartFox.smartFollow(GameFactory.GetInstance().followObjList[i].transform.name, "2");
                    }
                }
                else
                {
                    GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
                }
            }
        }
    }
}
