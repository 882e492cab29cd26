// Stand-in for the iOS App Store billing plugin: there is no store here, so nothing can be bought
// (CanPurchase is false) and a purchase request is logged and never completes. Plain own code.
using UnityEngine;

public class AppStore
{
	public static bool CanPurchase()
	{
		return false;
	}

	// The real plugin would answer with SendMessage(callbackObject, callbackMethod, callbackParam) once paid.
	public static void BuySomething(string productId, string callbackObject, string callbackMethod, string callbackParam)
	{
		Debug.Log("AppStore.BuySomething(" + productId + "): no App Store here, nothing is paid");
	}
}
