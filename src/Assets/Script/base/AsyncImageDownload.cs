/*
 * Downloads a player's picture over HTTP with BestHTTP and puts it on an NGUI texture.
 * CreateSingleton must run before Instance is used; it makes one GameObject that survives scene
 * loads and holds the component. SetAsyncImage starts one coroutine per URL, and that coroutine
 * sets the picture only on a 200 reply with data.
 */
using UnityEngine;
using System.Collections;
using BestHTTP;

//异步下载网络图片（玩家头像）
public class AsyncImageDownload : MonoBehaviour{
	private static AsyncImageDownload instance;

	public static AsyncImageDownload Instance{
		get{ return instance; }
	}

	//创建单例对象（只创建一次，切换场景不销毁）
	public static void CreateSingleton(){
		if(instance == null){
			GameObject obj = new GameObject("AsyncImageDownload");
			instance = obj.AddComponent<AsyncImageDownload>();
			DontDestroyOnLoad(obj);
		}
	}

	//下载url的图片显示到texture上；url为空时保留默认头像
	public void SetAsyncImage(string url, UITexture texture){
		if(string.IsNullOrEmpty(url))
			return;
		StartCoroutine(DownloadImage(url, texture));
	}

	IEnumerator DownloadImage(string url, UITexture texture){
		HTTPRequest request = new HTTPRequest(new System.Uri(url));
		request.Send();

		// Yielding on the request as a coroutine waits until the request has finished.
		yield return StartCoroutine(request);

		// The texture is checked after the wait because the UI may have been destroyed while the
		// download ran.
		if(request.Response != null && request.Response.StatusCode == 200 && request.Response.Data != null && request.Response.Data.Length > 0 && texture != null){
			Texture2D image = new Texture2D(2, 2);
			image.LoadImage(request.Response.Data);
			texture.mainTexture = image;
		}
	}
}
