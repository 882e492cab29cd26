/*
 * Persistent singleton facade over the platform SDKs. Start initializes Umeng analytics and social
 * sharing, and pause and quit events forward session state to Umeng. The static Call methods route
 * share, feedback and purchase requests through the instance to Android-side helpers. Public
 * callback methods log results and credit successful payments to the open shop or to MMPay. The ad
 * Call methods and SSWSdkConfig have empty bodies.
 */
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// 所有SDK的功能接口都请以C#代码格式在这里转换之后做一个统一的编写，这样在有支持SDK情况下直接Call这里的静态方法。
///  IOS功能放在mm.xcode/Classes/Lib/EasySDK.mm里面写
/// </summary>
public class EasySDK : MonoBehaviour
{
	/// <summary>
	/// The static Call methods read this field directly rather than through Instance, so an EasySDK
	/// must have run Awake before they are used.
	/// </summary>
	private static EasySDK instance = null;
	
	public Texture2D shareimg;
	
	#region SSW SDK 接口 以及 不需要在AndroidManager中写的C#接口
	/// <summary>
	/// iOSS SDK C#语法版的接口，用在Call Share功能
	/// </summary>
	/// <param name="shareContent">Share content (自定义TCHAR概念iOS/Android一致)</param>
	[DllImport("__Internal")]
	public static extern void _umengShare(string shareContent);
	
	
	/// <summary>
	/// 友盟意见反馈的接口
	/// </summary>
	[DllImport("__Internal")]
	public static extern void _umengFeedBack();
	
	/// <summary>
	/// These externs bind to functions linked into the native player, and none of them is called
	/// from this class.
	/// </summary>
	[DllImport("__Internal")]
	public static extern void _initAds(int adsPoint);
	[DllImport("__Internal")]
	public static extern void _showAds();
	[DllImport("__Internal")]
	public static extern void _hideAds();
	[DllImport("__Internal")]
	public static extern void _purchases(string productID);
	#endregion
	
	public string umengAppKey = "YOUR_UMENG_APP_KEY";
	
	public bool shareUseQQ = true;
	
	public bool shareUseWeixin = true;
	
	public bool shareUseWeibo = true;
	
	public string weixinAppId = "YOUR_WEIXIN_APP_ID";
	
	public string weixinAppSecret = "YOUR_WEIXIN_APP_SECRET";
	
	public string qqAppId = "YOUR_QQ_APP_ID";
	
	public string qqAppSecret = "YOUR_QQ_APP_SECRET";
	
	public string shareTitle = "分享标题";
	
	private string shareContent = "分享内容";
	
	public string shareUrl = "http://www.baidu.com";
	
	public string mmPayAppId = "YOUR_MM_PAY_APP_ID";
	
	public string mmPayAppSecret = "YOUR_MM_PAY_APP_SECRET";
	
	private string adsMogoKey = "YOUR_ADSMOGO_KEY";
	
	//暂停用的
	private bool isPause = true;
	
	//统计渠道
	private string baiduChannel = "testmarket";
	
	public static EasySDK Instance {
		get {
			// Reuses a scene instance if one exists, otherwise creates one; AddComponent runs
			// Awake immediately, which claims the singleton and marks the object
			// DontDestroyOnLoad.
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(EasySDK)) as EasySDK;
				if(instance == null)
				{
					instance = new GameObject("EasySDK").AddComponent<EasySDK>();
				}
			}
			return instance;
		}
	}
	
	void Awake()
	{
		// The first instance claims the singleton and survives scene loads, and any later
		// duplicate destroys its own GameObject.
		if(instance == null)
		{
			instance = this;
         	DontDestroyOnLoad(gameObject);
		}
		else if(instance!= this)
		{
			GameObject.Destroy(gameObject);
			return ;
		}
	}
	
	// Use this for initialization
	void Start () {
		//初始化友盟
		UmengController.Instance.InitUmeng(umengAppKey);
		// Analytics init comes first, then the session resume with UmengController.channel, which
		// stays null unless something assigns it.
		UmengController.onResume(umengAppKey, UmengController.channel);
		
		//初始化分享
		SocialSdkController.InitSocial(umengAppKey,shareTitle,shareContent,shareUrl,shareUseQQ,shareUseWeixin,shareUseWeibo);
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		// Pausing ends the Umeng session and resuming restarts it with the same key and channel.
		if(pauseStatus)
		{	
			UmengController.onPause();
		}
		else
		{
			UmengController.onResume(umengAppKey, UmengController.channel);
		}
		isPause = pauseStatus;
	}

	void OnApplicationQuit()
	{
		UmengController.onKillProcess();
	}
	
	private void UmengShare(string shareContent)
	{
		SocialSdkController.OpenShare(shareContent);
	}
	
	private void UmengShare(string shareContent,string shareTitle)
	{
		SocialSdkController.OpenShare(shareContent,shareTitle);
	}
	
	private void UmengFeedBack()
	{
		UmengController.Instance.UmengFeedBack();
	}
	
	private void MMOrder(string paycode)
	{	
		//android MM支付		
		MMPayController.MMOrder(paycode);
	}
	
	#region 通用功能的调用接口
	
	/// <summary>
	/// These are static so callers need no reference, but they forward to the instance's private
	/// helpers.
	/// </summary>
	public static void CallShare(string shareContent)
	{
		instance.UmengShare(shareContent);
	}
	
	public static void CallShare(string shareContent,string shareTitle)
	{
		instance.UmengShare(shareContent,shareTitle);
	}
	
	public static void CallFeedBack()
	{
		instance.UmengFeedBack();
	}
	
	public static void CallInitAds(int adsPoint)
	{
	}
	
	public static void CallShowAds()
	{
	}
	
	public static void CallHideAds()
	{
	}
	
	/// <summary>
	/// The pay code goes to the Android MM order call through MMPayController.
	/// </summary>
	public static void CallPurchases(string payCode)
	{
		instance.MMOrder(payCode);
	}
	#endregion

	
	public void SSWSdkConfig(string orientationStr,string bundleIdentifier=null)
	{
	}
	
	public void ShareCallBackSuccess()
	{
		Debug.Log("UnityShareCallBackSuccess");
	}
	
	public void ShareCallBackFailed()
	{
		Debug.Log("UnityShareCallBackFailed");
	}
	
	public void InitSuccess(string callback)
	{
		// Only the exact string "true" counts as success, and any other value, null included, logs
		// as failure.
		if(callback == "true")
		{
			Debug.Log("InitSuccess-"+callback);
		}
		else
		{
			Debug.Log("InitFail-"+callback);
		}
	}
	
	public void PaySuccess(string paycode)
	{
		Debug.Log("PaySuccess-"+paycode);
		// The spawned store object is located by its clone name, and without it the purchase is
		// credited through MMPay instead.
		GameObject shopObj = GameObject.Find("StoreObject(Clone)");
		if(shopObj)
		{
			CoinShopController coinShop = shopObj.GetComponent<ShopController>().coinShop;
			coinShop.BuyFromMM(paycode);
		}
		else
		{
			MMPay.Instance.BuyFromMM(paycode);
		}
	}
	
	public void PayFail(string callback)
	{
		Debug.Log("PayFail-"+callback);
		MMPay.Instance.Fail();
	}
}
