// J18, J21–J24, J33 in GameScene: props, out of beans, win, fail, pause and result buttons, effects.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameResultTests : GameTest
{
	// Bomb or clear upgrades bought in the shop on the level map, with the +10000 coins of key A.
	void Upgrade (params string[] buttons)
	{
		Start ("GameLevelScene", "key A", "click ShopButton", "click UpdateTabButton");
		foreach (string button in buttons) {
			Do ("click " + button);
		}
	}

	static List<GameObject> All (string name)
	{
		List<GameObject> found = new List<GameObject> ();
		foreach (GameObject go in Engine.SceneObjects) {
			if (go.name == name) {
				found.Add (go);
			}
		}
		return found;
	}

	// No few shots empty a big cluster: the king's six neighbours go through the game's own CreateClear
	// (the rest is then cut off and drops), and a chameleon shot at the lone king ends the level.
	void ClearAroundTheKingAndShootIt ()
	{
		foreach (GameObject bean in new ArrayList (Game.beansArray)) {
			if (bean.name == "Bean1") {
				Game.CreateClear (bean);
			}
		}
		Do ("click ChameleonButton");
		Shoot (320, 560);
	}

	[Fact]
	public void J18_PropButtonsLoadThePropRefundTheReplacedOneSwapBeansAndOpenTheShopAtZero ()
	{
		Play (1, 1, "wait 2");
		string screen = Do ("click ChameleonButton", "show");
		Assert.Contains ("BeanPrefab(Clone) 320 120 bean_chameleon", screen);
		Assert.Contains ("ChameleonCountText 425 25 \"4\"", screen);
		screen = Do ("click BombButton", "show");
		Assert.Contains ("BeanPrefab(Clone) 320 120 bean_bomb", screen);
		Assert.Contains ("ChameleonCountText 425 25 \"5\"", screen);
		Assert.Contains ("BombCountText 505 25 \"4\"", screen);

		screen = Do ("click ExchangeButton", "show");
		Assert.Contains ("BeanPrefab(Clone) 180 90 bean_bomb", screen);
		Assert.Contains ("BeanPrefab(Clone) 320 120 bean_bluish0", screen);
		Assert.Contains ("ExchangeCountText 275 25 \"4\"", screen);
		Do ("click ExchangeButton", "click ExchangeButton", "click ExchangeButton", "click ExchangeButton");
		Assert.Equal (0, Prefs.props_exchangeCount);
		Assert.Null (GameObject.Find ("StoreObject(Clone)"));
		Do ("click ExchangeButton");
		Assert.NotNull (GameObject.Find ("StoreObject(Clone)"));
	}

	[Fact]
	public void J18_J33_ChameleonTakesTheHitColourAndTheMatchShowsScoreTextsFireworksArrowAndDots ()
	{
		Play (1, 1, "wait 2");
		LevelDataController data = Find<LevelDataController> ("LevelData");
		Assert.Contains ("ArrowSprite 320 120 arrow color 0,1,0,1", Do ("show"));
		// Two joined bluish beans on the right: a chameleon hitting the lower one turns bluish and makes three.
		GameObject lower = BeanAt (363.3f, 535), upper = BeanAt (363.3f, 585);
		string flying = Do ("click ChameleonButton", "mouse down 400 520", "mouse up 400 520", "wait 0.1", "show");
		Assert.DoesNotContain ("ArrowSprite ", flying);
		Assert.DoesNotContain ("Dot0", flying);
		Do ("wait 0.5");
		Assert.True (lower == null && upper == null);
		Assert.Equal (5, Game.beansArray.Count);
		Assert.Equal (300, data.score);
		List<GameObject> texts = All ("AddScoreText(Clone)");
		Assert.Equal (3, texts.Count);
		Assert.Equal (3, All ("Fireworks(Clone)").Count);
		float y = texts [0].transform.position.y;
		string screen = Do ("wait 1", "show");
		Assert.InRange (texts [0].transform.position.y - y, 45, 55);
		Assert.InRange (texts [0].GetComponent<tk2dTextMesh> ().color.a, 0.3f, 0.7f);
		// The next bean is bluish: the arrow turns cyan; the guide dots are back once the shot has passed.
		Assert.Contains ("ArrowSprite 320 120 arrow color 0,1,1,1", screen);
		Assert.Contains ("Dot0", screen);
		Do ("wait 1");
		Assert.Empty (All ("AddScoreText(Clone)"));
		Assert.Equal (3, All ("Fireworks(Clone)").Count);
		Do ("wait 1");
		Assert.Empty (All ("Fireworks(Clone)"));
	}

	[Fact]
	public void J18_BombClearsToItsGradeThawsIceAndLeavesStones ()
	{
		Upgrade ("UpdateBombButton");
		Assert.Equal (2, Prefs.props_bombGrade);
		Play (61, 228, "wait 2");
		// The bottom of the cluster: a stone with ice above it and two beans beside it.
		GameObject stone = BeanAt (320, 360), ice = BeanAt (320, 410);
		GameObject left = BeanAt (276.7f, 385), right = BeanAt (363.3f, 385);
		Assert.Equal (10, stone.GetComponent<BeanController> ().beanTag);
		Assert.Equal (BeanAttribute.ICE, ice.GetComponent<BeanController> ().beanAttribute);
		int count = Game.beansArray.Count;

		Do ("click BombButton");
		Assert.Equal (4, Prefs.props_bombCount);
		Shoot (320, 500);
		// Grade 2 reaches the stone's neighbours: both side beans go, the stone stays, the ice thaws.
		Assert.True (left == null && right == null);
		Assert.Equal (count - 2, Game.beansArray.Count);
		Assert.True (Game.beansArray.Contains (stone) && Game.beansArray.Contains (ice));
		Assert.Equal (BeanAttribute.NORMAL, ice.GetComponent<BeanController> ().beanAttribute);
		Assert.False (ice.transform.Find ("Ice").gameObject.activeSelf);
		Assert.Equal (300, Find<LevelDataController> ("LevelData").score);
	}

	[Fact]
	public void J18_ClearPassesThroughClearingFivePlusThreeTimesGradeBeansOrEndsAtAWall ()
	{
		Upgrade ("UpdateClearButton");
		Assert.Equal (1, Prefs.props_clearGrade);
		Play (55, 1, "wait 2");
		LevelDataController data = Find<LevelDataController> ("LevelData");
		int count = Game.beansArray.Count;
		// A line past the king through the cluster: grade 1 clears 8 beans (the clear bean itself scores too).
		Do ("click ClearButton");
		Shoot (385, 560);
		Assert.Equal (count - 8, Game.beansArray.Count);
		Assert.Equal (900, data.score);
		Assert.Equal (4, Prefs.props_clearCount);
		Assert.NotNull (Game.newShootBean);
		// Toward the left wall, missing the cluster: it ends there and the next bean is ready.
		Do ("click ClearButton");
		Shoot (10, 200);
		Assert.Equal (count - 8, Game.beansArray.Count);
		Assert.Equal (1000, data.score);
		Assert.Equal (ShootStat.able, Game.shootStat);
	}

	[Fact]
	public void J21_OutOfBeansOffersBeansForCoinsThenHappyBuyShopAndFail ()
	{
		Play (1, 1, "wait 2");
		float[] aims = { 300, 340, 290, 350, 310, 330 };
		for (int i = 0; i < 13; i++) {
			Shoot (aims [i % 6], 560);
		}
		string screen = Do ("show");
		Assert.Contains ("BuyBeansHint/BuyBeansPanel/HintTitle 320 630 Buy_Beans", screen);
		Assert.Contains ("NeedCoinText 380 520 \"50\"", screen);
		Assert.Contains ("TotalCoinText 380 460 \"100\"", screen);
		// The hint takes a press outside its buttons: no shot.
		Shoot (320, 700);
		Assert.Equal ("0", TextOf ("BeanCountText"));
		Do ("click BuyBeansYes");
		Assert.Equal (50, Prefs.coin);
		Assert.Equal ("5", TextOf ("BeanCountText"));
		Assert.False (Game.buyBeansController.gameObject.activeSelf);

		for (int i = 0; i < 5; i++) {
			Shoot (aims [i], 560);
		}
		screen = Do ("show");
		Assert.Contains ("NeedCoinText 380 520 \"100\"", screen);
		Assert.Contains ("TotalCoinText 380 460 \"50\"", screen);
		Do ("click BuyBeansShop");
		Assert.NotNull (GameObject.Find ("StoreObject(Clone)"));
		Do ("click ShopBackButton", "wait 0.1");
		Assert.Null (GameObject.Find ("StoreObject(Clone)"));
		Do ("click BuyBeansYes", "wait 1");
		Assert.NotNull (GameObject.Find ("DialogHappyBuy(Clone)"));
		Assert.Equal (50, Prefs.coin);
		Assert.Null (GameObject.Find ("CapionPrefab(Clone)"));
		screen = Do ("click BuyBeansNo", "show");
		Assert.Contains ("CapionPrefab(Clone)/Fail 320 630 game_fail", screen);
		Assert.False (Game.buyBeansController.gameObject.activeSelf);
	}

	[Fact]
	public void J22_J24_OnlyTheKingLeftWinsWithSpareBeansStarsCoinsBestScoreAndNextLevel ()
	{
		Upgrade ("UpdateBombButton", "UpdateBombButton");
		Assert.Equal (3, Prefs.props_bombGrade);
		int coins = Prefs.coin;
		Play (1, 1, "wait 2");
		// A grade-3 bomb clears five of the six beans; the sixth goes through CreateClear (the cluster
		// spins after the bomb, so no straight shot is sure to reach it).
		Do ("click BombButton");
		Shoot (285, 485);
		Assert.Equal (2, Game.beansArray.Count);
		Game.CreateClear ((GameObject)Game.beansArray [1]);
		// The chameleon ends at the lone king: 800 points and 11 beans left, ×300.
		string log = Do ("click ChameleonButton", "mouse down 320 560", "mouse up 320 560", "wait 1");
		Assert.Contains ("finalScore : 4100", log);
		Assert.Single (Game.beansArray);
		string screen = Do ("wait 5", "show");
		Assert.Contains ("LevelData/BeanCountText 80 40 \"0\"", screen);
		Assert.Contains ("CapionPrefab(Clone)/Win/ScoreText 320 610 \"4100\"", screen);
		Assert.Contains ("CapionPrefab(Clone)/Win/HighScoreText 320 550 \"4100\"", screen);
		Assert.Contains ("CapionPrefab(Clone)/Win/NewRecord", screen);
		Assert.Contains ("CapionPrefab(Clone)/Win/Star2 440 730 star_big", screen);
		Assert.Contains ("CapionPrefab(Clone)/Win/CoinSprite/CoinNumberText 350 470 \"30\"", screen);
		Assert.Contains ("CapionPrefab(Clone)/Win/NextLevelButton", screen);
		Assert.Contains ("DialogShareInvite(Clone)/window", screen);
		Assert.DoesNotContain ("GameOverHintPrefab", screen);
		Assert.Equal (4100, PlayerPrefs.GetInt ("Game_Level_Score1"));
		Assert.Equal (coins + 30, Prefs.coin);

		Do ("click NextLevelButton", "wait 0.1");
		Assert.Equal (2, GameDataController.Instance.currentGameLevel);
		Assert.Equal ("TransitionalScene", Application.loadedLevelName);
	}

	[Fact]
	public void J22_J33_LastLevelWinHidesNextLevelAndShowsGameOverLetters ()
	{
		PlayerPrefs.SetInt ("ShareInivte", 1);
		Play (79, 1, "wait 2");
		ClearAroundTheKingAndShootIt ();
		Assert.Single (Game.beansArray);
		for (int i = 0; i < 300 && GameObject.Find ("GameOverHintPrefab(Clone)") == null; i++) {
			Do ("wait 0.02");
		}
		// The letters (built at y 540) jump one after another and land again.
		Transform letter = GameObject.Find ("GameOverHintPrefab(Clone)").transform.Find ("Letter0");
		Do ("wait 0.05");
		Assert.True (letter.position.y > 560);
		string screen = Do ("wait 3", "show");
		Assert.Equal (540, letter.position.y, 1);
		Assert.Contains ("GameOverHintPrefab(Clone)/Letter7", screen);
		Assert.Contains ("CapionPrefab(Clone)/Win/Star2", screen);
		Assert.DoesNotContain ("NextLevelButton", screen);
		Assert.DoesNotContain ("DialogShareInvite", screen);
		Do ("click GameOverClose", "wait 0.1");
		Assert.Null (GameObject.Find ("GameOverHintPrefab(Clone)"));
	}

	[Fact]
	public void J24_NextLevelIntoALockedTenOpensTheLevelLock ()
	{
		Play (9, 1, "wait 2");
		ClearAroundTheKingAndShootIt ();
		Do ("wait 6", "click NextLevelButton", "wait 1.5");
		Assert.Equal (9, GameDataController.Instance.currentGameLevel);
		Assert.Equal ("GameScene", Application.loadedLevelName);
		Assert.Contains ("DialogLevelLock(Clone)/window/Content/StarNumText 380 520 \"30\"", Do ("show"));
	}

	[Fact]
	public void J23_J33_ClusterTouchingAWallFailsAndEveryBeanDropsWithACrash ()
	{
		Play (1, 1, "wait 2");
		// The cluster moved near the left wall: a bean joining it and the spin of the hit bring it to the wall.
		GameObject.Find ("Beans").transform.position = new Vector3 (110, 560, 0);
		List<GameObject> beans = new List<GameObject> ();
		foreach (GameObject bean in Game.beansArray) {
			beans.Add (bean);
		}
		Do ("mouse down 110 560", "mouse up 110 560");
		string screen = null;
		for (int i = 0; i < 60 && Game.isGame; i++) {
			screen = Do ("wait 0.05", "show");
		}
		Assert.Contains ("CapionPrefab(Clone)/Fail 320 630 game_fail", screen);
		Assert.Contains ("audio game_fail", screen);
		Assert.Contains ("audio candy_fall_Clip", screen);
		Assert.Empty (Game.beansArray);
		foreach (GameObject bean in beans) {
			Assert.Null (bean.transform.parent);
			Assert.Equal (190, bean.transform.position.z);
		}
		float y = beans [0].transform.position.y;
		Do ("wait 0.5");
		Assert.True (beans [0].transform.position.y < y - 20);
		Do ("wait 6");
		Assert.True (beans.TrueForAll (b => b == null));
	}

	[Fact]
	public void J24_PauseStopsTimeAndTheButtonsContinueShopReplayAndExit ()
	{
		Play (1, 1, "wait 2");
		Do ("click PauseButton");
		Assert.Equal (0, Time.timeScale);
		float time = Time.time;
		string screen = Do ("wait 1", "show");
		Assert.Equal (time, Time.time);
		Assert.Contains ("CapionPrefab(Clone)/Pause/ContinueButton", screen);
		Assert.DoesNotContain ("CapionPrefab(Clone)/Win", screen);
		Do ("click ContinueButton", "wait 0.5");
		Assert.Equal (1, Time.timeScale);
		Assert.True (Time.time > time);
		Assert.DoesNotContain ("CapionPrefab", Do ("show"));

		Do ("click PauseButton", "click ShopButton");
		Assert.NotNull (GameObject.Find ("StoreObject(Clone)"));
		Assert.Equal ("GameScene", Application.loadedLevelName);
		Do ("click ShopBackButton", "click ReplayButton", "wait 0.1");
		Assert.Equal ("TransitionalScene", Application.loadedLevelName);
		Assert.Equal (1, Time.timeScale);

		Play (1, 1, "wait 2");
		Do ("click PauseButton", "click ExitButton", "wait 0.1");
		Assert.Equal ("GameLevelScene", Application.loadedLevelName);
		Assert.Equal (1, Time.timeScale);
	}
}
