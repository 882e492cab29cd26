/*
 * Sends a pay code to the current Android activity's Unity_Order Java method and keeps no state.
 */
using UnityEngine;

public class MMPayController  {
	
	/// <summary>
	/// Call Android MM Order, PayCode
	/// </summary>
	public static void MMOrder(string paycode)
	{
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		obj_Activity.Call("Unity_Order",paycode);
	}
}
