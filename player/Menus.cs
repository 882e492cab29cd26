// The menu scenes and their prefabs, built in code (SCENES.md): BeforeScene, HomeScene,
// GameLevelScene, TransitionalScene, StoreScene, InviteScene; ShowStars, StoreObject,
// AppStoreHint and the "Dialog/" prefabs.
using UnityEngine;

public static class Menus
{
	/// <summary>
	/// Each name here has three uses: it becomes the asset key "Dialog/&lt;name&gt;", the root
	/// object's name, and the prefix of its content sprite "&lt;name&gt;_content". Adding a name
	/// registers one more dialog prefab with nothing else to change, unless it needs extra children
	/// like the two special-cased in Dialog.
	/// </summary>
	static readonly string[] dialogs = {
		"DialogCommon", "DialogShareInvite", "DialogLevelLock", "DialogInputInvite",
		"DialogBuyEnery", "DialogFirstBuy", "DialogToolsBuy", "DialogHappyBuy"
	};

	/// <summary>
	/// Only method groups and lambdas are handed to Engine, so nothing is built here. Scenes are
	/// keyed by scene name and prefabs by asset key, and each builder runs when Engine calls it.
	/// </summary>
	public static void Register ()
	{
		Engine.RegisterScene ("BeforeScene", BeforeScene);
		Engine.RegisterScene ("HomeScene", HomeScene);
		Engine.RegisterScene ("GameLevelScene", GameLevelScene);
		Engine.RegisterScene ("TransitionalScene", TransitionalScene);
		Engine.RegisterScene ("StoreScene", StoreScene);
		Engine.RegisterScene ("InviteScene", InviteScene);
		Engine.RegisterAsset ("ShowStars", ShowStars);
		Engine.RegisterAsset ("StoreObject", StoreObject);
		Engine.RegisterAsset ("AppStoreHint", AppStoreHint);
		foreach (string dialog in dialogs) {
			// The copy gives each lambda its own name. Under the older C# foreach rules the loop
			// variable was one shared variable, and every lambda could then have built the last
			// name in the array.
			string name = dialog;
			Engine.RegisterAsset ("Dialog/" + name, () => Dialog (name));
		}
	}

	/// <summary>
	/// The Animation is returned so callers can set more on it; HomeScene turns off
	/// playAutomatically on the gift button's copy. endEvent may be null, and the gift button
	/// passes null.
	/// </summary>
	static Animation Anim (GameObject go, float length, string endEvent)
	{
		Animation a = go.AddComponent<Animation> ();
		a.length = length;
		a.endEvent = endEvent;
		return a;
	}

	// A full-screen backdrop sprite just behind its parent.
	static GameObject Cover (string name, Transform parent, bool active)
	{
		// The size of 640 by 960 matches the full screen the other builders use.
		GameObject go = Build.Sliced (name, parent, 0, 0, "cover", 640, 960).gameObject;
		// This sets the world position after parenting, so the cover is centred on the screen
		// whatever the parent's x and y are. Its z is one more than the parent's, so a dialog at z
		// -30 gets a cover at -29. The parent must not be null, because its position is read here.
		go.transform.position = new Vector3 (320, 480, parent.position.z + 1);
		go.SetActive (active);
		return go;
	}

	static void BeforeScene ()
	{
		Build.Camera ();
		Build.Obj ("EasySDK").AddComponent<EasySDK> ();
		Build.Obj ("UmengManager").AddComponent<UmengManager> ();
		// The intro at z 1 sits behind the save button at z -1, and both are in front of the
		// camera at -10.
		GameObject intro = Build.Obj ("Intro", null, 320, 480, 1);
		intro.AddComponent<tk2dSprite> ().SetSprite ("intro");
		intro.AddComponent<BeforeSceneController> ();
		// The animation runs 3 seconds, with the end event "JumpToHome".
		Anim (intro, 3f, "JumpToHome");
		GameObject save = Build.Obj ("SaveButton", null, 320, 160, -1);
		save.AddComponent<tk2dSprite> ().SetSprite ("save_button");
		Build.Box (save, 200, 80);
		save.AddComponent<SaveButtonController> ();
	}

