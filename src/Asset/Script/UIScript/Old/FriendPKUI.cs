/*
 * Entry panel for friend matches. The create and join buttons open the CreateRoom or SeachRoom
 * panel only when GameStatus.NetWorkStatus() and gamePlayModel.loginNetWork are both true.
 * Otherwise InitGame.cannotConnect is called and this panel stays open. Back returns to the
 * Message panel.
 */
using UnityEngine;

public class FriendPKUI : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnActive(GameObject obj)
    {
        switch (obj.name)
        {
            case "CreateRoom_Button":
                if (GameStatus.NetWorkStatus() && GameFactory.GetInstance().gamePlayModel.loginNetWork)
                {
                    GameFactory.GetInstance().homePageUI.transform.FindChild("CreateRoom").gameObject.SetActive(true);
                    gameObject.SetActive(false);
                }
                else
                {
                    GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
                }
                break;
            case "JoinRoom_Button":
                if (GameStatus.NetWorkStatus() && GameFactory.GetInstance().gamePlayModel.loginNetWork)
                {
                    GameFactory.GetInstance().homePageUI.transform.FindChild("SeachRoom").gameObject.SetActive(true);
                    gameObject.SetActive(false);
                }
                else
                {
                    GameFactory.GetInstance().initGameObj.GetComponent<InitGame>().cannotConnect();
                }
                break;
            case "Back_Button":
                GameFactory.GetInstance().homePageUI.transform.FindChild("Message").gameObject.SetActive(true);
                gameObject.SetActive(false);
                break;
        }
    }
}
