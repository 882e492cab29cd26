/*
 * Runs the home screen: sound toggles, share, the play button leading to level select, and the
 * daily gift flow. On start, checkIsJump fetches the time page; if the server date differs from
 * the stored login date, the gift button starts bouncing and the connect hint opens at once.
 * StartConnect shows a waiting hint and runs GetTime, which builds an MM/dd/yyyy date and hands it
 * to GiftController. GiftController later calls StopJumpGiftButton.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class HomeController : MonoBehaviour {

	public AudioClip bgMusic;
	public AudioClip jumpMusic;

	public tk2dUIItem playButton;
	public tk2dUIItem giftButton;
	public GiftController giftController;

	public GameObject connectHintObject;
	public tk2dTextMesh hintText;
	public tk2dUIItem okButton;
	public tk2dUIItem closeButton;
	public tk2dUIItem bgMusicButton;
	public tk2dUIItem effectButton;
	public tk2dUIItem shareButton;
	public tk2dSlicedSprite bgMusicSprite;
	public tk2dSlicedSprite effectSprite;
	private string time_date;
	/// <summary>
	/// The reply is expected to start with "t0" and hold key=value pairs separated by ';'.
	/// </summary>
	private string timeURL = "http://www.beijing-time.org/time.asp";

	/// <summary>
	/// Filled by SplitString and read immediately after it in both coroutines.
	/// </summary>
	private string time_year;
	private string time_month;
	private string time_day;

	private void Awake () {
		BackgroundMusicController.Instance.Play(bgMusic);
		if (PlayerPrefsController.Instance.isNew == "true") {
		}
	}

	IEnumerator GetTime () {
		Debug.Log("Start get web time");
		WWW www = new WWW(timeURL);
		// Yielding the WWW waits until the download finishes, so the loop body runs once.
		while (!www.isDone) {
			Debug.Log("Getting web time");
			yield return www;
			// On a network error a failure message is shown with the ok button, which
			// RemoveConnectHint closes.
			if (www.error != null) {
				hintText.text = "网络异常，请检查您的网络";
				hintText.Commit();
				okButton.gameObject.SetActive(true);
			} else {
				Debug.Log("Finish getting web time and whole xml is :   " + www.text);
				// Substring(0, 2) throws if the reply is shorter than two characters.
				if (www.text.Substring(0,2) == "t0")
				{    
					SplitString (www);
					// Month and day are zero-padded to two digits to match the stored login date
					// format that GiftController compares against.
					time_date = System.Int32.Parse(time_month).ToString("d2") + "/" + System.Int32.Parse(time_day).ToString("d2") + "/" + time_year;
					connectHintObject.SetActive(false);
					giftController.ShowGiftView(time_date);

				}else{
					hintText.text = "网络异常，请检查您的网络";
					hintText.Commit();
					okButton.gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Splits on ';' and then '='. A piece containing "nyear", "nmonth" or "nday" takes the piece
	/// after it as the value, so that piece must exist. Keys found later overwrite earlier ones.
	/// </summary>
	public void SplitString (WWW www) {
		string[] time_dates = www.text.Split(';');
		for (int i = 0; i < time_dates.Length; i++) {
			string[] time_dates1 = time_dates[i].Split('=');
			for (int j = 0; j < time_dates1.Length; j++) {
				var tempString = time_dates1[j];
				Debug.Log(tempString);
				if (tempString.Contains("nyear")) {
					time_year = time_dates1[j + 1];
					Debug.Log(time_year);
				} else if (tempString.Contains("nmonth")) {
					time_month = time_dates1[j + 1];
					Debug.Log(time_month);
				} else if (tempString.Contains("nday")) {
					time_day = time_dates1[j + 1];
					Debug.Log(time_day);
				}
			}
		}
	}		

	/// <summary>
	/// Errors and unexpected replies are ignored here, so the gift button simply does not bounce.
	/// </summary>
	IEnumerator checkIsJump () {
		WWW www = new WWW(timeURL);
		while (!www.isDone) {
			yield return www;
			if (www.error == null) {
				if (www.text.Substring(0,2) == "t0") {
					SplitString (www);
					time_date = System.Int32.Parse(time_month).ToString("d2") + "/" + System.Int32.Parse(time_day).ToString("d2") + "/" + time_year;
					if (time_date != PlayerPrefsController.Instance.login_Date) {
						// Started by name because StopCoroutine with a string, as
						// StopJumpGiftButton uses, only stops coroutines started by name.
						StartCoroutine("JumpGiftButton");
						StartConnect();
					}
				}
			}
		}
	}

	IEnumerator JumpGiftButton () {
		while (true) {
			EffectMusicController.Instance.Play(jumpMusic);
			giftButton.gameObject.animation.Play();
			// Each bounce is followed by a random 2–5 second pause, and the loop runs until
			// stopped.
			float durationTime = Random.Range(2f, 5f);
			yield return new WaitForSeconds(durationTime);
		}
	}

	public void StopJumpGiftButton () {
		StopCoroutine("JumpGiftButton");
	}

	private void Start () {
		StartCoroutine(checkIsJump());
		CheckMusicState();
		// The first-buy dialog opens only when both flags hold the string "false".
		if (PlayerPrefsController.Instance.isFirstHome == "false" && PlayerPrefsController.Instance.isFirstBuy == "false") {
			DialogManager.Instance.OpenDialog(DialogManager.eDialog.FirstBuy, 0.4f);
		}
	}

	void Response (string test) {
		EffectMusicController.Instance.PlayButtonAudio();
	}

	private void OnEnable () {
		playButton.OnClick += JumpToGameLevelSceneFromTransition;
		giftButton.OnClick += StartConnect;
		okButton.OnClick += RemoveConnectHint;
		bgMusicButton.OnClick += ChangeBgMusicState;
		effectButton.OnClick += ChangeEffectState;
		closeButton.OnClick += RemoveConnectHint;
		shareButton.OnClick += ShareContent;
	}

	private void OnDisable () {
		playButton.OnClick -= JumpToGameLevelSceneFromTransition;
		giftButton.OnClick -= StartConnect;
		okButton.OnClick -= RemoveConnectHint;
		bgMusicButton.OnClick -= ChangeBgMusicState;
		effectButton.OnClick -= ChangeEffectState;
		closeButton.OnClick -= RemoveConnectHint;
		shareButton.OnClick -= ShareContent;
	}

	private void ShareContent () {
		EasySDK.CallShare(string.Concat("#豆兵传奇—拯救泡泡女神#颠覆传统的消除游戏，挑战前所未有的关卡体验，你想要来一发吗？快来加入我们吧！"), "豆兵传奇 — 拯救泡泡女神");
	}

	private void StartConnect () {
		EffectMusicController.Instance.PlayButtonAudio();
		connectHintObject.SetActive(true);
		okButton.gameObject.SetActive(false);
		hintText.text = "正在连接网络获取时间\n\n请稍等。。。";
		hintText.Commit();
		// Started by name so RemoveConnectHint can stop it.
		StartCoroutine("GetTime");
		StartCoroutine(ShowCloseConnectButton());
	}

	/// <summary>
	/// After three seconds, a close button appears only if the hint is still open and no error has
	/// shown the ok button.
	/// </summary>
	IEnumerator ShowCloseConnectButton () {
		yield return new WaitForSeconds(3);
		if (connectHintObject.activeSelf) {
			if (!okButton.gameObject.activeSelf) {
				closeButton.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Used by both the ok and close buttons; it hides the hint and abandons any pending GetTime.
	/// </summary>
	private void RemoveConnectHint () {
		EffectMusicController.Instance.PlayButtonAudio();
		closeButton.gameObject.SetActive(false);
		StopCoroutine("GetTime");
		connectHintObject.SetActive(false);
	}

	private void JumpToGameLevelSceneFromTransition () {
		EffectMusicController.Instance.PlayButtonAudio();
		Debug.Log("GameLevelScene");
		// ChangeToSecondPlayer runs before the level-select scene loads.
		PlayerPrefsController.Instance.ChangeToSecondPlayer();
		Application.LoadLevel("GameLevelScene");
	}

	/// <summary>
	/// Each toggle is followed by CheckMusicState so the icons match the new state.
	/// </summary>
	private void ChangeBgMusicState () {
		PlayerPrefsController.Instance.ChangeBgMusicState();
		CheckMusicState();
	}

	private void ChangeEffectState () {
		PlayerPrefsController.Instance.ChangeSoundEffectState();
		CheckMusicState();
	}

	private void CheckMusicState () {
		if (PlayerPrefsController.Instance.soundEffectState == AudioState.turnOff) {
			effectSprite.spriteId = effectSprite.GetSpriteIdByName("soundEffectOff");
		} else {
			effectSprite.spriteId = effectSprite.GetSpriteIdByName("soundEffectOn");
		}
		if (PlayerPrefsController.Instance.bgMusicState == AudioState.turnOff) {
			bgMusicSprite.spriteId = bgMusicSprite.GetSpriteIdByName("musicOff");
		} else {
			bgMusicSprite.spriteId = bgMusicSprite.GetSpriteIdByName("musicOn");
		}
	}

	private void Update () {
		//监听Android返回键
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// On the home screen, Escape quits the application.
			Application.Quit();
		}
	}
}