	static void HomeScene ()
	{
		Build.Camera ();
		// Everything else under this object takes its local z on top of -1. The connect hint at
		// local -2 therefore ends up at world (320, 480, -3), and GiftView at -4 is in front of
		// it.
		GameObject go = Build.Obj ("HomeController", null, 0, 0, -1);
		Transform ui = go.transform;
		HomeController home = go.AddComponent<HomeController> ();
		home.bgMusic = Build.Clip ("home_music");
		home.jumpMusic = Build.Clip ("gift_jump");
		home.playButton = Build.Button ("PlayButton", ui, 320, 420, "button_play", 240, 100);
		home.playButton.gameObject.AddComponent<ButtonController> ();
		// Build.Button has already made the sliced sprite child 0. This extra child is child 1, so
		// SlicedOf still finds the right sprite.
		Build.Sprite ("SpriteDown", home.playButton.transform, 0, 0, "button_play_down", false);
		home.giftButton = Build.Button ("GiftButton", ui, 550, 860, "button_gift", 100, 100);
		Anim (home.giftButton.gameObject, 0.5f, null).playAutomatically = false;
		home.bgMusicButton = Build.Button ("BgMusicButton", ui, 70, 70, "musicOn", 90, 90);
		home.bgMusicSprite = Build.SlicedOf (home.bgMusicButton);
		home.effectButton = Build.Button ("EffectButton", ui, 180, 70, "soundEffectOn", 90, 90);
		home.effectSprite = Build.SlicedOf (home.effectButton);
		home.shareButton = Build.Button ("ShareButton", ui, 570, 70, "button_share", 90, 90);

		GameObject hint = Build.Obj ("ConnectHint", ui, 320, 480, -2, false);
		hint.AddComponent<tk2dSprite> ().SetSprite ("connect_hint_bg");
		home.connectHintObject = hint;
		home.hintText = Build.Text ("HintText", hint.transform, 0, 40);
		home.okButton = Build.Button ("ConnectOKButton", hint.transform, 0, -100, "button_ok");
		// The close button starts inactive itself, so activating connectHintObject alone still
		// leaves it hidden.
		home.closeButton = Build.Button ("ConnectCloseButton", hint.transform, 160, 120, "button_close", 60, 60, false);

		GameObject view = Build.Obj ("GiftView", null, 320, 480, -4, false);
		view.AddComponent<tk2dSprite> ().SetSprite ("gift_bg");
		GiftController gift = view.AddComponent<GiftController> ();
		gift.homeController = home;
		gift.giveButton = Build.Button ("GiveButton", view.transform, 0, -250, "log_reward", 200, 80);
		gift.giveButtonSprite = Build.SlicedOf (gift.giveButton);
		gift.closeButton = Build.Button ("GiftCloseButton", view.transform, 240, 330, "button_close", 60, 60);
		gift.sealArray = new GameObject[7];
		for (int i = 0; i < 7; i++) {
			// With x = -240 + 80i, the seven seals run from -240 to 240 with seal 3 at the centre.
			gift.sealArray[i] = Build.Sprite ("Seal" + i, view.transform, -240 + i * 80, 0, "seal").gameObject;
		}
		gift.daily_gift_clip = Build.Clip ("daily_gift");
		home.giftController = gift;
	}

