// The player's builder of GameScene and the game's prefabs (the part of Unity's scene and prefab files,
// which are not in this repository). Positions are screen pixels, origin bottom-left; gameplay at z 0,
// background z > 0, UI z < 0 (in front of the camera at z -10).
using UnityEngine;

public static class GameScene
{
	// The bean size: the distance between the centres of two touching beans (the collider's diameter).
	public const float BeanSize = 50f;

	public static void Register ()
	{
		Engine.RegisterScene ("GameScene", BuildScene);
		Engine.RegisterAsset ("BeanPrefab", Bean);
		Engine.RegisterAsset ("Fireworks", Fireworks);
		Engine.RegisterAsset ("IceFire", IceFire);
		Engine.RegisterAsset ("TrailRenderer", () => Build.Obj ("TrailRenderer"));
		Engine.RegisterAsset ("AddScoreText", AddScoreText);
		Engine.RegisterAsset ("SpringPhysicMaterial", SpringMaterial);
		Engine.RegisterAsset ("BombEffectPrefab", BombEffect);
		Engine.RegisterAsset ("CapionPrefab", Capion);
		Engine.RegisterAsset ("FirstHintPrefab", FirstHint);
		Engine.RegisterAsset ("BGSprite0", () => Background (0));
		Engine.RegisterAsset ("BGSprite1", () => Background (1));
		Engine.RegisterAsset ("BGSprite2", () => Background (2));
		Engine.RegisterAsset ("GameOverHintPrefab", GameOverHint);
	}

	static void BuildScene ()
	{
		GameController game = Build.Add<GameController> (Build.Camera ());

		// The cluster turns about its centre when hit; angular drag 3 (the scene's own value is not in the
		// files) takes a hit's spin down to e^-3 a second, so it dies down within about two seconds.
		GameObject beans = Build.Obj ("Beans", null, 320, 560);
		Rigidbody body = Build.Add<Rigidbody> (beans);
		body.useGravity = false;
		body.constraints = RigidbodyConstraints.FreezePosition;
		body.angularDrag = 3f;
		Build.Add<BeansCollisionController> (beans);
		Build.Add<Mass> (beans);

		// The arrow turns about the shoot position; its guide (with three dots) points ahead of it.
		tk2dSprite arrow = Build.Sprite ("ArrowSprite", null, 320, 120, "arrow");
		Build.Add<ArrowController> (arrow.gameObject);
		GameObject guide = Build.Obj ("ArrowGuide", arrow.transform, 0, 150);
		Build.Box (guide, 20, 200, BeanSize).isTrigger = true;
		ArrowChildController guideDots = Build.Add<ArrowChildController> (guide);
		guideDots.childArray = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			guideDots.childArray [i] = Build.Sprite ("Dot" + i, guide.transform, 0, -60 + 60 * i, "arrow_dot").gameObject;
		}

		// Over the play area between the shooter and the top wall; a trigger, so flying beans pass it.
		GameObject drag = Build.Obj ("DragButton", null, 320, 510, -5);
		Build.Box (drag, 640, 780).isTrigger = true;
		Build.Add<DragButtonController> (drag).arrowObject = arrow.gameObject;

		// Left, right, top and below the screen (a missed shot comes back): they reach z -100..100, so beans
		// at z 0 touch them and falling beans (z 190) do not.
		float[,] walls = { { -100, 480, 200, 1400 }, { 740, 480, 200, 1400 }, { 320, 1000, 1040, 200 }, { 320, -100, 1040, 200 } };
		for (int i = 0; i < 4; i++) {
			GameObject wall = Build.Obj ("Wall", null, walls [i, 0], walls [i, 1]);
			wall.tag = "wall";
			Build.Box (wall, walls [i, 2], walls [i, 3], 200);
		}

