/*
 * Fetches the player's Bluetooth address and the skill ranking from the remote server and stores
 * them on GameFactory. encryptionCallBack receives a command message, builds a request URL from
 * the player's token and user code, and starts the matching download coroutine. Each coroutine
 * waits for the HTTP response and, if any text came back, passes it to a parser. The parsers write
 * the MAC address into playerModel or rebuild rankingList and set rankBool.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using BestHTTP;

public class Encryption : MonoBehaviour{
	private static  Dictionary<string,int> gx;
    public void encryptionCallBack(string message)
    {
        // Message has the form "command@param", e.g. "DownloadRank@abc" selects the ranking
        // download with param abc; the param token must be present. Unknown commands do nothing.
        string[] str_group = message.Split('@');
        switch (str_group[0])
        {
            case "DownloadMac":
                StartCoroutine(DownloadMac("https://" + Config.remoteHost + ":5025/QyServer/qy.json?pid=20051&token=" + GameFactory.GetInstance().playerModel.token + "&userCode=" + GameFactory.GetInstance().playerModel.userCode + "&param=" + str_group[1]));
                break;
            case "DownloadRank":
                StartCoroutine(DownloadRank("https://" + Config.remoteHost + ":5025/QyServer/qy.json?pid=20001&token=" + GameFactory.GetInstance().playerModel.token + "&userCode=" + GameFactory.GetInstance().playerModel.userCode + "&param=" + str_group[1]));

                break;
        }
	}

	//Mac初始化函数
	IEnumerator DownloadMac(string url){
		HTTPRequest request = new HTTPRequest(new System.Uri(url));
		request.UseAlternateSSL = true;
		request.Send();
		
		yield return StartCoroutine(request);
		
		// A missing response is treated as empty text, so nothing is parsed.
		string data = request.Response == null ? string.Empty : request.Response.DataAsText;
		if(!data.Equals(string.Empty))
			MacJson(data);

    }
    //加载Mac地址
    private void MacJson(string data)
    {
        // Every square bracket is removed before parsing, anywhere in the text.
        data = data.Replace("[", string.Empty);
        data = data.Replace("]", string.Empty);
        JsonData ob = JsonMapper.ToObject(data);
        JsonData array = ob["data"];

        string macCode = string.Empty;
        // Without a macCode key the stored address becomes an empty string.
        if (array.Keys.Contains("macCode"))
        {
            macCode = (string)array["macCode"];
        }


        // Colons are removed, so "AA:BB" becomes "AABB".
        macCode = macCode.Replace(":", string.Empty);

        //当前玩家的蓝牙地址存起来
        GameFactory.GetInstance().playerModel.bleAddress = macCode;

    }

    //获取球技排行榜
    IEnumerator DownloadRank(string url)
    {
        HTTPRequest request = new HTTPRequest(new System.Uri(url));
        request.UseAlternateSSL = true;
        request.Send();
        yield return StartCoroutine(request);
        string data = request.Response == null ? string.Empty : request.Response.DataAsText;

        if (!data.Equals(string.Empty))
            rankJson(data);
    }

    public static void rankJson(string data)
    {
        // Drops the first character of the response before parsing.
        data = data.Substring(1, data.Length - 1);
        JsonData jsonObject = LitJson.JsonMapper.ToObject(data);
        JsonData jsonArray = jsonObject["data"];

        JsonData jsonInfoArray = jsonArray["user_fighting_capacity_rank"];

        //清除已经存储的
        GameFactory.GetInstance().rankingList.Clear();

        for (int i = 0; i < jsonInfoArray.Count; i++)
        {
            RankModel rankModel = new RankModel();
            // Rank arrives as a string and is parsed to an int, e.g. "3" becomes 3.
            rankModel.rank = int.Parse((string)jsonInfoArray[i]["rank"]);
            rankModel.iconType = (string)jsonInfoArray[i]["iconType"];
            rankModel.icon = (string)jsonInfoArray[i]["icon"];
            rankModel.uname = (string)jsonInfoArray[i]["uname"];
            rankModel.sex = (string)jsonInfoArray[i]["sex"];
            rankModel.circleName = (string)jsonInfoArray[i]["circleName"];
            rankModel.user_fighting_capacity = (string)jsonInfoArray[i]["user_fighting_capacity"];

            GameFactory.GetInstance().rankingList.Add(rankModel);

        }
        // rankBool is raised only after the whole list is filled.
        GameFactory.GetInstance().gamePlayModel.rankBool = true;
    }
}