	// 80 level buttons, 5 a row, rising with the level; Content rests so that the code's scroll
	// (960 - button y) brings the first unplayed level to mid-screen.
	static void GameLevelScene ()
	{
		Build.Camera ();
		GameObject go = Build.Obj ("ControllerObject", null, 0, 0, -5);
		Transform ui = go.transform;
		GameLevelButtonController levels = go.AddComponent<GameLevelButtonController> ();
		go.AddComponent<NewBehaviourScript> ();
		levels.bgMusic = Build.Clip ("level_music");
		levels.showStarsPrefab = Resources.Load ("ShowStars") as GameObject;

		GameObject content = Build.Obj ("Content", null, 0, 480, -1);
		levels.content = content;
		levels.buttonArray = new GameObject[80];
		for (int i = 0; i < 80; i++) {
			// Column is i % 5 and row is i / 5. For i = 11 (level 12) that gives column 1 and row
			// 2, so x = 70 + 125 = 195 and y = -330 + 280 = -50, which is world y 430 under
			// Content at y 480. The last row (i 75..79) sits at local y 1770.
			tk2dUIItem button = Build.Button ("LevelButton_" + i, content.transform, 70 + i % 5 * 125, -330 + i / 5 * 140, "gameLevel_button_0", 110, 98);
			// Each click sends the method name "SelectLevel" to ControllerObject, where
			// GameLevelButtonController lives, so that method name must match.
			button.sendMessageTarget = go;
			button.SendMessageOnClickMethodName = "SelectLevel";
			// The number is parented under the button's sprite (child 0), not the button, so the
			// button's own child 0 is still the sliced sprite.
			Build.Text ("Number", button.transform.GetChild (0), 0, 0, (i + 1).ToString ());
			levels.buttonArray[i] = button.gameObject;
		}
		// Cloud k covers levels 10k..10k+9 (two rows); the code pushes its halves apart.
		levels.cloudArray = new GameObject[7];
		for (int i = 0; i < 7; i++) {
			// With i = 0, y = -330 + 2.5 * 140 = 20, halfway between row 2 (y -50) and row 3 (y
			// 90), which hold i 10..19. Cloud i covers rows 2i + 2 and 2i + 3, so the seven clouds
			// span rows 2..15. Local z -2 puts them at world -3, in front of the buttons at -1.
			GameObject cloud = Build.Obj ("Cloud" + (i + 1), content.transform, 320, -330 + (2 * i + 2.5f) * 140, -2);
			Build.Sprite ("Left", cloud.transform, -160, 0, "cloud_left");
			Build.Sprite ("Right", cloud.transform, 160, 0, "cloud_right");
			levels.cloudArray[i] = cloud;
		}

		// These controls sit under ControllerObject rather than Content, so moving Content scrolls
		// the levels but not this bar.
		levels.backButton = Build.Button ("BackButton", ui, 60, 900, "button_back", 90, 90);
		levels.StarNum = Build.Text ("StarNum", ui, 220, 900);
		levels.CoinNum = Build.Text ("CoinNum", ui, 420, 900);
		levels.AddCoin = Build.Button ("AddCoinButton", ui, 520, 900, "button_add", 60, 60);
		levels.inviteButton = Build.Button ("InviteButton", ui, 70, 60, "button_invite", 100, 100);
		levels.shopButton = Build.Button ("ShopButton", ui, 570, 60, "button_shop", 100, 100);
	}

	static void TransitionalScene ()
	{
		Build.Camera ();
		GameObject go = Build.Obj ("TransitionalController", null, 0, 0, -1);
		TransitionalController loading = go.AddComponent<TransitionalController> ();
		loading.hintText = Build.Text ("HintText", go.transform, 320, 300);
		loading.beanSprite = new tk2dSprite[7];
		for (int i = 0; i < 7; i++) {
			// The seven beans run from x 80 to 560 in steps of 80, across the screen above the
			// hint text at y 300.
			loading.beanSprite[i] = Build.Sprite ("Bean" + i, go.transform, 80 + i * 80, 560, "bean_write0");
		}
	}

	static void StoreScene ()
	{
		Build.Camera ();
		// The scene and the registered "StoreObject" prefab come from the same builder, so they
		// share one layout.
		StoreObject ();
	}

