// J14 level start, J15 aim and shoot, J16 match and drop, J17 score, stars, power, J19 ice and stone, J20 add beans.
using System.Collections;
using UnityEngine;
using Xunit;

public class GameSceneTests : GameTest
{
	static int Count (IEnumerable objects, System.Predicate<BeanController> match)
	{
		int n = 0;
		foreach (GameObject b in objects) {
			if (match (b.GetComponent<BeanController> ())) {
				n++;
			}
		}
		return n;
	}

	[Fact]
	public void J14_LevelStartShowsClusterTextsHintAndReadyGo ()
	{
		string screen = Play (0, 1, "wait 0.3", "show");
		Assert.Equal (7, Game.beansArray.Count);
		Assert.Equal (1, Count (Game.beansArray, c => c.beanTag == 0 && c.transform.position == new Vector3 (320, 560, 0)));
		Assert.Equal (6, Count (Game.beansArray, c => c.beanTag >= 1 && c.beanTag <= 3
			&& Mathf.Abs (Vector3.Distance (c.transform.position, new Vector3 (320, 560, 0)) - 50) < 0.01f));
		foreach (string s in new string[] { "BGSprite0(Clone) 320 480 game_bg0", "LevelText 40 935 \"1\"", "BestScoreText 40 910 \"0\"",
			"ScoreText 150 935 \"0\"", "TargetText 150 910 \"400\"", "BeanCountText 80 40 \"13\"", "Star0 298 935 star_dark",
			"Star1 405 935 star_dark", "Star2 485 935 star_dark", "FirstHintPrefab(Clone) 320 480 first_hint",
			"ReadyGo/Ready 262 560 READY", "audio game_bg_music volume 0.4", "audio ready_go volume 0.8" }) {
			Assert.Contains (s, screen);
		}
		Assert.Equal (0f, Find<LevelDataController> ("LevelData").redSlider.clipTopRight.x);

		// A tap before the hint's animation ends neither closes it nor shoots; GO follows READY.
		screen = Do ("wait 0.3", "mouse down 320 480", "mouse up 320 480", "show");
		Assert.Contains ("FirstHintPrefab(Clone)", screen);
		Assert.Contains ("560 GO", screen);
		Assert.Contains ("BeanCountText 80 40 \"13\"", screen);
		screen = Do ("wait 1", "mouse down 320 480", "mouse up 320 480", "show");
		Assert.DoesNotContain ("FirstHintPrefab", screen);
		Assert.DoesNotContain ("ReadyGo", screen);
	}

	[Fact]
	public void J14_LevelDataSetsBackgroundHeartsStonesAndIce ()
	{
		string screen = Play (23, 1, "wait 0.1", "show");
		Assert.Contains ("BGSprite2(Clone) 320 480 game_bg2", screen);
		Assert.Equal (19, Game.beansArray.Count);
		Assert.Equal (0, Count (Game.beansArray, c => c.beanTag > 4));
		for (int i = 0; i < 6; i++) {
			Assert.Contains ("Heart/show " + (420 + 38 * i) + " 160 heart", screen);
		}

		screen = Play (61, 1, "wait 0.1", "show");
		Assert.Contains ("BGSprite1(Clone) 320 480 game_bg1", screen);
		Assert.DoesNotContain ("Heart/", screen);
		Assert.Equal (61, Game.beansArray.Count);
		Assert.Equal (2, Count (Game.beansArray, c => c.beanTag == 10 && c.GetComponent<tk2dSprite> ().CurrentSpriteName == "bean_stone"));
		Assert.Equal (2, Count (Game.beansArray, c => c.beanAttribute == BeanAttribute.ICE && c.beanIceObject.activeSelf && c.beanTag <= 6));
		Assert.Equal (2, CountOf (screen, "/Ice "));
	}

