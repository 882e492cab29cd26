using UnityEngine;

public class SSWPlatform  {
	
	/// <summary>
	/// Inits the SSW.
	/// </summary>
	/// <param name="appid">Appid.</param>
	/// <param name="secret">Secret.</param>
	public static void InitSSW(string appid, string secret)
	{
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		obj_Activity.Call("SSWInit",appid,secret);
	}
	
	
	/// <summary>
	/// Reports the score. 排行上传成绩
	/// </summary>
	/// <param name="score">Score.</param>
	public static void ReportScore(string score)
	{
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		obj_Activity.Call("SSWUpdateScore",score);
	}
	
	/// <summary>
	/// Shows the rank. 显示排行榜 - 简单祼版
	/// </summary>
	public static void ShowRank()
	{
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		obj_Activity.Call("SSWShowRank");
	}
	
	/// <summary>
	/// Shows the rank. 显示排行榜- 降序排版
	/// </summary>
	/// <param name="order">If set to <c>true</c> order.</param>
	public static void ShowRank(bool order)
	{
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		obj_Activity.Call("SSWShowRank",order);
	}
	
	/// <summary>
	/// Shows the rank. 显示排行榜
	/// </summary>
	/// <param name="order">If set to <c>true</c> order.</param>
	/// <param name="mode">Mode.</param>
	public static void ShowRank(bool order,string mode)
	{
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		obj_Activity.Call("SSWShowRank",order,mode);
	}
}