	static void InviteScene ()
	{
		Build.Camera ();
		// Each of the two dialogs gets its own cover one unit behind it: the invite dialog at -2
		// with its cover at -1, and the input dialog at -4 with its cover at -3. The input dialog
		// is lower on screen and drawn in front.
		GameObject show = Build.Obj ("InviteDialog", null, 320, 700, -2);
		show.AddComponent<tk2dSprite> ().SetSprite ("invite_bg");
		InviteDialog invite = show.AddComponent<InviteDialog> ();
		invite.BgCover = Cover ("BgCover", show.transform, true).transform;
		invite.InviteCodeText = Build.Text ("InviteCodeText", show.transform, 0, 20);
		invite.YesButton = Build.Button ("YesButton", show.transform, -100, -120, "button_yes");
		invite.NoButton = Build.Button ("NoButton", show.transform, 100, -120, "button_no");

		GameObject enter = Build.Obj ("InputDialog", null, 320, 300, -4);
		enter.AddComponent<tk2dSprite> ().SetSprite ("input_dialog_bg");
		InputDialog input = enter.AddComponent<InputDialog> ();
		input.BgCover = Cover ("BgCover", enter.transform, true).transform;
		input.TextFeild = Build.Sprite ("TextFeild", enter.transform, 0, 20, "input_bg");
		input.InviteCodeText = Build.Text ("InviteCodeText", enter.transform, 0, 20);
		input.YesButton = Build.Button ("YesButton", enter.transform, -100, -120, "button_yes");
		input.NoButton = Build.Button ("NoButton", enter.transform, 100, -120, "button_no");
		input.skin = new GUISkin ();
	}

