// J7, J11, J25, J31, J32: the offers, the invite code, the share invite, every dialog and the invite panels.
using UnityEngine;
using Xunit;

public class DialogTests : GameTest
{
	/// <summary>
	/// The two arrays run in parallel by index: prefabs[i] is the clone name looked up under
	/// DialogManager, and components[i] is the DialogBase type name expected on it. J31 casts i to
	/// DialogManager.eDialog, so the order must follow that enum.
	/// </summary>
	static readonly string[] prefabs = { "DialogCommon", "DialogInputInvite", "DialogLevelLock", "DialogShareInvite",
		"DialogBuyEnery", "DialogFirstBuy", "DialogToolsBuy", "DialogHappyBuy" };
	static readonly string[] components = { "DialogCommon", "DialogInputInvite", "DialogLevelLock", "DialogShareInvite",
		"DialogBuyEnergy", "DialogFirstBuy", "DialogToolsBuy", "DialogHappyBuy" };
	/// <summary>
	/// This is the line that "show" prints for the app store hint, in the same path, x, y and
	/// sprite layout that the other show checks read.
	/// </summary>
	const string FailedHint = "AppStoreHint(Clone)/HintSprite 320 480 appstoreFailHint";

	static GameObject Dialog (string prefab)
	{
		// Open dialogs are clones parented under DialogManager, so this gives null when the dialog
		// is not open.
		return GameObject.Find ("DialogManager/" + prefab + "(Clone)");
	}

	// Seeds Random so that the game's next chance roll (Random.Range(0f, 1f) <= rate) opens or not.
	static void SeedChance (float rate, bool opens)
	{
		// Seeds are tried from 1 upward until the first draw falls on the wanted side of rate. For
		// example, with rate 0.4 and opens false, a seed whose first draw is 0.7 is kept.
		for (int seed = 1; ; seed++) {
			Random.seed = seed;
			if ((Random.Range (0f, 1f) <= rate) == opens) {
				// Probing used up the draw, so the seed is set again and the game's next
				// Random.Range repeats the same value.
				Random.seed = seed;
				return;
			}
		}
	}

	// Saved progress from earlier runs: the first levels played with a score.
	static void PassLevels (int count)
	{
		for (int i = 0; i < count; i++) {
			// Keys run from Game_Level_Score0 to Game_Level_Score(count-1); PassLevels(8) sets
			// levels 0 to 7 to 2000.
			PlayerPrefs.SetInt ("Game_Level_Score" + i, 2000);
		}
	}

	static string OtherPlayersCode ()
	{
		InviteActivityController invite = InviteActivityController.Instance;
		invite.Init ();
		// The result is a listed code that is not the player's own: the first entry, or the second
		// when the first is the own code. Init runs before the lists are read.
		return invite.game_inviteCodes[0] == invite.game_inviteCodeStr ? invite.game_inviteCodes[1] : invite.game_inviteCodes[0];
	}

	[Fact]
	public void J7_FirstBuyOnSecondHomeVisitOrdersMMAndShowsTheFailedHint ()
	{
		// All three gates are open here: not the first home visit, 8 passed levels, and a draw at
		// or under 0.4. The Theory below closes them one at a time.
		PlayerPrefs.SetString ("Game_IsFirstHome", "false");
		PassLevels (8);
		SeedChance (0.4f, true);
		Start ("BeforeScene", "wait 6");
		GameObject dialog = Dialog ("DialogFirstBuy");
		Assert.NotNull (dialog);
		Assert.True (dialog.transform.Find ("coverBG").gameObject.activeSelf);
		Assert.Equal (Vector3.one, dialog.transform.Find ("window").localScale);
		string output = Do ("click OK_Button", "wait 1");
		Assert.Contains ("currentActivity.Unity_Order(MM_PAYCODE_01)", output);
		Assert.Contains ("PayFail-MM_PAYCODE_01", output);
		Assert.Contains (FailedHint, Do ("show"));
		// Unity's overloaded == reports a destroyed object as null while the C# reference is not
		// null, so == is used rather than Assert.Null.
		Assert.True (dialog == null);
	}

	[Theory]
	[InlineData ("true", 8, "false", true)]
	[InlineData ("false", 6, "false", true)]
	[InlineData ("false", 8, "true", true)]
	[InlineData ("false", 8, "false", false)]
	public void J7_FirstBuyStaysHiddenUnlessEveryGateOpens (string firstHome, int passed, string bought, bool chanceOpens)
	{
		// Each row closes one gate: a first home visit, only 6 passed levels, an earlier purchase,
		// or a draw above 0.4.
		PlayerPrefs.SetString ("Game_IsFirstHome", firstHome);
		PlayerPrefs.SetString ("Game_IsFirstBuy", bought);
		PassLevels (passed);
		SeedChance (0.4f, chanceOpens);
		Start ("HomeScene", "wait 1");
		Assert.Null (Dialog ("DialogFirstBuy"));
	}

