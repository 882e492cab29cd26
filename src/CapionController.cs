/*
 * Drives the end-of-level and pause panel, which holds three child panels (win, fail and pause);
 * each entry point shows one of them and hides the other two. Win looks up the current level's
 * star thresholds, grants the coin reward for the highest tier reached and starts the star reveal
 * coroutine. Pause freezes game time, and the buttons that leave the panel or the scene set
 * Time.timeScale back to 1 first. Button handlers are attached in OnEnable and removed in
 * OnDisable, so they never stack.
 */
using UnityEngine;
using System.Collections;

public class CapionController : MonoBehaviour {

	public GameObject winObject;
	public GameObject failObject;
	public GameObject pauseObject;
	private GameObject storeObject;
	
	public tk2dUIItem exitButton;
	public tk2dUIItem replayButton;
	public tk2dUIItem shopButton;
	
	public tk2dUIItem shareButton;
	
	//win
	public GameObject[] starArray;
	public ParticleSystem[] starFireArray;
	public tk2dTextMesh scoreText;
	public tk2dTextMesh highScoreText;
	public tk2dUIItem nextLevelButton;
	public GameObject newRecodeObject;
	public GameObject coinSprite;
	public tk2dTextMesh coinNumberText;
	
	public tk2dUIItem effectMusicButton;
	public tk2dUIItem bgMusicButton;
	public tk2dUIItem continueButton;
	public tk2dSlicedSprite bgMusicSprite;
	public tk2dSlicedSprite effectSprite;
	
	//audio
	public AudioClip game_win_clip;
	public AudioClip game_fail_clip;
	public AudioClip star_clip;
	public AudioClip coin_clip;
	