	[Fact]
	public void J15_AimTurnsArrowShotSnapsBouncesDropsAfterSixWallsAndHitsAGapOnce ()
	{
		Play (1, 1, "wait 2", "mouse down 170 270");
		Transform arrow = GameObject.Find ("ArrowSprite").transform;
		Assert.Equal (45f, arrow.rotation.eulerAngles.z, 2);
		Do ("mouse drag 470 270");
		Assert.Equal (315f, arrow.rotation.eulerAngles.z, 2);

		// Straight up: it lands under the bottom bean (a blue one: no match) and the next bean moves up.
		GameObject shot = Game.newShootBean;
		GameObject next = Game.prepareShootBean;
		string screen = Do ("mouse drag 320 400", "mouse up 320 400", "wait 0.5", "show");
		Assert.Equal (8, Game.beansArray.Count);
		Assert.Same (shot, BeanAt (320, 460));
		Assert.Equal (new Vector3 (320, 460, 0), shot.transform.position);
		Assert.Same (Game.beansObject.transform, shot.transform.parent);
		Assert.Contains ("BeanCountText 80 40 \"12\"", screen);
		Assert.Contains ("ScoreText 150 935 \"0\"", screen);
		Assert.Contains ("ArrowSprite 320 120 arrow color 0,1,1,1", screen);
		Assert.Same (next, Game.newShootBean);
		Assert.Equal (new Vector3 (320, 120, 0), next.transform.position);
		Assert.Equal (new Vector3 (180, 90, 0), Game.prepareShootBean.transform.position);

		// Nearly level to the right: it bounces between the side walls and falls at the sixth hit.
		shot = Game.newShootBean;
		Do ("mouse down 640 121", "mouse up 640 121", "wait 0.5");
		Assert.True (shot.rigidbody.velocity.x < 0 && shot.transform.position.x < 320);
		screen = Do ("wait 2.6", "show");
		Assert.Equal (190f, shot.transform.position.z);
		Assert.True (shot.rigidbody.velocity.y < 0);
		Assert.Equal (8, Game.beansArray.Count);
		Assert.Contains ("BeanCountText 80 40 \"11\"", screen);
		Assert.NotSame (shot, Game.newShootBean);
		Assert.Equal (new Vector3 (320, 120, 0), Game.newShootBean.transform.position);
		Assert.Equal (ShootStat.able, Game.shootStat);

		// Seed 3: with the bottom bean bombed away, a shot straight up meets the king and both beans beside
		// the gap at once (none of its colour): one hit, placed in the gap, one bean loaded.
		Play (1, 3, "wait 2", "click BombButton");
		Shoot (320, 700);
		string hit = Do ("mouse down 320 700", "mouse up 320 700", "wait 0.4", "show");
		screen = Do ("wait 0.6", "show");
		Assert.Equal (1, CountOf (hit, "audio touch_bean"));
		Assert.Equal (7, Game.beansArray.Count);
		Assert.Equal (new Vector3 (320, 510, 0), BeanAt (320, 510).transform.position);
		Assert.Equal (1, CountOf (screen, "BeanPrefab(Clone) 320 120 "));
		Assert.Contains ("BeanCountText 80 40 \"11\"", screen);
		Assert.DoesNotContain ("Exception", hit + screen);
	}

	// Level 6 with seed 1: a green shot joins six green beans; three beans above them hang on them only.
	void GreenMatchOnLevel6 ()
	{
		Play (5, 1, "wait 2");
		Assert.Equal (1, Game.newShootBean.GetComponent<BeanController> ().beanTag);
	}

	[Fact]
	public void J16_MatchRemovesGroupDropsCutOffBeansAndLoadsNext ()
	{
		GreenMatchOnLevel6 ();
		GameObject[] green = { BeanAt (320, 610), BeanAt (276.7f, 585), BeanAt (363.3f, 635), BeanAt (233.4f, 560), BeanAt (233.4f, 510), BeanAt (276.7f, 485) };
		GameObject[] cut = { BeanAt (320, 660), BeanAt (276.7f, 635), BeanAt (233.4f, 610) };
		Assert.All (green, b => Assert.True (b != null && b.GetComponent<BeanController> ().beanTag == 1));
		GameObject next = Game.prepareShootBean;
		Shoot (277, 485);
		Assert.All (green, b => Assert.True (b == null));
		Assert.Equal (19 + 1 - 7 - 3, Game.beansArray.Count);
		Assert.Equal (7, Fireworks ());
		foreach (GameObject b in cut) {
			Assert.False (Game.beansArray.Contains (b));
			Assert.Null (b.transform.parent);
			Assert.Equal (190f, b.transform.position.z);
			Assert.True (b.rigidbody.velocity.y < 0);
		}
		Assert.Same (next, Game.newShootBean);
		Assert.Equal (ShootStat.able, Game.shootStat);

		Do ("wait 6");
		Assert.All (cut, b => Assert.True (b == null));
	}

	// The explosions are put on the cluster.
	static int Fireworks ()
	{
		Transform beans = Game.beansObject.transform;
		int n = 0;
		for (int i = 0; i < beans.childCount; i++) {
			if (beans.GetChild (i).name == "Fireworks(Clone)") {
				n++;
			}
		}
		return n;
	}

	[Fact]
	public void J17_ScoreLightsStarsAndPowerThenLightLoadsClearBean ()
	{
		Prefs.SetPower (295);
		GreenMatchOnLevel6 ();
		LevelDataController data = Find<LevelDataController> ("LevelData");
		Assert.Equal (295f / 300, data.redSlider.clipTopRight.x, 4);
		Assert.DoesNotContain ("Light", Player.Show ());

		// Seven removed (100, 100, 100, 200, 300, 400, 500) and three dropped (100 each): one star of 1350/3200/4100.
		Shoot (277, 485);
		string screen = Do ("show");
		Assert.Contains ("ScoreText 150 935 \"2000\"", screen);
		Assert.Equal (2000f / 4100, data.blueSlider.clipTopRight.x, 4);
		Assert.Contains ("Star0 324 935 star0", screen);
		Assert.Contains ("Star1 432 935 star_dark", screen);
		Assert.Contains ("Star2 485 935 star_dark", screen);
		Assert.Equal (300, Prefs.power);
		Assert.Equal (300, PlayerPrefs.GetInt ("Game_Power"));
		Assert.Equal (1f, data.redSlider.clipTopRight.x);
		Assert.Contains ("LevelData/Light/Sprite", screen);

		screen = Do ("click Light", "show");
		Assert.Equal (9, Game.newShootBean.GetComponent<BeanController> ().beanTag);
		Assert.Contains ("BeanPrefab(Clone) 320 120 bean_clear", screen);
		Assert.DoesNotContain ("LevelData/Light", screen);
		Assert.Equal (0, Prefs.power);
		Assert.Equal (0f, data.redSlider.clipTopRight.x);
	}