	[Fact]
	public void J7_HappyBuyAndToolsBuyOnLevelSelect ()
	{
		PassLevels (8);
		Start ("BeforeScene", "wait 6");
		// The seed is set after the scene's 6-second wait and just before PlayButton, so the draw
		// it fixes is the next one made after it.
		SeedChance (0.5f, true);
		Do ("click PlayButton", "wait 1");
		GameObject happy = Dialog ("DialogHappyBuy");
		Assert.NotNull (happy);
		string output = Do ("click Cancel_Button", "wait 1");
		Assert.True (happy == null);
		Assert.Contains ("Buy Bean Fail", output);
		Assert.DoesNotContain ("Buy Bean 2", output);

		// Key S is the input that opens DialogToolsBuy; the test asserts the dialog exists
		// afterwards.
		Do ("key S", "wait 1");
		GameObject tools = Dialog ("DialogToolsBuy");
		Assert.NotNull (tools);
		output = Do ("click OK_Button", "wait 1");
		Assert.Contains ("currentActivity.Unity_Order(MM_PAYCODE_02)", output);
		Assert.Contains ("PayFail-MM_PAYCODE_02", output);
		Assert.Contains (FailedHint, Do ("show"));
		Assert.True (tools == null);

		// The MM billing's paid answer with no shop open: the tool card through MMPay.
		Find<EasySDK> ("EasySDK").PaySuccess ("MM_PAYCODE_02");
		Assert.Equal (13, Prefs.props_chameleonCount);
		Assert.Equal (13, Prefs.props_clearCount);
		Assert.Equal ("true", PlayerPrefs.GetString ("Game_Skins_Ninja"));
	}

	[Fact]
	public void J7_HappyBuyInGameWhenCoinsAreShort ()
	{
		// With 20 coins, BuyBeansYes opens DialogHappyBuy rather than buying beans, and the coin
		// count must still be 20 at the end.
		PlayerPrefs.SetInt ("Game_Coin", 20);
		Start ("BeforeScene", "wait 6", "click PlayButton", "wait 1", "click LevelButton_0", "wait 5");
		// The first tap closes the first-level hint; then 13 shots level with the arrow, each bouncing
		// off the walls and dropping, until no bean is left.
		for (int i = 0; i < 14; i++) {
			Do ("mouse down 630 121", "mouse up 630 121", "wait 3");
		}
		Do ("click BuyBeansYes", "wait 0.5");
		Assert.NotNull (Dialog ("DialogHappyBuy"));
		string output = Do ("click OK_Button", "wait 1");
		Assert.Contains ("currentActivity.Unity_Order(MM_PAYCODE_03)", output);
		Assert.Contains (FailedHint, Do ("show"));
		// After the failed payment, no Fail caption is shown yet and the level stays open.
		Assert.Null (GameObject.Find ("CapionPrefab(Clone)/Fail"));

		// The offer opens a second time, and this time Cancel gives the Fail caption.
		Do ("click AppStoreHintOK", "click BuyBeansYes", "wait 0.5", "click Cancel_Button", "wait 1");
		Assert.Null (Dialog ("DialogHappyBuy"));
		Assert.NotNull (GameObject.Find ("CapionPrefab(Clone)/Fail"));
		Assert.Equal (20, Prefs.coin);
	}

	[Fact]
	public void J11_ListedCodeOfAnotherPlayerGivesCoinsAndHidesInvite ()
	{
		string code = OtherPlayersCode ();
		Start ("GameLevelScene", "click InviteButton", "wait 0.5", "type " + code, "click OK_Button", "wait 1");
		// A listed code of another player raises the coins from the 100 that
		// J11_WrongOrOwnCodeFadesTheErrorSprite keeps to 700, that is 600 more.
		Assert.Equal (700, Prefs.coin);
		Assert.Equal (1, PlayerPrefs.GetInt ("GiftInvite"));
		Assert.Null (GameObject.Find ("InviteButton"));
		Assert.Equal ("700", Find<tk2dTextMesh> ("CoinNum").text);
		Assert.Null (Dialog ("DialogInputInvite"));
	}

	[Theory]
	[InlineData ("12ab")]
	[InlineData ("own")]
	public void J11_WrongOrOwnCodeFadesTheErrorSprite (string code)
	{
		// The "own" row stands for the player's own code, which is only known at run time.
		string typed = code == "own" ? InviteActivityController.Instance.game_inviteCodeStr : code;
		Start ("GameLevelScene", "click InviteButton", "wait 0.5", "type " + typed, "click OK_Button");
		tk2dSprite error = Find<tk2dSprite> ("window/Content/error");
		// The error sprite is opaque right after OK and has faded to alpha 0 or below 1.5 s later.
		Assert.True (error.color.a > 0.5f);
		Do ("wait 1.5");
		Assert.True (error.color.a <= 0);
		Assert.Equal (100, Prefs.coin);
		Assert.Equal (0, PlayerPrefs.GetInt ("GiftInvite", 0));
		Assert.NotNull (Dialog ("DialogInputInvite"));
	}

