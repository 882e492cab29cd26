// J26–J30: the shop's tabs and back, props, upgrades, skins and coin packs, driven by player commands.
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	/// <summary>
	/// Tab names and shop panels share one index order: props 0, update 1, skin 2, coin 3.
	/// AssertTab relies on it.
	/// </summary>
	static readonly string[] tabs = { "PropsTab", "UpdateTab", "SkinTab", "CoinTab" };
	static readonly string[] panels = { "PropsShopObject", "UpdateShopObject", "SkinShopObject", "CoinShopObject" };

	static string SpriteOf (string path)
	{
		return Find<tk2dBaseSprite> (path).CurrentSpriteName;
	}

	// The panel shown and the one highlighted tab.
	static void AssertTab (ShopController shop, int tab)
	{
		GameObject[] objects = { shop.propsShopObject, shop.updateShopObject, shop.skinShopObject, shop.coinShopObject };
		for (int i = 0; i < 4; i++) {
			Assert.Equal (i == tab, objects[i].activeSelf);
			// Only the active tab uses the highlighted sprite.
			Assert.Equal (i == tab ? "shop_button1" : "shop_button", SpriteOf (tabs[i] + "Button/Sprite"));
		}
	}

	[Fact]
	public void J26_ShopTabsSwitchPanelsAndBackLeavesOrHidesTheShop ()
	{
		Start ("GameLevelScene", "click ShopButton", "wait 0.1");
		ShopController shop = Find<ShopController> ("StoreObject(Clone)");
		AssertTab (shop, 0);
		Assert.Equal ("100", TextOf ("CoinCountText"));
		// Scroll content length for each tab index; the loop runs from the coin tab back, so every
		// click is a real switch.
		float[] lengths = { 20, 20, 160, 260 };
		for (int i = 3; i >= 0; i--) {
			Do ("click " + tabs[i] + "Button");
			AssertTab (shop, i);
			Assert.Equal (lengths[i], shop.shopScrollableArea.ContentLength);
		}
		// Escape closes the shop overlay but stays in the level scene; the back button below must
		// do the same.
		Do ("key Escape", "wait 0.1");
		Assert.False (shop.gameObject.activeSelf);
		Assert.Contains ("scene: GameLevelScene", Do ("show"));
		Do ("click ShopButton", "click ShopBackButton", "wait 0.1");
		Assert.False (shop.gameObject.activeSelf);
		Assert.Contains ("scene: GameLevelScene", Do ("show"));

		// Opened as its own scene, the shop goes back to GameLevelScene on either exit.
		Assert.Contains ("scene: GameLevelScene", Start ("StoreScene", "key Escape", "wait 0.1", "show"));
		Assert.Contains ("scene: GameLevelScene", Start ("StoreScene", "click ShopBackButton", "wait 0.1", "show"));
	}

	[Fact]
	public void J27_BuyPropsSpendsCoinsAndRaisesCounts ()
	{
		Start ("GameLevelScene", "key A", "click ShopButton", "click BuyChameleonButton", "click BuyBombButton",
			"click BuyClearButton", "click BuyExchangeButton");
		// Key A adds 10000 coins; the four props cost 50, 70, 80 and 10.
		Assert.Equal (10100 - 50 - 70 - 80 - 10, Prefs.coin);
		Assert.Equal ("9890", TextOf ("CoinCountText"));
		foreach (string prop in new string[] { "Chameleon", "Bomb", "Clear", "Exchange" }) {
			Assert.Equal ("6", TextOf (prop + "CountText"));
		}
		Assert.Equal (6, PlayerPrefs.GetInt ("Game_Props_BombCount"));
		// Buying doesn't change prop prices.
		Assert.Equal ("70", TextOf ("BombPriceText"));
		Assert.Equal ("80", TextOf ("ClearPriceText"));
	}

	[Fact]
	public void J27_J28_J29_TooFewCoinsOpenTheCoinTab ()
	{
		// From 100 coins the first clear costs 80 (count 5 to 6, 20 left); the second can't be
		// paid and opens the coin tab.
		Start ("GameLevelScene", "click ShopButton", "click BuyClearButton", "click BuyClearButton");
		ShopController shop = Find<ShopController> ("StoreObject(Clone)");
		Assert.Equal (20, Prefs.coin);
		Assert.Equal (6, Prefs.props_clearCount);
		AssertTab (shop, 3);
		// Upgrading the bomb (200) and buying the ninja skin (600) can't be paid either: each
		// opens the coin tab and changes nothing.
		Do ("click UpdateTabButton", "click UpdateBombButton");
		AssertTab (shop, 3);
		Assert.Equal (1, Prefs.props_bombGrade);
		Do ("click SkinTabButton", "click NinjaSkinButton");
		AssertTab (shop, 3);
		Assert.Equal ("false", Prefs.skins_ninja);
		Assert.Equal (20, Prefs.coin);
	}

	[Fact]
	public void J28_UpgradesCostDoublingPricesUpToTheTopGrade ()
	{
		Start ("GameLevelScene", "key A", "click ShopButton", "click UpdateTabButton");
		// Bomb starts at grade 1 and clear at grade 0, so their first upgrades cost 200 and 100.
		Assert.Equal ("200", TextOf ("BombUpdatePriceText"));
		Assert.Equal ("100", TextOf ("ClearUpdatePriceText"));
		Do ("click UpdateBombButton");
		Assert.Equal (10100 - 200, Prefs.coin);
		Assert.Equal ("400", TextOf ("BombUpdatePriceText"));
		// After one bomb upgrade, the first progress segment shows as filled and the second as
		// empty.
		Assert.Equal ("shop_Progress_bar2", SpriteOf ("BombProgress1"));
		Assert.Equal ("shop_Progress_bar1", SpriteOf ("BombProgress2"));
		// The bomb tops out at grade 3 and clear at grade 5, so the third bomb click and the sixth
		// clear click are ignored once the buttons are disabled.
		Do ("click UpdateBombButton", "click UpdateBombButton");
		for (int i = 0; i < 6; i++) {
			Do ("click UpdateClearButton");
		}
		Assert.Equal (3, Prefs.props_bombGrade);
		Assert.Equal (5, PlayerPrefs.GetInt ("Game_Props_ClearGrade"));
		// Bomb upgrades cost 200 + 400, clear upgrades 100 + 200 + 400 + 800 + 1600, so 10100 -
		// 3700 = 6400 coins are left.
		Assert.Equal (10100 - 200 - 400 - (100 + 200 + 400 + 800 + 1600), Prefs.coin);
		Assert.False (Find<tk2dUIItem> ("UpdateBombButton").enabled);
		Assert.False (Find<tk2dUIItem> ("UpdateClearButton").enabled);
		Assert.Equal (Color.gray, Find<tk2dSlicedSprite> ("UpdateClearButton/Sprite").color);
		Assert.Equal ("shop_Progress_bar3", SpriteOf ("ClearProgress4"));
		Assert.Equal ("您已升到最高等级", TextOf ("BombIntroduceText"));
		string screen = Do ("show");
		Assert.DoesNotContain ("BombUpdatePriceText", screen);
		Assert.DoesNotContain ("CoinClear", screen);
		PropsShopController props = Find<ShopController> ("StoreObject(Clone)").propController;
		// At top grades the props tab shows a bomb price of 90, up from 70.
		Assert.Equal ("90", props.bombPriceText.text);
		Assert.Equal ("20", props.clearBeanNumberText.text);
	}

	[Fact]
	public void J29_SkinIsBoughtThenEquippedOnTheSecondPress ()
	{
		// The first press buys the skin for 600 but doesn't equip it.
		Start ("GameLevelScene", "key A", "click ShopButton", "click SkinTabButton", "click NinjaSkinButton");
		Assert.Equal (10100 - 600, Prefs.coin);
		Assert.Equal ("true", PlayerPrefs.GetString ("Game_Skins_Ninja"));
		Assert.Equal (BeanSkinType.bean, Prefs.beanSkinType);
		Assert.Equal ("shop_use", SpriteOf ("NinjaSkinButton/Sprite"));
		Assert.DoesNotContain ("PriceTextNinja", Do ("show"));
		// The second press equips the skin for free, greys out its button and enables the bean
		// skin's button again.
		Do ("click NinjaSkinButton");
		Assert.Equal (BeanSkinType.ninja, Prefs.beanSkinType);
		Assert.Equal ((int)BeanSkinType.ninja, PlayerPrefs.GetInt ("Game_Skins_Type"));
		Assert.Equal (10100 - 600, Prefs.coin);
		Assert.Equal ("shop_use1", SpriteOf ("NinjaSkinButton/Sprite"));
		Assert.Equal (Color.gray, Find<tk2dSlicedSprite> ("NinjaSkinButton/Sprite").color);
		Assert.False (Find<tk2dUIItem> ("NinjaSkinButton").enabled);
		Assert.Equal ("shop_use", SpriteOf ("BeanSkinButton/Sprite"));
		Assert.True (Find<tk2dUIItem> ("BeanSkinButton").enabled);
	}

	[Fact]
	public void J30_AndroidCoinPackOrderFailsUnpaidAndPaidCallbacksGrant ()
	{
		string output = Start ("BeforeScene", "wait 6", "click PlayButton", "wait 0.5", "click ShopButton",
			"click CoinTabButton", "click BuyCoin1Button", "wait 0.1");
		// With no payment on the Android side, the order fails and the fail hint is shown.
		Assert.Contains ("currentActivity.Unity_Order(MM_PAYCODE_04)", output);
		Assert.Contains ("PayFail-MM_PAYCODE_04", output);
		string screen = Do ("show");
		Assert.Contains ("AppStoreHint(Clone)/HintSprite 320 480 appstoreFailHint", screen);
		Assert.Contains ("AppStoreHint(Clone)/AppStoreHintOK", screen);
		Assert.DoesNotContain ("AppStoreHint(Clone)", Do ("click AppStoreHintOK", "show"));

		// The MM billing's paid answers, as the Android side would send them.
		GameObject firstPack = GameObject.Find ("CoinBuyFirst");
		EasySDK sdk = Find<EasySDK> ("EasySDK");
		// Paycode 01 adds 600 coins (100 to 700), sets the first-buy flag and hides the first-buy
		// pack.
		sdk.PaySuccess ("MM_PAYCODE_01");
		Assert.Equal (700, Prefs.coin);
		Assert.Equal ("true", PlayerPrefs.GetString ("Game_IsFirstBuy"));
		// firstPack was looked up before the grant, since GameObject.Find doesn't return inactive
		// objects.
		Assert.False (firstPack.activeSelf);
		// With the first-buy pack hidden, the next pack is moved to the origin.
		Assert.Equal (new Vector3 (0, 0, -0.02f), GameObject.Find ("CoinBuy0").transform.localPosition);
		sdk.PaySuccess ("MM_PAYCODE_02");
		// Paycode 02 raises the prop counts from 5 to 13 and unlocks the ninja skin only.
		Assert.Equal (13, Prefs.props_bombCount);
		Assert.Equal (13, Prefs.props_exchangeCount);
		Assert.Equal ("true", Prefs.skins_ninja);
		Assert.Equal ("false", Prefs.skins_pirates);
		Assert.Equal ("13", Find<ShopController> ("StoreObject(Clone)").propController.chameleonCountText.text);
		Assert.Equal ("700", TextOf ("CoinCountText"));
		Assert.Equal ("700", TextOf ("CoinNum"));
	}

	public class OnIPhone : GameTest
	{
		/// <summary>
		/// Runs every test here under the iPhone player platform.
		/// </summary>
		public OnIPhone () : base ("IPhonePlayer")
		{
		}

		[Fact]
		public void J30_AppStorePackShowsFailedHintAndPaidCallbackGrants ()
		{
			// With no App Store payment, a coin pack shows the fail hint.
			Start ("GameLevelScene", "click ShopButton", "click CoinTabButton", "click BuyCoin2Button");
			string screen = Do ("show");
			Assert.Contains ("AppStoreHint(Clone)/HintSprite 320 480 appstoreFailHint", screen);
			Assert.Contains ("AppStoreHint(Clone)/AppStoreHintOK", screen);
			Assert.DoesNotContain ("AppStoreHint(Clone)", Do ("click AppStoreHintOK", "show"));

			Do ("click BuyCoinFirstButton");
			// Looked up while still active, since it is hidden once the pack is granted.
			GameObject firstPack = GameObject.Find ("CoinBuyFirst");
			// The App Store plugin's paid answer: a message to the coin shop with the product id.
			GameObject.Find ("CoinShopObject").SendMessage ("BuyFromAppStore", "com.fenrevik.dbcq.FirstConsumable");
			// 100 start coins + 1200 from the first-buy pack = 1300, and the success hint replaces
			// the fail hint.
			Assert.Equal (1300, Prefs.coin);
			Assert.Equal ("true", Prefs.isFirstBuy);
			Assert.False (firstPack.activeSelf);
			Assert.Equal ("1300", Find<tk2dTextMesh> ("CoinCountText").text);
			Assert.Contains ("AppStoreHint(Clone)/HintSprite 320 480 appstoreSuccessHint", Do ("show"));
			Assert.DoesNotContain ("AppStoreHint(Clone)", Do ("click AppStoreHintOK", "show"));
		}
	}
}