		HeartController heart = Build.Add<HeartController> (Build.Obj ("Heart", null, 0, 0, -2));
		heart.gameController = game;
		heart.hearts = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			tk2dSprite s = Build.Sprite ("Heart" + i, heart.transform, 420 + 38 * i, 160, "heart");
			s.renderer.enabled = false;
			heart.hearts [i] = s.gameObject;
		}

		BlackHoleController holes = Build.Add<BlackHoleController> (Build.Obj ("BlackHole"));
		float[] holeX = { 50, 590, 50, 590, 320 };
		float[] holeY = { 860, 860, 560, 560, 870 };
		holes.blackholes = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			holes.blackholes [i] = Build.Obj ("Hole" + i, holes.transform, holeX [i], holeY [i]);
			for (int j = 0; j < 2; j++) {
				Particles (Build.Obj ("Particle" + j, holes.blackholes [i].transform), 1f);
			}
		}

		SkillController skill = Skills (game);
		BuyBeansController buy = BuyBeans (game, skill);
		skill.buyBeans = buy;
		LevelDataController data = LevelData (game, skill);

		ReadyGoController ready = Build.Add<ReadyGoController> (Build.Obj ("ReadyGo", null, 0, 0, -3));
		ready.readyObject = Build.Sprite ("Ready", ready.transform, -320, 560, "READY").gameObject;
		ready.readyGoClip = Build.Clip ("ready_go");

		tk2dUIItem pause = At (Build.Button ("PauseButton", null, 600, 930, "button_pause", 60, 50), -2);

		game.beansObject = beans;
		game.shootBeanPosObj = Build.Obj ("ShootBeanPos", null, 320, 120);
		game.prepareShootPosObj = Build.Obj ("PrepareShootPos", null, 180, 90);
		game.pauseButton = pause;
		game.iceFirePrefab = Resources.Load ("IceFire") as GameObject;
		game.rendererPrefab = Resources.Load ("TrailRenderer") as GameObject;
		game.heartController = heart;
		game.blackHoleController = holes;
		game.levelDataController = data;
		game.buyBeansController = buy;
		game.bgMusic = Build.Clip ("game_bg_music");
		game.touch_king_clip = Build.Clip ("touch_king");
		game.touch_bean_clip = Build.Clip ("touch_bean");
		game.beans_destoryed_clip = Build.Clip ("beans_destroyed");
		game.beans_bomb_clip = Build.Clip ("beans_bomb");
		game.beans_ice_clip = Build.Clip ("beans_ice");
	}

	// The bottom row: four prop buttons (child 0 the sliced sprite, child 1 the count).
	static SkillController Skills (GameController game)
	{
		SkillController skill = Build.Add<SkillController> (Build.Obj ("Skill", null, 0, 0, -2));
		string[] names = { "Chameleon", "Bomb", "Clear", "Exchange" };
		float[] x = { 400, 480, 560, 250 };
		tk2dUIItem[] buttons = new tk2dUIItem[4];
		tk2dTextMesh[] counts = new tk2dTextMesh[4];
		for (int i = 0; i < 4; i++) {
			buttons [i] = Build.Button (names [i] + "Button", skill.transform, x [i], 50, "button_" + names [i].ToLower (), 70, 70);
			counts [i] = Build.Text (names [i] + "CountText", buttons [i].transform, 25, -25, "0");
		}
		skill.chameleonButton = buttons [0];
		skill.bombButton = buttons [1];
		skill.clearButton = buttons [2];
		skill.exchangeButton = buttons [3];
		skill.chameleonCountText = counts [0];
		skill.bombCountText = counts [1];
		skill.clearCountText = counts [2];
		skill.exchangeCountText = counts [3];
		skill.gameController = game;
		skill.change_props_clip = Build.Clip ("change_props");
		return skill;
	}

	static BuyBeansController BuyBeans (GameController game, SkillController skill)
	{
		BuyBeansController buy = Build.Add<BuyBeansController> (Build.Obj ("BuyBeansHint", null, 320, 480, -7, false));
		// Over the game: it takes the presses outside its buttons, in front of DragButton.
		Build.Box (buy.gameObject, 640, 960).isTrigger = true;
		Transform panel = Build.Sprite ("BuyBeansPanel", buy.transform, 0, 0, "buy_beans_bg").transform;
		buy.buyBeansObject = panel.gameObject;
		buy.hintTitle = Build.Sprite ("HintTitle", panel, 0, 150, "Buy_Beans");
		buy.needCoinText = Build.Text ("NeedCoinText", panel, 60, 40, "0");
		buy.totalCoinText = Build.Text ("TotalCoinText", panel, 60, -20, "0");
		buy.yesButton = Build.Button ("BuyBeansYes", panel, -100, -120, "button_yes");
		buy.noButton = Build.Button ("BuyBeansNo", panel, 100, -120, "button_no");
		buy.shopButton = Build.Button ("BuyBeansShop", panel, 0, -200, "button_shop");
		buy.gameController = game;
		buy.skill = skill;
		buy.buy_bean_clip = Build.Clip ("buy_bean");
		buy.game_again_clip = Build.Clip ("game_again");
		return buy;
	}

	// The top row: level, best score, score and target, the score slider with its star markers, the power
	// slider and its Light button; the bean count by the shooter; the spare-bean score panel.
	static LevelDataController LevelData (GameController game, SkillController skill)
	{
		LevelDataController data = Build.Add<LevelDataController> (Build.Obj ("LevelData", null, 0, 0, -2));
		Transform t = data.transform;
		data.levelText = Build.Text ("LevelText", t, 40, 935, "1");
		data.testMesh = Build.Text ("BestScoreText", t, 40, 910, "0");
		data.scoreText = Build.Text ("ScoreText", t, 150, 935, "0");
		data.targetText = Build.Text ("TargetText", t, 150, 910, "0");
		data.blueSlider = Size (Build.Clipped ("BlueSlider", t, 380, 935, "slider_blue"), 240, 16);
		data.redSlider = Size (Build.Clipped ("RedSlider", t, 380, 910, "slider_red"), 240, 16);
		data.starSpriteArray = new tk2dSprite[3];
		for (int i = 0; i < 3; i++) {
			data.starSpriteArray [i] = Size (Build.Sprite ("Star" + i, t, 380, 935, "star_dark"), 30, 30);
		}
		data.lightObject = Build.Button ("Light", t, 535, 925, "button_light", 50, 40, false).gameObject;
		data.beanCountText = Build.Text ("BeanCountText", t, 80, 40, "0");
		data.showAddScoreObject = Build.Sprite ("ShowAddScore", t, 320, 480, "spare_bean_score", false).gameObject;
		data.beanScoreText = Build.Text ("BeanScoreText", data.showAddScoreObject.transform, 0, 0, "x300");
		data.gameController = game;
		data.skillController = skill;
		data.addScoreClip = Build.Clip ("add_score");
		data.comboClipArray = new AudioClip[] { Build.Clip ("combo0"), Build.Clip ("combo1"), Build.Clip ("combo2") };
		data.change_props_clip = Build.Clip ("change_props");
		return data;
	}

	// Tag "bean": locations 0..5 at the bean size, counter-clockwise from straight up (i + 3 is opposite i).
	static GameObject Bean ()
	{
		GameObject go = Size (Build.Sprite ("BeanPrefab", null, 0, 0, "bean_write0"), BeanSize, BeanSize).gameObject;
		go.tag = "bean";
		Build.Add<SphereCollider> (go).radius = BeanSize / 2;
		BeanController bean = Build.Add<BeanController> (go);
		bean.locationObejectArray = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			double a = (90 + 60 * i) * System.Math.PI / 180;
			bean.locationObejectArray [i] = Build.Obj ("Location" + i, go.transform, (float)System.Math.Round (BeanSize * System.Math.Cos (a), 3), (float)System.Math.Round (BeanSize * System.Math.Sin (a), 3));
		}
		bean.aroundObjectArray = new GameObject[6];
		bean.beanIceObject = Size (Build.Sprite ("Ice", go.transform, 0, 0, "bean_ice", false), BeanSize, BeanSize).gameObject;
		return go;
	}

	static GameObject Fireworks ()
	{
		GameObject go = Build.Obj ("Fireworks");
		Particles (go, 1f);
		Build.Add<BombController> (go);
		return go;
	}

	static GameObject IceFire ()
	{
		GameObject go = Build.Obj ("IceFire");
		Particles (go, 0.8f);
		Build.Add<AutoDestructShuriken> (go);
		return go;
	}

	static GameObject AddScoreText ()
	{
		tk2dTextMesh text = At (Build.Text ("AddScoreText", null, 0, 0, "+100"), -3);
		Build.Add<AddScoreController> (text.gameObject);
		return text.gameObject;
	}

	static PhysicMaterial SpringMaterial ()
	{
		PhysicMaterial spring = new PhysicMaterial ();
		spring.name = "SpringPhysicMaterial";
		spring.bounciness = 1;
		return spring;
	}

	// Two rings turning opposite ways (the first with a spark inside) grow and fade out.
	static GameObject BombEffect ()
	{
		GameObject go = Build.Obj ("BombEffectPrefab");
		BombEffectController con = Build.Add<BombEffectController> (go);
		tk2dSprite ring0 = Build.Sprite ("BombRing0", go.transform, 0, 0, "bomb_ring0");
		ring0.transform.localScale = new Vector3 (0.2f, 0.2f, 1);
		tk2dSprite spark = Build.Sprite ("BombSpark", ring0.transform, 0, 0, "bomb_spark");
		tk2dSprite ring1 = Build.Sprite ("BombRing1", go.transform, 0, 0, "bomb_ring1");
		con.bombObject0 = ring0.gameObject;
		con.bombObject1 = ring1.gameObject;
		Build.Add<BombEffect> (go).childObject = new GameObject[] { ring0.gameObject, spark.gameObject, ring1.gameObject };
		return go;
	}

	// The result screen: Win, Fail and Pause panels (inactive) and the four buttons every panel shares.
	static GameObject Capion ()
	{
		tk2dSprite root = At (Build.Sprite ("CapionPrefab", null, 320, 480, "capion_bg"), -8);
		CapionController c = Build.Add<CapionController> (root.gameObject);
		Transform t = root.transform;
		c.winObject = Build.Obj ("Win", t, 0, 0, 0, false);
		c.failObject = Build.Sprite ("Fail", t, 0, 150, "game_fail", false).gameObject;
		c.pauseObject = Build.Obj ("Pause", t, 0, 0, 0, false);
		c.exitButton = Build.Button ("ExitButton", t, -210, -320, "button_exit", 100, 80);
		c.replayButton = Build.Button ("ReplayButton", t, -70, -320, "button_replay", 100, 80);
		c.shopButton = Build.Button ("ShopButton", t, 70, -320, "button_shop", 100, 80);
		c.shareButton = Build.Button ("ShareButton", t, 210, -320, "button_share", 100, 80);

		Transform win = c.winObject.transform;
		c.starArray = new GameObject[3];
		c.starFireArray = new ParticleSystem[3];
		for (int i = 0; i < 3; i++) {
			c.starArray [i] = Build.Sprite ("Star" + i, win, -120 + 120 * i, 250, "star_big", false).gameObject;
			c.starFireArray [i] = Particles (Build.Obj ("StarFire" + i, win, -120 + 120 * i, 250), 1f);
		}
		c.scoreText = Build.Text ("ScoreText", win, 0, 130, "0");
		c.highScoreText = Build.Text ("HighScoreText", win, 0, 70, "0");
		c.newRecodeObject = Build.Sprite ("NewRecord", win, 160, 130, "new_record").gameObject;
		// Shown 200 px above its place; it slides down when the coins are given.
		c.coinSprite = Build.Sprite ("CoinSprite", win, -30, 190, "coin", false).gameObject;
		c.coinNumberText = Build.Text ("CoinNumberText", c.coinSprite.transform, 60, 0, "0");
		c.nextLevelButton = Build.Button ("NextLevelButton", win, 0, -180, "button_next", 200, 80);

		Transform pause = c.pauseObject.transform;
		c.effectMusicButton = Build.Button ("EffectMusicButton", pause, -90, 80, "button_effect0", 100, 100);
		c.bgMusicButton = Build.Button ("BgMusicButton", pause, 90, 80, "button_bgmusic0", 100, 100);
		c.effectSprite = Build.SlicedOf (c.effectMusicButton);
		c.bgMusicSprite = Build.SlicedOf (c.bgMusicButton);
		c.continueButton = Build.Button ("ContinueButton", pause, 0, -120, "button_continue", 200, 80);

		c.game_win_clip = Build.Clip ("game_win");
		c.game_fail_clip = Build.Clip ("game_fail");
		c.star_clip = Build.Clip ("star");
		c.coin_clip = Build.Clip ("coin");
		return root.gameObject;
	}

	// The first level's hint over the whole screen; a tap closes it once its animation has ended.
	static GameObject FirstHint ()
	{
		tk2dSprite hint = Size (At (Build.Sprite ("FirstHintPrefab", null, 320, 480, "first_hint"), -9), 640, 960);
		Build.Add<FirstHintController> (hint.gameObject);
		Build.Box (hint.gameObject, 640, 960).isTrigger = true;
		Animation anim = Build.Add<Animation> (hint.gameObject);
		anim.length = 1.5f;
		anim.endEvent = "DestoryMySelf";
		return hint.gameObject;
	}

	static GameObject Background (int n)
	{
		tk2dSprite bg = Size (At (Build.Sprite ("BGSprite" + n, null, 320, 480, "game_bg" + n), 50), 640, 960);
		Build.Add<Adaptive> (bg.gameObject);
		return bg.gameObject;
	}

	// The last level's "GAMEOVER": letters that jump one after another, and a close button.
	static GameObject GameOverHint ()
	{
		tk2dSprite root = At (Build.Sprite ("GameOverHintPrefab", null, 320, 480, "game_over_bg"), -9);
		GameOverHintController hint = Build.Add<GameOverHintController> (root.gameObject);
		string letters = "GAMEOVER";
		hint.FontArray = new GameObject[letters.Length];
		for (int i = 0; i < letters.Length; i++) {
			hint.FontArray [i] = Build.Sprite ("Letter" + i, root.transform, -175 + 50 * i, 60, "font_" + letters [i]).gameObject;
		}
		hint.closeButton = Build.Button ("GameOverClose", root.transform, 0, -150, "button_close", 80, 80);
		return root.gameObject;
	}

	static ParticleSystem Particles (GameObject go, float duration)
	{
		ParticleSystem particles = Build.Add<ParticleSystem> (go);
		particles.duration = duration;
		return particles;
	}

	static T Size<T> (T sprite, float w, float h) where T : tk2dBaseSprite
	{
		sprite.size = new Vector2 (w, h);
		return sprite;
	}

	static T At<T> (T c, float z) where T : Component
	{
		Vector3 p = c.transform.position;
		c.transform.position = new Vector3 (p.x, p.y, z);
		return c;
	}
}