	[Fact]
	public void J25_ShareInviteOkSharesOwnCodeAndCloses ()
	{
		Start ("BeforeScene", "wait 6");
		string own = InviteActivityController.Instance.game_inviteCodeStr;
		// As GameController opens it after a win.
		DialogManager.Instance.OpenDialog (DialogManager.eDialog.ShareInvite, 1f, -40f);
		GameObject dialog = Dialog ("DialogShareInvite");
		string output = Do ("wait 0.5", "click OK_Button", "wait 1");
		// The expected share text has the player's own code embedded in it.
		Assert.Contains ("currentActivity.openShare(#豆兵传奇#发现一款很好玩的游戏，使用我的邀请码：" + own + "可获得300金币哦！", output);
		Assert.Equal (1, PlayerPrefs.GetInt ("ShareInivte"));
		Assert.True (dialog == null);
	}

	[Fact]
	public void J31_EveryDialogOpensWithTweenAndCoverAndCancelClosesIt ()
	{
		Start ("HomeScene");
		// Each index i opens the matching eDialog value.
		for (int i = 0; i < prefabs.Length; i++) {
			DialogManager.Instance.OpenDialog ((DialogManager.eDialog)i);
			Do ("wait 0.1");
			GameObject dialog = Dialog (prefabs[i]);
			Assert.Equal (components[i], dialog.GetComponent<DialogBase> ().GetType ().Name);
			Transform window = dialog.transform.Find ("window");
			GameObject cover = dialog.transform.Find ("coverBG").gameObject;
			// After 0.1 s the window is mid-tween; 0.5 s later its scale is exactly 1. Closing
			// hides the cover at once and tweens the window back down before the dialog is
			// destroyed.
			Assert.InRange (window.localScale.x, 0.01f, 0.99f);
			Assert.True (cover.activeSelf);
			Do ("wait 0.5");
			Assert.Equal (1f, window.localScale.x);
			Do ("click Cancel_Button", "wait 0.1");
			Assert.False (cover.activeSelf);
			Assert.InRange (window.localScale.x, 0.01f, 0.99f);
			Do ("wait 0.5");
			Assert.True (dialog == null);
		}
	}

	[Fact]
	public void J31_BuyEneryLogsItsButtonAndCloses ()
	{
		Start ("HomeScene");
		DialogManager.Instance.OpenDialog (DialogManager.eDialog.BuyEnery);
		// OK and Cancel each log their own "Handle" line and close the dialog, so it is opened
		// again before the second check.
		Assert.Contains ("Handle OK", Do ("wait 0.5", "click OK_Button", "wait 0.5"));
		Assert.Null (Dialog ("DialogBuyEnery"));
		DialogManager.Instance.OpenDialog (DialogManager.eDialog.BuyEnery);
		Assert.Contains ("Handle Cancel", Do ("wait 0.5", "click Cancel_Button", "wait 0.5"));
		Assert.Null (Dialog ("DialogBuyEnery"));
	}

	[Fact]
	public void J32_InvitePanelsShowOwnCodeAndTakeAnotherPlayersCode ()
	{
		string code = OtherPlayersCode ();
		// Start returns the output of the commands it runs, here the "show" listing.
		string screen = Start ("InviteScene", "wait 0.1", "show");
		Assert.Contains ("InviteDialog/InviteCodeText 320 720 \"" + InviteActivityController.Instance.game_inviteCodeStr + "\"", screen);
		Assert.DoesNotContain ("InviteDialog/BgCover", Do ("click InviteDialog/YesButton", "show"));
		// The field is expected to hold only code, so the trailing 9 must not be kept.
		string output = Do ("type " + code + "9", "click InputDialog/YesButton");
		Assert.Equal (code, Find<tk2dTextMesh> ("InputDialog/InviteCodeText").text);
		Assert.Contains ("give your gift", output);
		Assert.Contains ("InputDialog/BgCover", Do ("show"));
		Do ("click InputDialog/NoButton", "click InviteDialog/NoButton");
		Assert.Null (GameObject.Find ("InputDialog"));
		Assert.Null (GameObject.Find ("InviteDialog"));
	}

	[Fact]
	public void J32_WrongCodeHidesTheCoverAndKeyCDeletesTheStoredCode ()
	{
		// "12ab" is not a valid code, so the "your code is wrong" line is expected and the input
		// dialog stays open without its cover.
		string output = Start ("InviteScene", "type 12ab", "click InputDialog/YesButton");
		Assert.Contains ("your code is wrong", output);
		Assert.DoesNotContain ("InputDialog/BgCover", Do ("show"));
		Assert.NotNull (GameObject.Find ("InputDialog"));
		// Game_InviteCode is stored before key C and gone after it.
		Assert.True (PlayerPrefs.HasKey ("Game_InviteCode"));
		Do ("key C");
		Assert.False (PlayerPrefs.HasKey ("Game_InviteCode"));
	}
}
