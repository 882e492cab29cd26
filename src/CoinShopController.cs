/*
 * Runs the real-money shop, where each button starts a store purchase. On iPhone this goes through
 * AppStore, on Android through EasySDK, and other platforms do nothing. On iPhone a hint overlay
 * is instantiated before the request and later told of success or failure. Results come back as a
 * product string to BuyFromAppStore or BuyFromMM, which switch on the same constants used to start
 * the purchase, grant coins or props, and refresh the shop's counts. CheckIsFirstBuy runs at Start
 * and after a first-purchase result and rearranges the offers.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinShopController : MonoBehaviour {
	public ShopController shopController;
	public tk2dUIItem buyCoinButtonFirstBuy;
	public tk2dUIItem buyCoinButton1;
	public tk2dUIItem buyCoinButton2;
	public tk2dUIItem buyCoinButton3;
	public tk2dUIItem buyCoinButton4;
	public tk2dUIItem buyToolButton;
	public GameObject coinBuyFirst;
	public GameObject coinBuy0;
	public GameObject coinBuy1;
	public GameObject coinBuy2;
	public GameObject coinBuy3;
	public GameObject toolBuy;
	private GameObject appstoreHint;
	
	/// <summary>
	/// iOS product identifiers. Each one needs a case in BuyFromAppStore, or a completed purchase
	/// of it grants nothing.
	/// </summary>
	private const string IOS_FirstBuyPaycode = "com.fenrevik.dbcq.FirstConsumable";
	private const string IOS_SixPaycode = "com.fenrevik.dbcq.SixYuan";
	private const string IOS_TwelvePaycode = "com.fenrevik.dbcq.TwelveYuan";
	private const string IOS_EighteenPaycode = "com.fenrevik.dbcq.EighteenYuan";
	
	/// <summary>
	/// Pay codes sent to EasySDK and matched again in BuyFromMM.
	/// </summary>
	private const string MM_FirstBuyPaycode = "MM_PAYCODE_01";
	private const string MM_SixPaycode = "MM_PAYCODE_04";
	private const string MM_TwelvePaycode = "MM_PAYCODE_05";
	private const string MM_EighteenPaycode = "MM_PAYCODE_06";
	private const string MM_TwentyPaycode = "MM_PAYCODE_03";
	private const string MM_TenPaycode = "MM_PAYCODE_02";
	
	private static Dictionary<string,int> _payment = new Dictionary<string, int>(){{MM_FirstBuyPaycode, 1}, {MM_SixPaycode, 2}, {MM_TwelvePaycode, 3}, {MM_EighteenPaycode, 4},
		{IOS_FirstBuyPaycode, 5}, {IOS_SixPaycode, 6}, {IOS_TwelvePaycode, 7}, {IOS_EighteenPaycode, 8},{MM_TwentyPaycode, 9}, {MM_TenPaycode, 10}  
	};
	private static Dictionary<string,int> _waresData = new Dictionary<string, int>(){{MM_FirstBuyPaycode, 1}, {MM_SixPaycode, 2}, {MM_TwelvePaycode, 3}, {MM_EighteenPaycode, 4},
		{IOS_FirstBuyPaycode, 5}, {IOS_SixPaycode, 6}, {IOS_TwelvePaycode, 7}, {IOS_EighteenPaycode, 8},{MM_TwentyPaycode, 9}, {MM_TenPaycode, 10} };
	
	private void OnEnable () {
		buyCoinButtonFirstBuy.OnClick += BuyCoinEventFirst;
		buyCoinButton1.OnClick += BuyCoinEvent1;
		buyCoinButton2.OnClick += BuyCoinEvent2;
		buyCoinButton3.OnClick += BuyCoinEvent3;
		buyCoinButton4.OnClick += BuyCoinEvent4;
		buyToolButton.OnClick += BuyToolEvent;
		
	}
	void OnDisable () {
		
		buyCoinButtonFirstBuy.OnClick -= BuyCoinEventFirst;
		buyCoinButton1.OnClick -= BuyCoinEvent1;
		buyCoinButton2.OnClick -= BuyCoinEvent2;
		buyCoinButton3.OnClick -= BuyCoinEvent3;
		buyCoinButton4.OnClick -= BuyCoinEvent4;
		buyToolButton.OnClick -= BuyToolEvent;
	}
	
	private void CheckIsFirstBuy () {
		// The check is against the literal string "true". When it matches, the first-buy offer is
		// hidden and the four regular offers are all moved to the same local position at z −0.02.
		if (PlayerPrefsController.Instance.isFirstBuy == "true") {
			coinBuyFirst.SetActive(false);
			coinBuy0.transform.localPosition = new Vector3(0, 0, -0.02f);
			coinBuy1.transform.localPosition = new Vector3(0, 0, -0.02f);
			coinBuy2.transform.localPosition = new Vector3(0, 0, -0.02f);
			coinBuy3.transform.localPosition = new Vector3(0, 0, -0.02f);
		}
	}
	void BuyCoinEventFirst () {
		EffectMusicController.Instance.PlayButtonAudio();
		// Every buy handler follows this pattern: load and show the AppStoreHint overlay, then ask
		// the store only if purchases are allowed, otherwise report failure to the overlay at
		// once.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			GameObject prefab = Resources.Load("AppStoreHint") as GameObject;
			appstoreHint = Instantiate(prefab,prefab.transform.position,Quaternion.identity) as GameObject;
			if (AppStore.CanPurchase ()) {
				// CoinShopObject and BuyFromAppStore name where the result is sent, so they must
				// stay in step with this object's name and the handler below.
				AppStore.BuySomething(IOS_FirstBuyPaycode,"CoinShopObject","BuyFromAppStore",IOS_FirstBuyPaycode);
			} else {
				Fail (" ");
			}
		}else if(Application.platform == RuntimePlatform.Android){
			// Only the pay code is sent here; BuyFromMM handles these same codes.
			EasySDK.CallPurchases(MM_FirstBuyPaycode);
		}
	}
	void BuyCoinEvent1 () {
		EffectMusicController.Instance.PlayButtonAudio();
		if (Application.platform == RuntimePlatform.IPhonePlayer) {	
			GameObject prefab = Resources.Load("AppStoreHint") as GameObject;
			appstoreHint = Instantiate(prefab,prefab.transform.position,Quaternion.identity) as GameObject;
			if (AppStore.CanPurchase ()) {
				AppStore.BuySomething(IOS_SixPaycode, "CoinShopObject","BuyFromAppStore",IOS_SixPaycode);
			}else{
					Fail (" ");
			}
		}else if(Application.platform == RuntimePlatform.Android){
			EasySDK.CallPurchases(MM_SixPaycode);	
		}
		
	}
	void BuyCoinEvent2 () {
		EffectMusicController.Instance.PlayButtonAudio();
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			GameObject prefab = Resources.Load("AppStoreHint") as GameObject;
			appstoreHint = Instantiate(prefab,prefab.transform.position,Quaternion.identity) as GameObject;
			if (AppStore.CanPurchase ()) {
				AppStore.BuySomething(IOS_TwelvePaycode,"CoinShopObject","BuyFromAppStore",IOS_TwelvePaycode);
			} else {
				Fail (" ");
			}
		}else if(Application.platform == RuntimePlatform.Android){
			EasySDK.CallPurchases(MM_TwelvePaycode);
		}
	}
	
	void BuyCoinEvent3 () {
		EffectMusicController.Instance.PlayButtonAudio();
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			GameObject prefab = Resources.Load("AppStoreHint") as GameObject;
			appstoreHint = Instantiate(prefab,prefab.transform.position,Quaternion.identity) as GameObject;
			if (AppStore.CanPurchase ()) {
				AppStore.BuySomething(IOS_EighteenPaycode,"CoinShopObject","BuyFromAppStore",IOS_EighteenPaycode);
			} else {
				Fail (" ");
			}
		}else if(Application.platform == RuntimePlatform.Android){
			EasySDK.CallPurchases(MM_EighteenPaycode);
		}
	}
	
	void BuyCoinEvent4 () {
		EffectMusicController.Instance.PlayButtonAudio();
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			GameObject prefab = Resources.Load("AppStoreHint") as GameObject;
			appstoreHint = Instantiate(prefab,prefab.transform.position,Quaternion.identity) as GameObject;
			if (AppStore.CanPurchase ()) {
				AppStore.BuySomething(IOS_EighteenPaycode,"CoinShopObject","BuyFromAppStore",IOS_EighteenPaycode);
			} else {
				Fail (" ");
			}
		}else if(Application.platform == RuntimePlatform.Android){
			EasySDK.CallPurchases(MM_TwentyPaycode);
		}
	}
	
	void BuyToolEvent () {
		EffectMusicController.Instance.PlayButtonAudio();
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			GameObject prefab = Resources.Load("AppStoreHint") as GameObject;
			appstoreHint = Instantiate(prefab,prefab.transform.position,Quaternion.identity) as GameObject;
			if (AppStore.CanPurchase ()) {
				AppStore.BuySomething(IOS_EighteenPaycode,"CoinShopObject","BuyFromAppStore",IOS_EighteenPaycode);
			} else {
				Fail (" ");
			}
		}else if(Application.platform == RuntimePlatform.Android){
			EasySDK.CallPurchases(MM_TenPaycode);
		}

	}
	
	/// <summary>
	/// Plays the purchase sound, then grants by product. The first purchase gives 1200 coins with 6
	/// as the second argument, and the others give 600, 1500 and 2500 coins with 6, 12 and 18. An
	/// unrecognised string grants nothing but still reports success to the overlay and refreshes
	/// the coin text.
	/// </summary>
	private void BuyFromAppStore (string backString) {
		EffectMusicController.Instance.Play(shopController.buyItemClip);
		switch (backString) {
		case IOS_FirstBuyPaycode:
			PlayerPrefsController.Instance.FirstBuyCoin (1200, 6);
			CheckIsFirstBuy();
			break;
		case IOS_SixPaycode:
			PlayerPrefsController.Instance.BuyCoin(600, 6);
			break;
		case IOS_TwelvePaycode:
			PlayerPrefsController.Instance.BuyCoin(1500, 12);
			break;
		case IOS_EighteenPaycode:
			PlayerPrefsController.Instance.BuyCoin(2500, 18);
			break;
		default:
			break;
		
		}
		// The overlay is only set when a purchase was started on iPhone through this component.
		if (appstoreHint != null) {
			appstoreHint.GetComponent<AppStoreHintController>().Success();
		}
		shopController.ShowCoinCountText();
	}
	
/// <summary>
/// Handles the EasySDK pay codes. Here the first purchase gives 600 coins with 1, and
/// MM_TwentyPaycode gives 6888 coins with 28.
/// </summary>
public void BuyFromMM (string backString) {
	EffectMusicController.Instance.Play(shopController.buyItemClip);
	switch (backString) {
		case MM_FirstBuyPaycode:
			PlayerPrefsController.Instance.FirstBuyCoin (600, 1);
			CheckIsFirstBuy();
		break;
	
		case MM_SixPaycode:
			PlayerPrefsController.Instance.BuyCoin(600, 6);
			break;
		case MM_TwelvePaycode:
			PlayerPrefsController.Instance.BuyCoin(1500, 12);
			break;
		case MM_EighteenPaycode:
			PlayerPrefsController.Instance.BuyCoin(2500, 18);
			break;
		case MM_TwentyPaycode:
			PlayerPrefsController.Instance.BuyCoin(6888, 28);
			break;
		case MM_TenPaycode://购买万能卡
			Debug.Log("ten pay ");
			// Grants 8 each of bomb, chameleon, clear and exchange plus a skin, then refreshes the
			// prop counts of an open store.
			PlayerPrefsController.Instance.AddBomb(8);
			PlayerPrefsController.Instance.AddChameleon(8);
			PlayerPrefsController.Instance.AddClear(8);
			PlayerPrefsController.Instance.AddExchange(8);
			
			PlayerPrefsController.Instance.GetSkin();
			// Instantiated prefab copies get the "(Clone)" suffix, so this finds a store created
			// from the StoreObject prefab. GameObject.Find returns null when that store is
			// inactive or absent.
			GameObject storeObject = GameObject.Find("StoreObject(Clone)");
			if (storeObject != null) {
				storeObject.GetComponent<ShopController>().ShowPropCountText();
			}
			break;
		default:
			break;
	}
	shopController.ShowCoinCountText();
	// Refreshes the level-select panel when its controller object is present in the scene.
	GameObject panelObject = GameObject.Find("ControllerObject");
	if (panelObject) {
		panelObject.GetComponent<GameLevelButtonController>().ChangePanel();
	}
}

/// <summary>
/// Shows the failure state on the overlay and expects appstoreHint to have been set by a buy
/// handler first.
/// </summary>
public void Fail(string backString){
		appstoreHint.GetComponent<AppStoreHintController>().Fail();
	}
	// Use this for initialization
	void Start () {
		// Applies the first-buy layout as soon as the shop starts.
		CheckIsFirstBuy();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