	static GameObject ShowStars ()
	{
		GameObject go = Build.Obj ("ShowStars");
		ShowStarsController stars = go.AddComponent<ShowStarsController> ();
		stars.starsArray = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// x = -36 + 36i puts the three hidden stars at -36, 0 and 36 around the prefab's
			// origin.
			stars.starsArray[i] = Build.Sprite ("Star" + i, go.transform, -36 + i * 36, 0, "level_star", false).gameObject;
		}
		return go;
	}

	// The shop window: four tabs over a scroll area holding the four panels (props shown first).
	static GameObject StoreObject ()
	{
		// The window sits at z -20, in front of the scenes' UI but behind the dialogs at -30 and
		// AppStoreHint at -40.
		GameObject go = Build.Obj ("StoreObject", null, 320, 480, -20);
		Transform t = go.transform;
		go.AddComponent<tk2dSprite> ().SetSprite ("shop_bg");
		ShopController shop = go.AddComponent<ShopController> ();
		// The tabs sit at x = -225, -75, 75 and 225, 150 apart. Only the props tab starts with
		// "shop_button1", which matches the props panel being the only one built active.
		shop.propsShopButton = Build.Button ("PropsTabButton", t, -225, 330, "shop_button1", 140, 70);
		shop.updateShopButton = Build.Button ("UpdateTabButton", t, -75, 330, "shop_button", 140, 70);
		shop.skinShopButton = Build.Button ("SkinTabButton", t, 75, 330, "shop_button", 140, 70);
		shop.coinShopButton = Build.Button ("CoinTabButton", t, 225, 330, "shop_button", 140, 70);
		shop.propsShopSprite = Build.SlicedOf (shop.propsShopButton);
		shop.updateShopSprite = Build.SlicedOf (shop.updateShopButton);
		shop.skinShopSprite = Build.SlicedOf (shop.skinShopButton);
		shop.coinShopSprite = Build.SlicedOf (shop.coinShopButton);
		shop.backButton = Build.Button ("ShopBackButton", t, -250, 420, "button_back", 90, 90);
		shop.coinCountText = Build.Text ("CoinCountText", t, 180, 420);
		shop.buyItemClip = Build.Clip ("buy_item");

		// The area is its own content container. Its panels at local -1 sit at world -22, one in
		// front of the area at -21.
		GameObject area = Build.Obj ("ShopArea", t, 0, 0, -1);
		shop.shopScrollableArea = area.AddComponent<tk2dUIScrollableArea> ();
		shop.shopScrollableArea.contentContainer = area;
		// This must come before UpdateShop, which reads shop.propController. Swapping the two
		// calls would hand UpdateShop a null.
		shop.propController = PropsShop (area.transform, shop);
		shop.propsShopObject = shop.propController.gameObject;
		shop.updateShopObject = UpdateShop (area.transform, shop);
		shop.skinShopObject = SkinShop (area.transform, shop);
		shop.coinShop = CoinShop (area.transform, shop);
		shop.coinShopObject = shop.coinShop.gameObject;

		// At local -5 (world -25) the fail panel is drawn in front of every shop panel.
		GameObject fail = Build.Obj ("ShopFail", t, 0, 0, -5, false);
		fail.AddComponent<tk2dSprite> ().SetSprite ("shop_fail_bg");
		shop.failObject = fail;
		shop.okButton = Build.Button ("ShopFailOK", fail.transform, -100, -100, "button_ok");
		shop.cancelButton = Build.Button ("ShopFailCancel", fail.transform, 100, -100, "button_cancel");
		return go;
	}

	static PropsShopController PropsShop (Transform area, ShopController shop)
	{
		// This is the only panel built active. Its four rows sit 140 apart, from y 210 down to
		// -210.
		GameObject go = Build.Obj ("PropsShopObject", area, 0, 0, -1);
		Transform t = go.transform;
		PropsShopController props = go.AddComponent<PropsShopController> ();
		props.shopController = shop;
		props.buyChameleonButton = Build.Button ("BuyChameleonButton", t, 180, 210, "shop_buy");
		props.buyBombButton = Build.Button ("BuyBombButton", t, 180, 70, "shop_buy");
		props.buyClearButton = Build.Button ("BuyClearButton", t, 180, -70, "shop_buy");
		props.buyExchangeButton = Build.Button ("BuyExchangeButton", t, 180, -210, "shop_buy");
		props.chameleonCountText = Build.Text ("ChameleonCountText", t, -60, 210);
		props.bombCountText = Build.Text ("BombCountText", t, -60, 70);
		props.clearCountText = Build.Text ("ClearCountText", t, -60, -70);
		props.exchangeCountText = Build.Text ("ExchangeCountText", t, -60, -210);
		// Only bomb and clear get price and bean-number texts, each placed 30 pixels below its
		// row.
		props.bombPriceText = Build.Text ("BombPriceText", t, 60, 70);
		props.clearPriceText = Build.Text ("ClearPriceText", t, 60, -70);
		props.bombBeanNumberText = Build.Text ("BombBeanNumberText", t, -180, 40);
		props.clearBeanNumberText = Build.Text ("ClearBeanNumberText", t, -180, -100);
		return props;
	}

	static GameObject UpdateShop (Transform area, ShopController shop)
	{
		GameObject go = Build.Obj ("UpdateShopObject", area, 0, 0, -1, false);
		Transform t = go.transform;
		UpdateShopController update = go.AddComponent<UpdateShopController> ();
		update.shopController = shop;
		update.propsShopController = shop.propController;
		update.updateBombButton = Build.Button ("UpdateBombButton", t, 180, 150, "shop_update");
		update.updateClearButton = Build.Button ("UpdateClearButton", t, 180, -150, "shop_update");
		update.bombProgressArray = new tk2dSprite[3];
		for (int i = 0; i < 3; i++) {
			// The bomb bars sit at x -200, -140 and -80 on y 100. The five clear bars below
			// continue the same 60-pixel steps up to x 40.
			update.bombProgressArray[i] = Build.Sprite ("BombProgress" + i, t, -200 + i * 60, 100, "shop_Progress_bar1");
		}
		update.clearProgressArray = new tk2dSprite[5];
		for (int i = 0; i < 5; i++) {
			update.clearProgressArray[i] = Build.Sprite ("ClearProgress" + i, t, -200 + i * 60, -200, "shop_Progress_bar1");
		}
		update.bombIntroduceText = Build.Text ("BombIntroduceText", t, -100, 200);
		update.clearIntroduceText = Build.Text ("ClearIntroduceText", t, -100, -100);
		update.coinBombObject = Build.Sprite ("CoinBomb", t, 150, 210, "coin").gameObject;
		update.coinClearObject = Build.Sprite ("CoinClear", t, 150, -90, "coin").gameObject;
		update.bombUpdatePriceText = Build.Text ("BombUpdatePriceText", t, 200, 210);
		update.clearUpdatePriceText = Build.Text ("ClearUpdatePriceText", t, 200, -90);
		return go;
	}

	static GameObject SkinShop (Transform area, ShopController shop)
	{
		GameObject go = Build.Obj ("SkinShopObject", area, 0, 0, -1, false);
		Transform t = go.transform;
		SkinShopController skins = go.AddComponent<SkinShopController> ();
		skins.shopController = shop;
		string[] names = { "Bean", "Ninja", "Pirates", "Hero", "Monster" };
		string[] prices = { "600", "600", "700", "800", "1000" };
		tk2dUIItem[] buttons = new tk2dUIItem[5];
		GameObject[] priceTexts = new GameObject[5];
		GameObject[] coins = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			// The rows run 240, 120, 0, -120 and -240.
			float y = 240 - i * 120;
			buttons[i] = Build.Button (names[i] + "SkinButton", t, 180, y, "shop_buy");
			// The first skin gets no coin sprite or price text. Entries 0 of both arrays stay null
			// and are never passed to the controller.
			if (i > 0) {
				coins[i] = Build.Sprite ("CoinSprite" + names[i], t, -20, y, "coin").gameObject;
				priceTexts[i] = Build.Text ("PriceText" + names[i], t, 40, y, prices[i]).gameObject;
			}
		}
		skins.beanSkinButton = buttons[0];
		skins.ninjaSkinButton = buttons[1];
		skins.piratesSkinButton = buttons[2];
		skins.heroSkinButton = buttons[3];
		skins.monsterSkinButton = buttons[4];
		skins.beanSkinButtonSprite = Build.SlicedOf (buttons[0]);
		skins.ninjaSkinButtonSprite = Build.SlicedOf (buttons[1]);
		skins.piratesSkinButtonSprite = Build.SlicedOf (buttons[2]);
		skins.heroSkinButtonSprite = Build.SlicedOf (buttons[3]);
		skins.monsterSkinButtonSprite = Build.SlicedOf (buttons[4]);
		skins.priceTextNinja = priceTexts[1];
		skins.coinSpriteNinja = coins[1];
		skins.priceTextPirates = priceTexts[2];
		skins.coinSpritePirates = coins[2];
		skins.priceTextHero = priceTexts[3];
		skins.coinSpriteHero = coins[3];
		skins.priceTextMonster = priceTexts[4];
		skins.coinSpriteMonster = coins[4];
		return go;
	}

	// The first-buy pack sits on top; the four coin packs sit one row lower until it is bought,
	// when the code moves their holders to (0, 0).
	static CoinShopController CoinShop (Transform area, ShopController shop)
	{
		GameObject go = Build.Obj ("CoinShopObject", area, 0, 0, -1, false);
		Transform t = go.transform;
		CoinShopController coin = go.AddComponent<CoinShopController> ();
		coin.shopController = shop;
		coin.coinBuyFirst = Build.Obj ("CoinBuyFirst", t, 0, 0, -0.02f);
		coin.buyCoinButtonFirstBuy = Build.Button ("BuyCoinFirstButton", coin.coinBuyFirst.transform, 180, 240, "shop_buy_first");
		GameObject[] packs = new GameObject[4];
		tk2dUIItem[] buttons = new tk2dUIItem[4];
		for (int i = 0; i < 4; i++) {
			// Each holder is one row down at y -120, and the button inside it sits at 240 - 120i.
			// Pack 0's button therefore ends up at 120, under the first-buy button at 240. Moving
			// a holder to (0, 0) lifts its button by one row.
			packs[i] = Build.Obj ("CoinBuy" + i, t, 0, -120, -0.02f);
			buttons[i] = Build.Button ("BuyCoin" + (i + 1) + "Button", packs[i].transform, 180, 240 - i * 120, "shop_buy_coin" + i);
		}
		coin.coinBuy0 = packs[0];
		coin.coinBuy1 = packs[1];
		coin.coinBuy2 = packs[2];
		coin.coinBuy3 = packs[3];
		coin.buyCoinButton1 = buttons[0];
		coin.buyCoinButton2 = buttons[1];
		coin.buyCoinButton3 = buttons[2];
		coin.buyCoinButton4 = buttons[3];
		coin.toolBuy = Build.Obj ("ToolBuy", t, 0, 0, -0.02f);
		// At y -480 inside a holder at 0, the tool button sits one row below the last coin pack's
		// -360 (-240 local, plus the holder's -120).
		coin.buyToolButton = Build.Button ("BuyToolButton", coin.toolBuy.transform, 180, -480, "shop_buy_tool");
		return coin;
	}

	static GameObject AppStoreHint ()
	{
		// At z -40 the hint draws in front of the shop at -20 and any dialog at -30.
		GameObject go = Build.Obj ("AppStoreHint", null, 320, 480, -40);
		AppStoreHintController hint = go.AddComponent<AppStoreHintController> ();
		hint.hintSprite = Build.Sprite ("HintSprite", go.transform, 0, 0, "appstoreWaitHint");
		hint.okButton = Build.Button ("AppStoreHintOK", go.transform, 0, -120, "button_ok");
		return go;
	}

	// A dialog prefab: open/close scale tweens on the window, a hidden cover, the window with its
	// two buttons and content. DialogManager adds the dialog component by name.
	static GameObject Dialog (string name)
	{
		// The root sits at z -30. The cover built next lands at -29, inactive, covering the whole
		// screen behind the window.
		GameObject go = Build.Obj (name, null, 320, 480, -30);
		Cover ("coverBG", go.transform, false);
		GameObject window = Build.Obj ("window", go.transform, 0, 0, 0);
		window.AddComponent<tk2dSprite> ().SetSprite ("dialog_bg");
		// Both tweens are on the same root and target the window, told apart only by tweenName.
		// The x and y scale run from 0 to 1 to open and from 1 to 0 to close, while z stays at 1.
		TweenManager open = go.AddComponent<TweenManager> ();
		open.tweenName = "OpenTween";
		open.fromScale = new Vector3 (0, 0, 1);
		open.toScale = new Vector3 (1, 1, 1);
		open.target = window.transform;
		TweenManager close = go.AddComponent<TweenManager> ();
		close.tweenName = "CloseTween";
		close.fromScale = new Vector3 (1, 1, 1);
		close.toScale = new Vector3 (0, 0, 1);
		close.target = window.transform;
		Build.Button ("Cancel_Button", window.transform, -120, -160, "dialog_cancel");
		Build.Button ("OK_Button", window.transform, 120, -160, "dialog_ok");
		// At local z -0.1 the content draws in front of the window sprite and shares its space
		// with the two buttons at y -160.
		GameObject content = Build.Obj ("Content", window.transform, 0, 40, -0.1f);
		content.AddComponent<tk2dSprite> ().SetSprite (name + "_content");
		// Only this dialog gets a star count text, 60 pixels right of the content's centre.
		if (name == "DialogLevelLock") {
			Build.Text ("StarNumText", content.transform, 60, 0);
		}
		if (name == "DialogInputInvite") {
			// At local z -0.2 the field is in front of the content at -0.1. The error sprite is
			// placed under the content at local y -110, which is -70 from the window's centre.
			GameObject field = Build.Obj ("InputFeild", window.transform, 0, -30, -0.2f);
			InputFeildController input = field.AddComponent<InputFeildController> ();
			input.inputFeildBG = field.AddComponent<tk2dSprite> ();
			input.inputFeildBG.SetSprite ("input_bg");
			input.inputText = Build.Text ("InputText", field.transform, 0, 0);
			input.skin = new GUISkin ();
			Build.Sprite ("error", content.transform, 0, -110, "input_error");
		}
		return go;
	}
}