	[Fact]
	public void J19_IceThawsInsteadOfBreakingAndStonesStay ()
	{
		// Level 35, seed 47: a shot under a group of seven, one of them iced.
		Play (34, 47, "wait 2");
		GameObject ice = BeanAt (363.3f, 485);
		Assert.Equal (BeanAttribute.ICE, ice.GetComponent<BeanController> ().beanAttribute);
		string screen = Do ("mouse down 320 300", "mouse up 320 300", "wait 0.5", "show");
		Assert.Same (ice, BeanAt (363.3f, 485));
		Assert.Equal (BeanAttribute.NORMAL, ice.GetComponent<BeanController> ().beanAttribute);
		Assert.False (ice.GetComponent<BeanController> ().beanIceObject.activeSelf);
		Assert.NotNull (GameObject.Find ("IceFire(Clone)"));
		Assert.Contains ("audio beans_ice volume 0.8", screen);
		Assert.Equal (37 + 1 - 7, Game.beansArray.Count);
		Assert.Contains ("ScoreText 150 935 \"1300\"", screen);

		// Level 32, seed 275: a group of four next to a stone; the stone stays.
		Play (31, 275, "wait 2");
		GameObject stone = BeanAt (363.3f, 435);
		Assert.Equal (10, stone.GetComponent<BeanController> ().beanTag);
		screen = Shoot (320, 300) + Do ("show");
		Assert.Null (BeanAt (320, 410));
		Assert.Same (stone, BeanAt (363.3f, 435));
		Assert.Equal (37 + 1 - 5, Game.beansArray.Count);
		Assert.Contains ("ScoreText 150 935 \"800\"", screen);
	}

	[Fact]
	public void J20_MissesHideHeartsThenBlackHolesAddBeans ()
	{
		// Level 69: 61 beans, three hearts, four black holes; seed 1 gives three shots that match nothing.
		Play (68, 1, "wait 2");
		HeartController heart = Find<HeartController> ("Heart");
		Shoot (320, 300);
		Assert.Equal ("hide", heart.hearts [2].name);
		Assert.Equal ("show", heart.hearts [1].name);
		Do ("mouse down 150 300", "mouse up 150 300", "wait 0.6");
		Shoot (490, 300);
		Assert.Equal ("hide", heart.hearts [0].name);
		Assert.Equal (Vector3.zero, heart.hearts [2].transform.localScale);
		int holes = 0;
		foreach (GameObject hole in Find<BlackHoleController> ("BlackHole").blackholes) {
			holes += hole.transform.GetChild (0).particleSystem.renderer.enabled ? 1 : 0;
		}
		Assert.Equal (4, holes);
		Assert.Equal (ShootStat.disable, Game.shootStat);

		Do ("wait 1.5");
		Assert.Equal (61 + 3 + 4, Game.beansArray.Count);
		Assert.Equal ("0", Find<LevelDataController> ("LevelData").scoreText.text);
		for (int i = 0; i < 3; i++) {
			Assert.Equal ("show", heart.hearts [i].name);
			Assert.Equal (Vector3.one, heart.hearts [i].transform.localScale);
		}
		Assert.Equal (ShootStat.able, Game.shootStat);
		Assert.Equal (new Vector3 (320, 120, 0), Game.newShootBean.transform.position);
		// Beans that hit the turning cluster sit on its grid: k*25*sqrt(3), m*25 with k+m even.
		foreach (GameObject b in Game.beansArray) {
			Vector3 p = b.transform.localPosition;
			float k = p.x / (25 * Mathf.Sqrt (3)), m = p.y / 25;
			Assert.True (Mathf.Abs (k - Mathf.Round (k)) < 0.01f && Mathf.Abs (m - Mathf.Round (m)) < 0.01f && (Mathf.Round (k) + Mathf.Round (m)) % 2 == 0, p.ToString ());
		}
	}

	// A shot that matched nothing leaves its pair LINKED and a match leaves every bean LINKED: groups still form.
	[Fact]
	public void J16_ThirdGreenJoiningAGreenPairRemovesThem ()
	{
		// Level 2, seed 3: the bottom bean and the next two shots are green; its side neighbours are not.
		Play (1, 3, "wait 2");
		Shoot (320, 300);
		Shoot (320, 300);
		Assert.Equal (7 + 2 - 3, Game.beansArray.Count);
		Assert.Equal ("300", Find<LevelDataController> ("LevelData").scoreText.text);
	}
}
