/*
 * Checks the home scene's daily gift against a local time service reached through http_proxy. Each
 * test calls Proxy before Start, so the proxy setting is already in place when the scene starts.
 * Day gives the date strings that the game stores and compares as login dates. Dispose stops the
 * server thread and restores the culture and proxy that a test may have changed.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class GiftTests : GameTest, IDisposable
{
	/// <summary>
	/// Its token is passed to TimeService.Serve and cancelled in Dispose, which xUnit calls after
	/// each test.
	/// </summary>
	readonly CancellationTokenSource server = new CancellationTokenSource ();
	/// <summary>
	/// Captured when the test object is built, before a test changes CurrentCulture, so Dispose can
	/// put it back.
	/// </summary>
	readonly CultureInfo culture = CultureInfo.CurrentCulture;

	/// <summary>
	/// The quoted slashes keep '/' as the separator under any culture, so Day(-1) matches the
	/// game's stored Game_Login_Date format even with zh-CN set.
	/// </summary>
	static string Day (int offset)
	{
		return DateTime.Today.AddDays (offset).ToString ("MM'/'dd'/'yyyy");
	}

	// http_proxy at a free loopback port, with the TimeServer stand-in serving it or not.
	void Proxy (bool serve)
	{
		// Port 0 lets the OS choose a free loopback port. The probe is then stopped so the service
		// can bind to that port.
		TcpListener probe = new TcpListener (IPAddress.Loopback, 0);
		probe.Start ();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop ();
		if (serve) {
			new Thread (() => TimeService.Serve (port, server.Token)) { IsBackground = true }.Start ();
			// Gives the server thread time to start listening before the scene's first request.
			Thread.Sleep (200);
		}
		// Replaces the base constructor's proxy setting. With serve false, nothing listens on this
		// port, so the request fails.
		Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:" + port);
	}

	public void Dispose ()
	{
		server.Cancel ();
		CultureInfo.CurrentCulture = culture;
		Environment.SetEnvironmentVariable ("http_proxy", null);
	}

	[Fact]
	public void J5_NewDayGiftPaysTheStreakSealsGreysAndCloses ()
	{
		// A phone set to Chinese: its short dates are not the time service's MM/dd/yyyy.
		CultureInfo.CurrentCulture = new CultureInfo ("zh-CN");
		Proxy (true);
		// The gift view opens by itself at start. It is closed here so that each day of the loop
		// opens it with GiftButton.
		string s = Start ("HomeScene", "wait 0.2", "show", "click GiftCloseButton");
		Assert.Contains ("audio gift_jump", s);
		Assert.True (Find<Animation> ("GiftButton").isPlaying);
		// The trailing newline makes this match log_reward exactly, not log_reward1.
		Assert.Contains ("GiftView/GiveButton/Sprite 320 230 log_reward\n", s);
		// Coin reward by day. Days 2, 3 and 4 pay 0 coins and give one chameleon, one bomb and one
		// clear prop instead.
		int[] coins = { 20, 40, 0, 0, 0, 80, 100 };
		for (int day = 0; day < 7; day++) {
			if (day > 0) {
				// Setting the login date to yesterday makes the next open count as the next day of
				// the streak.
				Prefs.login_Date = Day (-1);
			}
			int coin = Prefs.coin, chameleon = Prefs.props_chameleonCount, bomb = Prefs.props_bombCount, clear = Prefs.props_clearCount;
			s = Do ("click GiftButton", "wait 0.1", "show");
			Assert.Contains ("GiftView/GiveButton/Sprite 320 230 log_reward\n", s);
			Assert.DoesNotContain ("Seal" + day, s);
			Assert.Equal (day > 0, s.Contains ("Seal" + (day - 1)));
			s = Do ("click GiveButton", "show");
			Assert.Contains ("GiftView/Seal" + day + " ", s);
			Assert.Contains ("GiftView/GiveButton/Sprite 320 230 log_reward1 color 0.5,0.5,0.5,1", s);
			// Comparing arrays checks all four counters in one assertion against the counts
			// snapshot taken before the claim.
			Assert.Equal (new int[] { coin + coins[day], chameleon + (day == 2 ? 1 : 0), bomb + (day == 3 ? 1 : 0), clear + (day == 4 ? 1 : 0) },
				new int[] { Prefs.coin, Prefs.props_chameleonCount, Prefs.props_bombCount, Prefs.props_clearCount });
			Assert.Equal (Day (0), PlayerPrefs.GetString ("Game_Login_Date"));
			Assert.DoesNotContain ("GiftView", Do ("wait 0.6", "show"));
		}
		// After seven claims the streak count is back to 0.
		Assert.Equal (0, PlayerPrefs.GetInt ("Game_Gift_Times"));
		Assert.DoesNotContain ("gift_jump", Do ("wait 6", "show"));
	}

	[Fact]
	public void J5_SameDayIsDisabledAndAMissedDayRestartsTheStreak ()
	{
		Proxy (true);
		// Today's date with three claims means today's gift is already taken: Seal0 to Seal2 show,
		// the button is grey, and the coins stay at 100.
		PlayerPrefs.SetString ("Game_Login_Date", Day (0));
		PlayerPrefs.SetInt ("Game_Gift_Times", 3);
		string s = Start ("HomeScene", "wait 0.2", "show");
		Assert.DoesNotContain ("gift_jump", s);
		Assert.DoesNotContain ("GiftView", s);
		s = Do ("click GiftButton", "wait 0.1", "click GiveButton", "show");
		Assert.Contains ("GiftView/GiveButton/Sprite 320 230 log_reward1 color 0.5,0.5,0.5,1", s);
		Assert.Contains ("GiftView/Seal2 ", s);
		Assert.DoesNotContain ("Seal3", s);
		Assert.Equal (100, Prefs.coin);

		// A login three days back breaks the streak. The seals are gone, and the next claim pays
		// day 0's 20 coins (100 to 120) and sets the count to 1.
		Prefs.login_Date = Day (-3);
		s = Do ("click GiftCloseButton", "click GiftButton", "wait 0.1", "show");
		Assert.Contains ("GiftView/GiveButton/Sprite 320 230 log_reward\n", s);
		Assert.DoesNotContain ("Seal", s);
		Do ("click GiveButton");
		Assert.Equal (120, Prefs.coin);
		Assert.Equal (1, PlayerPrefs.GetInt ("Game_Gift_Times"));
	}

	[Fact]
	public void J5_NoNetworkShowsTheErrorHintWithItsOkButton ()
	{
		Proxy (false);
		string s = Start ("HomeScene", "wait 0.2", "show");
		Assert.DoesNotContain ("gift_jump", s);
		Assert.DoesNotContain ("ConnectHint", s);
		s = Do ("click GiftButton", "wait 0.1", "show");
		Assert.Contains ("ConnectHint/HintText 320 520 \"网络异常，请检查您的网络\"", s);
		Assert.Contains ("ConnectHint/ConnectOKButton/Sprite", s);
		Assert.DoesNotContain ("GiftView", s);
		Assert.DoesNotContain ("ConnectHint", Do ("click ConnectOKButton", "show"));
	}
}
