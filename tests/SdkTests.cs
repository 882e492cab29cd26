/*
 * Checks the game's SDK layer by driving scripted player commands through GameTest's Start and Do
 * and reading the returned output or the shared log for the Android bridge lines each SDK call
 * writes. It also checks the defaults a first run writes to PlayerPrefs, and the invite code's
 * format. NewRun simulates a restart: it builds a fresh engine, hooks it back to this test's log
 * and loads prefs from a file, so values one run saves are read by the next run that uses the same
 * file.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SdkTests : GameTest
{
	/// <summary>
	/// Prefix of every logged call on the Android activity object; the agent prefix below is for
	/// the analytics class.
	/// </summary>
	const string Bridge = "AndroidJava: com.unity3d.player.UnityPlayer.currentActivity.";
	const string Agent = "AndroidJava: com.umeng.analytics.game.UMGameAgent.";

	// A second player run: GameTest's fresh engine and singletons (the nested class runs its constructor).
	class NextRun : GameTest
	{
	}

	/// <summary>
	/// The new run comes first, so the log hook and the loaded prefs are set on the fresh engine
	/// and not on the one it replaces.
	/// </summary>
	void NewRun (string prefsFile)
	{
		new NextRun ();
		// Sends the new engine's output to this test's log, so Start and Do keep returning it.
		Engine.Log = s => log.AppendLine (s);
		PlayerPrefs.Load (prefsFile);
		Player.PrefsFile = prefsFile;
	}

	[Fact]
	public void J2_SdkInitPauseResumeAndQuitReachTheAndroidBridge ()
	{
		string start = Start ("BeforeScene", "wait 0.1");
		Assert.Contains (Agent + "init(com.unity3d.player.UnityPlayer.currentActivity)", start);
		Assert.Contains (Agent + "onResume(com.unity3d.player.UnityPlayer.currentActivity, YOUR_UMENG_APP_KEY, null)", start);
		Assert.Contains (Bridge + "initShare(YOUR_UMENG_APP_KEY, 分享标题, 分享内容, http://www.baidu.com, true, true, true)", start);
		// The engine may report "not paused" before any pause, as Unity does at start.
		Assert.DoesNotContain ("onPause", Do ("app resume"));
		Assert.Contains (Agent + "onPause(", Do ("app pause"));
		// Resuming after a pause reports onResume only; it must not also fire a pause.
		string resume = Do ("app resume");
		Assert.Contains (Agent + "onResume(", resume);
		Assert.DoesNotContain ("onPause", resume);
		Assert.Contains (Agent + "onPause(", Do ("app pause"));
		Assert.Contains (Agent + "onKillProcess(com.unity3d.player.UnityPlayer.currentActivity)", Do ("quit"));
	}

	[Fact]
	public void J34_FeedbackAndSswCallsReachTheAndroidBridgeWithTheirArguments ()
	{
		Start ("BeforeScene", "wait 0.1");
		// These calls bypass Do, so their bridge lines are read from the whole log below.
		EasySDK.CallFeedBack ();
		SSWPlatform.InitSSW ("app7", "secret7");
		SSWPlatform.ReportScore ("1200");
		SSWPlatform.ShowRank ();
		SSWPlatform.ShowRank (true);
		// Each ShowRank overload keeps its own argument list: none, one bool, or a bool and a
		// string.
		SSWPlatform.ShowRank (false, "week");
		string s = log.ToString ();
		Assert.Contains (Bridge + "ShowFeedback()", s);
		Assert.Contains (Bridge + "SSWInit(app7, secret7)", s);
		Assert.Contains (Bridge + "SSWUpdateScore(1200)", s);
		Assert.Contains (Bridge + "SSWShowRank()", s);
		Assert.Contains (Bridge + "SSWShowRank(true)", s);
		Assert.Contains (Bridge + "SSWShowRank(false, week)", s);
	}

	[Fact]
	public void J35_FirstRunDefaults ()
	{
		// Waiting 6 seconds lets BeforeScene go on to HomeScene.
		string s = Start ("BeforeScene", "wait 6", "show");
		Assert.Contains ("scene: HomeScene", s);
		Assert.Contains ("BgMusicButton/Sprite 70 70 musicOn", s);
		Assert.Contains ("EffectButton/Sprite 180 70 soundEffectOn", s);
		Assert.Equal (80, GameDataController.Instance.gameLevelData.Count);
		Assert.Equal (80, Prefs.level_Score.Length);
		// Order: coins 100, then exchange, chameleon, bomb and clear counts at 5 each, bomb grade
		// 1, clear grade 0.
		Assert.Equal (new int[] { 100, 5, 5, 5, 5, 1, 0 }, new int[] { PlayerPrefs.GetInt ("Game_Coin"),
			PlayerPrefs.GetInt ("Game_Props_ExchangeCount"), PlayerPrefs.GetInt ("Game_Props_ChameleonCount"),
			PlayerPrefs.GetInt ("Game_Props_BombCount"), PlayerPrefs.GetInt ("Game_Props_ClearCount"),
			PlayerPrefs.GetInt ("Game_Props_BombGrade"), PlayerPrefs.GetInt ("Game_Props_ClearGrade") });
		Assert.Equal ((int)BeanSkinType.bean, PlayerPrefs.GetInt ("Game_Skins_Type"));
		Assert.Equal ("true", PlayerPrefs.GetString ("Game_Skins_Bean"));
		Assert.Equal ((int)AudioState.turnOn, PlayerPrefs.GetInt ("Game_BGMusicState"));
		// The quoted slashes keep '/' whatever the culture's date separator is, so yesterday's
		// date is written as month/day/year.
		Assert.Equal (DateTime.Today.AddDays (-1).ToString ("MM'/'dd'/'yyyy"), PlayerPrefs.GetString ("Game_Login_Date"));
	}

	[Fact]
	public void J35_EveryChangeAndTheInviteCodeAreKeptAcrossRuns ()
	{
		// A temp prefs file lets three runs share saved state; the finally block resets the player
		// and deletes the file.
		string file = Path.GetTempFileName ();
		try {
			NewRun (file);
			Start ("HomeScene", "click BgMusicButton", "click EffectButton", "click PlayButton", "wait 0.1", "key A", "key C",
				"click ShopButton", "click BuyBombButton",
				"click UpdateTabButton", "click UpdateClearButton", "click SkinTabButton", "click NinjaSkinButton", "click NinjaSkinButton", "quit");
			NewRun (file);
			// Captures the six quoted digits after InviteCodeText and its two numbers; a third run
			// further down must show the same code.
			string code = Regex.Match (Start ("InviteScene", "wait 0.1", "show", "quit"), "InviteCodeText \\d+ \\d+ \"(\\d{6})\"").Groups[1].Value;
			Assert.NotEqual ("", code);
			Assert.Equal ("false", Prefs.isFirstHome);
			Assert.Equal (AudioState.turnOff, Prefs.bgMusicState);
			Assert.Equal (AudioState.turnOff, Prefs.soundEffectState);
			// 100 start + 10000 from key A - 70 bomb - 100 first clear upgrade - 600 ninja skin =
			// 9330; the second ninja press only equips the skin.
			Assert.Equal (100 + 10000 - 70 - 100 - 600, Prefs.coin);
			Assert.Equal (6, Prefs.props_bombCount);
			Assert.Equal (1, Prefs.props_clearGrade);
			Assert.Equal ("true", Prefs.skins_ninja);
			Assert.Equal (BeanSkinType.ninja, Prefs.beanSkinType);
			Assert.Equal (GameDataController.Instance.gameLevelData[79].threeStarCondition, Prefs.level_Score[79]);
			NewRun (file);
			Assert.Contains ("\"" + code + "\"", Start ("InviteScene", "wait 0.1", "show"));
		} finally {
			// Clears the file path so later tests don't use the deleted file.
			Player.PrefsFile = null;
			File.Delete (file);
		}
	}

	[Fact]
	public void J36_InviteCodeLogsTenRandomSixDigitCodes ()
	{
		new InviteCode ();
		// AppendLine may end each line with "\r\n"; splitting on '\n' leaves a trailing '\r',
		// which is trimmed before matching.
		string[] lines = log.ToString ().Trim ().Split ('\n');
		Assert.Equal (10, lines.Length);
		Assert.All (lines, l => Assert.Matches ("^\\d{6}$", l.Trim ()));
		// More than one distinct value shows the codes are not one repeated code.
		Assert.True (new System.Collections.Generic.HashSet<string> (lines).Count > 1);
	}
}
