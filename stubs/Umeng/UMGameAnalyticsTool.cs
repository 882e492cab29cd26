// Stand-in for the Umeng game analytics Android helper: it would hand the agent class to the Java side;
// here the call is written to the log. Plain own code, not Umeng's.
using UnityEngine;

namespace UMGameAnalyticsLibForAndroid
{
	public static class UMGameAnalyticsTool
	{
		public static void Init(AndroidJavaClass agent)
		{
			Debug.Log("UMGameAnalyticsLibForAndroid.UMGameAnalyticsTool.Init()");
		}
	}
}
