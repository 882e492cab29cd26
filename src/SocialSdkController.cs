using UnityEngine;


//微信分享：微信appid   appkey
//QQ分享：qq appid     appkey
//微博qq appid     appkey  回调页面 参数是1
public class SocialSdkController  {
	
	/// <summary>
	/// Inits the social.
	/// </summary>
	/// <param name="useQQ">If set to <c>true</c> use QQ.</param>
	/// <param name="useWeixin">If set to <c>true</c> use weixin.</param>
	/// <param name="useWeibo">If set to <c>true</c> use weibo.</param>
	public static void InitSocial(string umengAppKey,string title,string content,string url,bool useQQ,bool useWeixin,bool useWeibo)
	{
		
		object[] obj = {umengAppKey,title,content,url,useQQ,useWeixin,useWeibo};
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		obj_Activity.Call("initShare",obj);
	}
	
	/// <summary>
	/// Opens the share.
	/// </summary>
	/// <param name="shareContent">分享内容</param>
	/// <param name="shareTitle">分享标题.</param>
	public static void OpenShare(string shareContent,string shareTitle)
	{
		Debug.Log(shareTitle);
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		obj_Activity.Call("openShare",shareContent,shareTitle);
	}
	
	/// <summary>
	/// Opens the share. 分享
	/// </summary>
	/// <param name="shareContent">Share content.</param>
	public static void OpenShare(string shareContent)
	{
		OpenShare(shareContent,string.Empty);
	}
	
}
