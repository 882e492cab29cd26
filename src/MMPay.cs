/*
 * MM billing outside the shop. The offer dialogs order the MM pay codes here; when EasySDK hears
 * PaySuccess with no shop open, BuyFromMM grants what the shop's MM table grants for that code and
 * refreshes the level panel. PayFail shows the AppStoreHint prefab in its failed state.
 */
using UnityEngine;

public class MMPay {
	private static MMPay instance = null;

	private const string MM_FirstBuyPaycode = "MM_PAYCODE_01";
	private const string MM_SixPaycode = "MM_PAYCODE_04";
	private const string MM_TwelvePaycode = "MM_PAYCODE_05";
	private const string MM_EighteenPaycode = "MM_PAYCODE_06";
	private const string MM_TwentyPaycode = "MM_PAYCODE_03";
	private const string MM_TenPaycode = "MM_PAYCODE_02";

	public static MMPay Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MMPay();
			}
			return instance;
		}
	}

	public void BuyFromMM_First () {
		EasySDK.CallPurchases(MM_FirstBuyPaycode);
	}

	// The flag is kept for the callers (all pass false); the order does not depend on it, since
	// EasySDK.PaySuccess decides who grants by whether a shop is open.
	public void BuyFromMM_Twenty (bool isShop) {
		EasySDK.CallPurchases(MM_TwentyPaycode);
	}

	public void BuyFromMM_Ten (bool isShop) {
		EasySDK.CallPurchases(MM_TenPaycode);
	}

	public void BuyFromMM (string paycode) {
		switch (paycode) {
		case MM_FirstBuyPaycode:
			PlayerPrefsController.Instance.FirstBuyCoin(600, 1);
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
		case MM_TenPaycode:
			PlayerPrefsController.Instance.AddBomb(8);
			PlayerPrefsController.Instance.AddChameleon(8);
			PlayerPrefsController.Instance.AddClear(8);
			PlayerPrefsController.Instance.AddExchange(8);
			PlayerPrefsController.Instance.GetSkin();
			break;
		default:
			break;
		}
		GameObject panelObject = GameObject.Find("ControllerObject");
		if (panelObject) {
			panelObject.GetComponent<GameLevelButtonController>().ChangePanel();
		}
	}

	public void Fail () {
		GameObject prefab = Resources.Load("AppStoreHint") as GameObject;
		GameObject appstoreHint = Object.Instantiate(prefab, prefab.transform.position, Quaternion.identity) as GameObject;
		appstoreHint.GetComponent<AppStoreHintController>().Fail();
	}
}
