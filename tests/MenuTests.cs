// J1 intro, J3 play, J4 sound switches, J6 share, J8 escape keys, J9 level map, J10 choose level,
// J12 level-map keys, J13 loading.
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	// Stores a won level's score: just enough for that many stars.
	static void Won (int level, int stars)
	{
		GameLevelData d = GameDataController.Instance.gameLevelData[level];
		int[] score = { 0, d.oneStarCondition, d.twoStarCondition, d.threeStarCondition };
		PlayerPrefs.SetInt ("Game_Level_Score" + level, score[stars]);
	}

	[Fact]
	public void J1_IntroWaitLeadsHome ()
	{
		// The intro moves to HomeScene on its own within 3.1 seconds, and the player is still
		// marked new.
		Assert.Contains ("scene: HomeScene", Start ("BeforeScene", "wait 3.1", "show"));
		Assert.Equal ("true", Prefs.isNew);
	}

	[Fact]
	public void J1_SaveButtonShrinksClicksAndMarksOldUser ()
	{
		Start ("BeforeScene");
		Transform save = GameObject.Find ("SaveButton").transform;
		Do ("mouse down 320 160");
		// The button shrinks to 0.9 while pressed. Releasing it restores the scale, loads
		// HomeScene and stores "false".
		Assert.Equal (new Vector3 (0.9f, 0.9f, 1f), save.localScale);
		string screen = Do ("mouse up 320 160", "show");
		Assert.Equal (Vector3.one, save.localScale);
		Assert.Contains ("scene: HomeScene", screen);
		Assert.Contains ("audio button_click volume 0.8", screen);
		Assert.Equal ("false", PlayerPrefs.GetString ("Game_IsNew"));
	}

	[Fact]
	public void J3_PlayOpensLevelSelectAndMarksSecondVisit ()
	{
		Assert.Contains ("scene: GameLevelScene", Start ("HomeScene", "click PlayButton", "show"));
		Assert.Equal ("false", PlayerPrefs.GetString ("Game_IsFirstHome"));
	}

	[Fact]
	public void J4_HomeSoundSwitchesFlipSpriteVolumeAndPrefs ()
	{
		string screen = Start ("HomeScene", "click BgMusicButton", "click EffectButton", "show");
		Assert.Contains ("BgMusicButton/Sprite 70 70 musicOff", screen);
		Assert.Contains ("EffectButton/Sprite 180 70 soundEffectOff", screen);
		// The trailing newline separates volume 0 from 0.8 or 0.4.
		Assert.Contains ("audio home_music volume 0\n", screen);
		Assert.Equal (0f, Find<AudioSource> ("AudioController").volume);
		// In these prefs 1 means switched off and 0 means on.
		Assert.Equal (1, PlayerPrefs.GetInt ("Game_BGMusicState"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Game_SoundEffectState"));

		screen = Do ("click BgMusicButton", "click EffectButton", "show");
		Assert.Contains ("BgMusicButton/Sprite 70 70 musicOn", screen);
		Assert.Contains ("EffectButton/Sprite 180 70 soundEffectOn", screen);
		Assert.Contains ("audio home_music volume 0.8", screen);
		Assert.Equal (0.8f, Find<AudioSource> ("AudioController").volume);
		Assert.Equal (0, PlayerPrefs.GetInt ("Game_BGMusicState"));
		Assert.Equal (0, PlayerPrefs.GetInt ("Game_SoundEffectState"));
	}

	[Fact]
	public void J4_PausePanelSoundSwitches ()
	{
		// The wait lets the loading scene pass on to GameScene before the pause button is clicked.
		string screen = Start ("GameLevelScene", "click LevelButton_0", "wait 1.6", "click PauseButton", "show");
		Assert.Contains ("scene: GameScene", screen);
		Assert.Contains ("Pause/EffectMusicButton/Sprite 230 560 button_effect0", screen);
		Assert.Contains ("Pause/BgMusicButton/Sprite 410 560 button_bgmusic0", screen);

		screen = Do ("click Pause/BgMusicButton", "click Pause/EffectMusicButton", "show");
		Assert.Contains ("Pause/EffectMusicButton/Sprite 230 560 button_effect1", screen);
		Assert.Contains ("Pause/BgMusicButton/Sprite 410 560 button_bgmusic1", screen);
		Assert.Contains ("audio game_bg_music volume 0\n", screen);
		Assert.Equal (0f, Find<AudioSource> ("AudioController").volume);
		Assert.Equal (1, PlayerPrefs.GetInt ("Game_BGMusicState"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Game_SoundEffectState"));

		// Music back on in the game scene returns to the game's 0.4.
		Assert.Contains ("audio game_bg_music volume 0.4", Do ("click Pause/BgMusicButton", "show"));
	}

	[Fact]
	public void J6_HomeShareOpensShareOnAndroidBridge ()
	{
		string output = Start ("BeforeScene", "wait 3.1", "click ShareButton");
		// The share text and title go to the Android activity's openShare through the Java bridge.
		Assert.Contains ("currentActivity.openShare(#豆兵传奇—拯救泡泡女神#颠覆传统的消除游戏，挑战前所未有的关卡体验，你想要来一发吗？快来加入我们吧！, 豆兵传奇 — 拯救泡泡女神)", output);
	}

	[Fact]
	public void J8_EscapeOnHomeQuits ()
	{
		Start ("HomeScene", "key Escape");
		// Escape on the home scene both requests quit and ends the player run.
		Assert.True (Engine.QuitRequested);
		Assert.True (Player.Finished);
	}

	[Fact]
	public void J8_EscapeOnLevelSelectGoesHome ()
	{
		string screen = Start ("GameLevelScene", "key Escape", "show");
		Assert.Contains ("scene: HomeScene", screen);
		Assert.Contains ("audio button_click", screen);
	}

	[Fact]
	public void J9_LevelMapShowsStarsGreysLockedLevelsAndTotals ()
	{
		// Ten levels at three stars, one at two and one at one give 33 stars. The star clones and
		// StarNum both show 33.
		for (int i = 0; i < 10; i++) {
			Won (i, 3);
		}
		Won (10, 2);
		Won (11, 1);
		string screen = Start ("GameLevelScene", "wait 3.1", "show");
		// Won levels: star button with 1-3 stars under it; 33 in all, as the total says.
		Assert.Contains ("LevelButton_0/Sprite 70 200 gameLevel_button_1", screen);
		Assert.Contains ("LevelButton_11/Sprite 195 480 gameLevel_button_1", screen);
		Assert.Equal (33, CountOf (screen, "ShowStars(Clone)/Star"));
		Assert.Contains ("ShowStars(Clone)/Star2 106 160 level_star", screen);
		Assert.Contains ("ShowStars(Clone)/Star1 70 440 level_star", screen);
		Assert.DoesNotContain ("ShowStars(Clone)/Star2 106 440", screen);
		Assert.Contains ("ShowStars(Clone)/Star0 159 440 level_star", screen);
		Assert.DoesNotContain ("ShowStars(Clone)/Star1 195 440", screen);
		Assert.Contains ("StarNum 220 900 \"33\"", screen);
		Assert.Contains ("CoinNum 420 900 \"100\"", screen);
		// The first unplayed level, scrolled to mid-screen, stays open; later ones are grey, numberless, disabled.
		Assert.Contains ("LevelButton_12/Sprite 320 480 gameLevel_button_0\n", screen);
		Assert.Contains ("LevelButton_12/Sprite/Number 320 480 \"13\"", screen);
		Assert.Contains ("LevelButton_13/Sprite 445 480 gameLevel_button_0 color 0.5,0.5,0.5,1", screen);
		Assert.DoesNotContain ("LevelButton_13/Sprite/Number", screen);
		Assert.Contains ("LevelButton_25/Sprite 70 900 gameLevel_button_2 color 0.5,0.5,0.5,1", screen);
		// The last of the 80 level buttons is greyed as well.
		Assert.Contains ("LevelButton_79/Sprite 570 2300 gameLevel_button_3 color 0.5,0.5,0.5,1", screen);
		Assert.False (Find<tk2dUIItem> ("LevelButton_13").enabled);
		// Levels 1-10 all have three stars: the cloud over 11-20 has moved out; the next one stays.
		Assert.Contains ("Cloud1/Left -340 550 cloud_left", screen);
		Assert.Contains ("Cloud1/Right 980 550 cloud_right", screen);
		Assert.Contains ("Cloud2/Left 160 830 cloud_left", screen);
	}

	[Fact]
	public void J10_ChooseUnlockedLevelLoadsIt ()
	{
		// Three stars on each of levels 1 to 10 unlock index 10. Clicking it loads the loading
		// scene with that level chosen.
		for (int i = 0; i < 10; i++) {
			Won (i, 3);
		}
		Assert.Contains ("scene: TransitionalScene", Start ("GameLevelScene", "click LevelButton_10", "show"));
		Assert.Equal (10, GameDataController.Instance.currentGameLevel);
	}

	[Fact]
	public void J10_LockedLevelShowsLevelLockAndDisabledLevelIgnoresClick ()
	{
		// Two stars each gives 20 stars. Index 10 then shows the lock dialog with "30", and index
		// 11 is disabled.
		for (int i = 0; i < 10; i++) {
			Won (i, 2);
		}
		// Clicked right after entering the map, the disabled button already does nothing.
		Start ("HomeScene", "click PlayButton");
		// Kept to check after the dialog closes. Unity's == treats this object as null once it has
		// been destroyed.
		GameObject map = GameObject.Find ("ControllerObject");
		string screen = Do ("click LevelButton_11", "wait 0.1", "show");
		Assert.Contains ("scene: GameLevelScene", screen);
		Assert.DoesNotContain ("DialogLevelLock", screen);
		Assert.NotEqual (11, GameDataController.Instance.currentGameLevel);

		screen = Do ("click LevelButton_10", "wait 0.5", "show");
		Assert.Contains ("scene: GameLevelScene", screen);
		Assert.Contains ("DialogLevelLock(Clone)/window/Content/StarNumText 380 520 \"30\"", screen);

		screen = Do ("click DialogLevelLock(Clone)/window/OK_Button", "wait 1", "show");
		Assert.Contains ("scene: GameLevelScene", screen);
		// The map object found on entry is destroyed, yet the scene is still GameLevelScene.
		Assert.True (map == null);
		Assert.DoesNotContain ("DialogLevelLock", screen);
	}

	[Fact]
	public void J12_KeysCAndAGiveThreeStarsAndCoins ()
	{
		// After both keys, all 80 level scores equal their three-star threshold, and coins go from
		// 100 to 10100.
		Start ("GameLevelScene", "key C", "key A");
		for (int i = 0; i < 80; i++) {
			Assert.Equal (GameDataController.Instance.gameLevelData[i].threeStarCondition, PlayerPrefs.GetInt ("Game_Level_Score" + i));
		}
		Assert.Equal (10100, Prefs.coin);
		Assert.Equal (10100, PlayerPrefs.GetInt ("Game_Coin"));
	}

	[Fact]
	public void J13_LoadingShowsSkinBeansAndTipThenGameScene ()
	{
		// The stored skin picks the ninja sprites for the seven loading beans, which sit 80 apart
		// from x 80 to 560.
		PlayerPrefs.SetInt ("Game_Skins_Type", (int)BeanSkinType.ninja);
		string screen = Start ("TransitionalScene", "wait 1.4", "show");
		Assert.Contains ("scene: TransitionalScene", screen);
		Assert.Contains ("Bean0 80 560 ninja_First0", screen);
		Assert.Contains ("Bean6 560 560 ninja_Seventh0", screen);
		Assert.NotEqual ("", Find<tk2dTextMesh> ("HintText").text);
		// The loading scene is still showing at 1.4 seconds and gives way to GameScene by 1.6.
		Assert.Contains ("scene: GameScene", Do ("wait 0.2", "show"));
	}
}
