/*
 * Asks the player to confirm unlocking the expression pack for coins. Before any purchase, it
 * first asks the server for the player's gold balance.
 */
using UnityEngine;

public class BuyExpressionUI : MonoBehaviour {
		
		private void OnEnable ()
		{
				// The price and the number of days both come from the entry with key "1" in
				// gameTypeModelDic. If that key is missing, the dictionary lookup throws, and the
				// prompt text is left unchanged.
				transform.FindChild ("Label").GetComponent <UILabel> ().text = "消耗" + GameFactory.GetInstance ().gameTypeModelDic ["1"].emo_buy_value + "金币，开通表情包（" + GameFactory.GetInstance ().gameTypeModelDic ["1"].emo_limit_time + "天）\n是否立即开通？";
		}

		public void OnActive (GameObject _obj)
		{
				switch (_obj.name) {
				case "Buy_Button":
						if (GameStatus.NetWorkStatus () && GameFactory.GetInstance ().gamePlayModel.loginNetWork) {
								// The purpose of the request is recorded before the request goes
								// out, so the value is already set when the gold reply arrives.
								GameFactory.GetInstance ().gamePlayModel.gameNeedCoin = GameNeedCoin.Expression;
								SmartFox.smartExtension ("get_gold_and_yb_Info", string.Empty, string.Empty);
						} else {
								GameFactory.GetInstance ().initGameObj.GetComponent <InitGame> ().cannotConnect ();
						}
						break;
				case "Back_Button":
						gameObject.SetActive (false);
						break;
				default:
						break;
				}
		}
}
