/*
 * Wraps Umeng game analytics. A lazily created instance reports levels, payments, purchases, item
 * use and bonuses through Umeng.GA. Static members call the Java UMGameAgent class directly, with
 * the current Android activity as context. The Java class and the activity are fetched once,
 * through the nested holder's static constructor, the first time Agent or Context is read.
 * EasySDK.Start calls InitUmeng before onResume.
 */
using UnityEngine;

public class UmengController{
	private static UmengController instance = null;
	/// <summary>
	/// Passed as the channel id to the session resume calls.
	/// </summary>
	public static string channel = null;

    public static UmengController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UmengController();
                return instance;
            }
            else
            {
                return instance;
            }
        }
    }

	/// <summary>
	/// 初始化
	/// </summary>
	public void InitUmeng(string appkey)
	{
		// The appkey argument is ignored; this initializes UMGameAgent with the activity and then
		// starts a level named Game.
		UMGameAgentInit();
		Agent.CallStatic("startLevel", "Game");
	}
	
	/// <summary>
	/// Umeng的意见反馈
	/// </summary>
	public void UmengFeedBack()
	{
		AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		obj_Activity.Call("ShowFeedback");
	}
	
	/// <summary>
	/// 支付按钮--真正付钱
	/// </summary>
	/// <param name="cash">Cash.</param>
	/// <param name="coin">Coin.</param>
	public void PayCashForCoin(double cash, double coin)
	{
		// The pay source follows the platform: iPhone reports AppStore and Android reports MM,
		// while other platforms such as the editor record nothing.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			Umeng.GA.Pay(cash, Umeng.GA.PaySource.AppStore, coin);	
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			Umeng.GA.Pay(cash, Umeng.GA.PaySource.MM, coin);
		}
	}
	
	/// <summary>
	/// 关卡开始
	/// </summary>
	/// <param name="level">Level.</param>
	public void StartLevel(int level)
	{
		// Level indexes are zero-based here, so level 0 is reported as level_1, and the finish and
		// fail calls use the same naming.
		Umeng.GA.StartLevel("level_" + (level + 1));
	}
	
	/// <summary>
	/// 关卡完成
	/// </summary>
	/// <param name="level">Level.</param>
	public void FinishLevel(int level)
	{
		Umeng.GA.FinishLevel("level_" + (level + 1));
	}
	
	/// <summary>
	/// 关卡失败
	/// </summary>
	/// <param name="level">Level.</param>
	public void FailLevel(int level)
	{
		Umeng.GA.FailLevel("level_" + (level + 1));
	}
	
	/// <summary>
	/// 购买
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="price">Price.</param>
	public void Buy(string item, double price)
	{
		// Each purchase and each use is reported as a quantity of 1 at the given price.
		Umeng.GA.Buy(item, 1, price);
	}
	
	/// <summary>
	/// 消费
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="price">Price.</param>
	public void UseProps(string item, double price)
	{
		Umeng.GA.Use(item, 1, price);	
	}
	
	/// <summary>
	/// 获得奖励豆子
	/// </summary>
	/// <param name="money">Money.</param>
	/// <param name="source">Source.</param>
	public void BonusCoin(int money, Umeng.GA.BonusSource source)
	{
		Umeng.GA.Bonus(money, source);
	}
	
	/// <summary>
	/// 获得道具
	/// </summary>
	/// <param name="item">Item.</param>
	/// <param name="source">Source.</param>
	public void BonusProps(string item, Umeng.GA.BonusSource source)
	{
		// Item bonuses report a quantity of 1 with a price of 0.
		Umeng.GA.Bonus(item, 1, 0, source);
	}
	
	#region 友盟相关函数
	
		protected static AndroidJavaClass Agent { get{return SingletonHolder.instance_mobclick; } }
		protected static AndroidJavaObject Context { get{return SingletonHolder.instance_context; } }
	
		/// <summary>
		/// The static constructor runs on first access to either field, so the Java class lookup,
		/// the tool init and the activity lookup all happen lazily and only once.
		/// </summary>
		private static class SingletonHolder
		{
			public static AndroidJavaClass instance_mobclick = null;
			public static AndroidJavaObject instance_context =null;
			static SingletonHolder()
			{
				instance_mobclick = new AndroidJavaClass ("com.umeng.analytics.game.UMGameAgent");
			UMGameAnalyticsLibForAndroid.UMGameAnalyticsTool.Init(instance_mobclick);
				// The UnityPlayer class wrapper is disposed after reading currentActivity, while
				// the activity object itself is kept.
				using (var mdUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			    {
					instance_context = mdUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			    }
			}
		}
	
		public static void UMGameAgentInit() {
	    	Agent.CallStatic("init", Context);
		}
	
	   public static void onResume() {
	        Agent.CallStatic("onResume", Context);
	    }
	
	   /// <summary>
	   /// This overload also passes the app key and the channel id to UMGameAgent.
	   /// </summary>
	   public static void onResume(string appkey, string channelId) {
	        Agent.CallStatic("onResume", Context, appkey, channelId);
	    }
	   public static void onPause() {
	        Agent.CallStatic("onPause", Context);
	    }
	
	   public static void onKillProcess() {
	        Agent.CallStatic("onKillProcess", Context);
	    }
		#endregion
}
