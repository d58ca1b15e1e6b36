/*
 * Refreshes the Message screen every frame from shared state. It updates the gold and silver
 * balances, and the button labels built from entry "1" of gameTypeModelDic once that dictionary
 * has entries. It shows the VIP badge only when if_vip is exactly "1".
 */
using UnityEngine;

public class MessageUI : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () {
        gameObject.transform.FindChild("Gold").FindChild("Label").GetComponent<UILabel>().text = GameFactory.GetInstance().playerModel.gold + "";
        gameObject.transform.FindChild("Silver").FindChild("Label").GetComponent<UILabel>().text = GameFactory.GetInstance().playerModel.silver + "";

        // The Count check skips the button labels until the dictionary is filled; a non-empty
        // dictionary without key "1" would throw here.
        if (GameFactory.GetInstance().gameTypeModelDic.Count > 0)
        {
            gameObject.transform.FindChild("GoldGame_Button").FindChild("Label").GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["1"].expendGold + StringConfig.gold_minimum;
			gameObject.transform.FindChild("SilverGame_Button").FindChild("Label").GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["1"].expendSilver + StringConfig.silver_minimum;
			gameObject.transform.FindChild("HBGame_Button").FindChild("Label").GetComponent<UILabel>().text = StringConfig.HBMode + GameFactory.GetInstance().gameTypeModelDic["1"].expend_gold_hb + StringConfig.gold;
			gameObject.transform.FindChild("HBGame_Button").FindChild("Money_Label").GetComponent<UILabel>().text = GameFactory.GetInstance().gameTypeModelDic["1"].award_RMB_hb;
		}

        if (GameFactory.GetInstance().playerModel.if_vip.Equals("1"))
        {
            gameObject.transform.FindChild("Head").FindChild("VIP_Bg").gameObject.SetActive(true);
        }
        else
        {
            gameObject.transform.FindChild("Head").FindChild("VIP_Bg").gameObject.SetActive(false);
        }
	}
}