	void Awake () {
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable () {
		exitButton.OnClick += ExitEvent;
		replayButton.OnClick += ReplayEvent;
		shopButton.OnClick += ShopEvent;
		nextLevelButton.OnClick += NextLevelEvent;
		effectMusicButton.OnClick += effectMusicEvent;
		bgMusicButton.OnClick += bgMusicEvent;
		continueButton.OnClick += ContinueEvent;
		shareButton.OnClick += ShareEvent;
	}
	void OnDisable () {
		exitButton.OnClick -= ExitEvent;
		replayButton.OnClick -= ReplayEvent;
		shopButton.OnClick -= ShopEvent;
		nextLevelButton.OnClick -= NextLevelEvent;
		effectMusicButton.OnClick -= effectMusicEvent;
		bgMusicButton.OnClick -= bgMusicEvent;
		continueButton.OnClick -= ContinueEvent;
		shareButton.OnClick -= ShareEvent;
	}

     void ShareEvent () {
		// Passes a fixed share message and title to EasySDK.
		EasySDK.CallShare("#豆兵传奇—拯救泡泡女神#颠覆传统的消除游戏，挑战前所未有的关卡体验，你想要来一发吗？快来加入我们吧！", "豆兵传奇 — 拯救泡泡女神");
	}
	
	//win
	public void Win (int temp_score, bool isNewRecord) {
		EffectMusicController.Instance.Play(game_win_clip);
		
		// Level data is indexed by currentGameLevel, which must be a valid index into
		// gameLevelData.
		GameLevelData temp_data = GameDataController.Instance.gameLevelData[GameDataController.Instance.currentGameLevel];
		failObject.SetActive(false);
		pauseObject.SetActive(false);
		winObject.SetActive(true);
		// The last level has no next level, so its button is hidden.
		if (GameDataController.Instance.currentGameLevel == (GameDataController.Instance.gameLevelData.Count - 1)) {
			nextLevelButton.gameObject.SetActive(false);
		}
		
		scoreText.text = temp_score.ToString();
		scoreText.Commit();
		
		// Shows the stored best score for this level, not the score just made.
		highScoreText.text = PlayerPrefsController.Instance.level_Score[GameDataController.Instance.currentGameLevel].ToString();
		highScoreText.Commit();
		
		Debug.Log("isNewRecord" + isNewRecord);
		newRecodeObject.SetActive(isNewRecord);
		// Tiers are checked from the top down, so a score earns only the highest tier's coins.
		// With thresholds of 1000, 2000 and 3000, a score of 2500 gets giveCoinByTwoStar and two
		// stars. A score below oneStarCondition gets no coins and no star animation.
		if (temp_score >= temp_data.threeStarCondition) {
			int coin = temp_data.giveCoinByThreeStar;
			PlayerPrefsController.Instance.AddCoin(coin);
			StartCoroutine (StarAnimation(3, coin));
		} else if (temp_score >= temp_data.twoStarCondition && temp_score < temp_data.threeStarCondition) {
			int coin = temp_data.giveCoinByTwoStar;
			PlayerPrefsController.Instance.AddCoin(coin);
			StartCoroutine (StarAnimation(2,coin));
		} else if (temp_score >= temp_data.oneStarCondition && temp_score < temp_data.twoStarCondition) {
			int coin = temp_data.giveCoinByOneStar;
			PlayerPrefsController.Instance.AddCoin(coin);
			StartCoroutine (StarAnimation(1, coin));
		}
		
	}
	
	public void Fail () {
		EffectMusicController.Instance.Play(game_fail_clip);
		pauseObject.SetActive(false);
		winObject.SetActive(false);
		failObject.SetActive(true);
	}
	
	public void Pause () {
		winObject.SetActive(false);
		failObject.SetActive(false);
		pauseObject.SetActive(true);
		CheckMusicSprite();
		// With the time scale at 0, scaled timers and physics stop until a button sets it back.
		Time.timeScale = 0;
	}
	void ExitEvent () {
		EffectMusicController.Instance.PlayButtonAudio();
		// Time scale is restored before loading, or the next scene would start frozen.
		Time.timeScale = 1;
		Application.LoadLevel("GameLevelScene");
	}
	void ReplayEvent () {
		EffectMusicController.Instance.PlayButtonAudio();
		Time.timeScale = 1;
		Application.LoadLevel("TransitionalScene");
	}
	void ShopEvent () {
		EffectMusicController.Instance.PlayButtonAudio();
		if (storeObject == null) {
			GameObject prefab = Resources.Load("StoreObject") as GameObject;
			storeObject = Instantiate(prefab,prefab.transform.position,Quaternion.identity) as GameObject;
		}
		storeObject.GetComponent<ShopController>().ShowCoinCountText();
		storeObject.SetActive(true);
	}
	
	void NextLevelEvent () {
		EffectMusicController.Instance.PlayButtonAudio();
		
		// Advances the level before the unlock check and steps it back if the level is still
		// locked, so currentGameLevel keeps pointing at a playable level.
		GameDataController.Instance.currentGameLevel ++;
		if (PlayerPrefsController.Instance.CheckUnLockByStars(GameDataController.Instance.currentGameLevel)) {//星星数量是否足够 判断是否能玩当前关卡
			Application.LoadLevel("TransitionalScene");
		}else{
			DialogManager.Instance.OpenDialog(DialogManager.eDialog.Levellock, 1f, -40f);
			GameDataController.Instance.currentGameLevel --;
		}
	}
	
	void effectMusicEvent () {
		EffectMusicController.Instance.PlayButtonAudio();
		PlayerPrefsController.Instance.ChangeSoundEffectState();
		CheckMusicSprite();
	}

	void bgMusicEvent () {
		EffectMusicController.Instance.PlayButtonAudio();
		PlayerPrefsController.Instance.ChangeBgMusicState();
		CheckMusicSprite();
	}
	
	void CheckMusicSprite () {
		// Sprites whose names end in 0 are shown when the stored state is 0, and those ending in 1
		// otherwise.
		if ((int)PlayerPrefsController.Instance.soundEffectState == 0) {
			effectSprite.spriteId = effectSprite.GetSpriteIdByName("button_effect0");
		}else{
			effectSprite.spriteId = effectSprite.GetSpriteIdByName("button_effect1");
		}

		if ((int)PlayerPrefsController.Instance.bgMusicState == 0) {
			bgMusicSprite.spriteId = bgMusicSprite.GetSpriteIdByName("button_bgmusic0");
		}else{
			bgMusicSprite.spriteId = bgMusicSprite.GetSpriteIdByName("button_bgmusic1");
		}
	}
	
	void ContinueEvent () {
		EffectMusicController.Instance.PlayButtonAudio();
		pauseObject.SetActive(false);
		// Hides the whole controller object, not only the pause panel, and resumes time.
		gameObject.SetActive(false);
		Time.timeScale = 1;
	}
	
	/// <summary>
	/// Reveals the stars one by one, half a second apart. Each starts three times larger and
	/// shrinks to normal over a second, with its sound and particle burst. starArray and
	/// starFireArray need at least temp_count entries, which can be up to three. After the last
	/// star, the coin badge appears with the reward and slides down 200 units in 0.2 s.
	/// </summary>
	IEnumerator StarAnimation (int temp_count, int temp_coin) {
		for (int i = 0; i < temp_count; i ++) {
			starArray[i].transform.localScale = new Vector3(3f, 3f, 1f);
			starArray[i].SetActive(true);
			iTween.ScaleTo(starArray[i], new Vector3(1f, 1f, 1f), 1f);
			EffectMusicController.Instance.Play(star_clip);
			starFireArray[i].Play();
			yield return new WaitForSeconds(0.5f);
		}
		coinSprite.SetActive(true);
		coinNumberText.text = temp_coin.ToString();
		coinNumberText.Commit();
		iTween.MoveAdd(coinSprite, new Vector3(0, -200, 0),0.2f);
		EffectMusicController.Instance.Play(coin_clip);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
