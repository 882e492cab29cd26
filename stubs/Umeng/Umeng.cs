// Stand-in for the Umeng game analytics plugin (Umeng.GA, Umeng.Analytics): there is no analytics
// service here, so each call is written to the log. Plain own code, not Umeng's.
using UnityEngine;

namespace Umeng
{
	public class Analytics
	{
		public static string AppKey { get; }
		public static string ChannelId { get; }

		public static void onResume(string appKey, string channelId)
		{
			Debug.Log("Umeng.Analytics.onResume(" + appKey + ", " + channelId + ")");
		}

		public static void onPause()
		{
			Debug.Log("Umeng.Analytics.onPause()");
		}

		public static void onKillProcess()
		{
			Debug.Log("Umeng.Analytics.onKillProcess()");
		}
	}

	public class GA
	{
		public enum PaySource
		{
			AppStore,
			MM
		}

		public enum BonusSource
		{
			Player,
			Game
		}

		public static void StartLevel(string level)
		{
			Debug.Log("Umeng.GA.StartLevel(" + level + ")");
		}

		public static void FinishLevel(string level)
		{
			Debug.Log("Umeng.GA.FinishLevel(" + level + ")");
		}

		public static void FailLevel(string level)
		{
			Debug.Log("Umeng.GA.FailLevel(" + level + ")");
		}

		public static void Pay(double cash, PaySource source, double coin)
		{
			Debug.Log("Umeng.GA.Pay(" + cash + ", " + source + ", " + coin + ")");
		}

		public static void Buy(string item, int amount, double price)
		{
			Debug.Log("Umeng.GA.Buy(" + item + ", " + amount + ", " + price + ")");
		}

		public static void Use(string item, int amount, double price)
		{
			Debug.Log("Umeng.GA.Use(" + item + ", " + amount + ", " + price + ")");
		}

		public static void Bonus(double coin, BonusSource source)
		{
			Debug.Log("Umeng.GA.Bonus(" + coin + ", " + source + ")");
		}

		public static void Bonus(string item, int amount, double price, BonusSource source)
		{
			Debug.Log("Umeng.GA.Bonus(" + item + ", " + amount + ", " + price + ", " + source + ")");
		}
	}
}
