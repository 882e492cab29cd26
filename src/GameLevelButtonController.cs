/*
 * Runs the level-select screen. On start it skins each level button by its index band. It then
 * walks the saved scores in order, marking passed levels with a sprite and a star display, and
 * stops at the first level whose score misses its one-star threshold. That level is scrolled into
 * view and every later button is greyed out. Clouds covering rows of ten levels slide away when
 * CheckLevelNum finds their star unlock met. The shop is created lazily and reused, and Escape
 * leaves the scene only while no shop is showing.
 */
using UnityEngine;
using LitJson;

public class GameLevelButtonController : MonoBehaviour {

	public AudioClip bgMusic;
	public GameObject[] buttonArray;
	/// <summary>
	/// CheckLevelNum maps cloud i to the star unlock at level (i + 1) * 10, so cloud 0 hides the
	/// levels gated at 10.
	/// </summary>
	public GameObject[] cloudArray = new GameObject[5];
	public GameObject showStarsPrefab;
	public tk2dUIItem shopButton;
	public tk2dUIItem backButton;
	public tk2dUIItem inviteButton;
	public GameObject content;
	/// <summary>
	/// Stays null until ShopEvent first runs; Update and ShopEvent both test it before use.
	/// </summary>
	private GameObject storeObject;

	public tk2dTextMesh StarNum;
	public tk2dTextMesh CoinNum;

	public tk2dUIItem AddCoin;

	private void OnEnable () {
		shopButton.OnClick += ShopEvent;
		backButton.OnClick += BackEvent;
		inviteButton.OnClick += InviteEvent;
		AddCoin.OnClick += ShopEvent;
	}

	private void OnDisable () {
		shopButton.OnClick -= ShopEvent;
		backButton.OnClick -= BackEvent;
		inviteButton.OnClick -= InviteEvent;
		AddCoin.OnClick -= ShopEvent;
	}

	private void Start () {
		BackgroundMusicController.Instance.Play(bgMusic);
		// First pass sets the base skin for every saved level: indices 0–19 get button_0, 20–39
		// get button_2, and 40 onward get button_3. buttonArray must be at least as long as
		// level_Score.
		for (int i = 0; i < PlayerPrefsController.Instance.level_Score.Length; i++) {
			tk2dSlicedSprite tempSprite = buttonArray[i].transform.GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>();
			if (i < 20) {
				tempSprite.spriteId = tempSprite.GetSpriteIdByName("gameLevel_button_0");
			} else if (i >= 20 && i < 40) {
				tempSprite.spriteId = tempSprite.GetSpriteIdByName("gameLevel_button_2");
			} else {
				tempSprite.spriteId = tempSprite.GetSpriteIdByName("gameLevel_button_3");
			}
		}
		// Second pass overrides the base skin for passed levels and ends at the first failed one.
		// If every level is passed, nothing is greyed and the content is not scrolled.
		for (int i = 0; i < PlayerPrefsController.Instance.level_Score.Length; i++) {
			int tempScore = PlayerPrefsController.Instance.level_Score[i];
			if (tempScore >= GameDataController.Instance.gameLevelData[i].oneStarCondition) {
				tk2dSlicedSprite tempSprite = buttonArray[i].transform.GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>();
				tempSprite.spriteId = tempSprite.GetSpriteIdByName("gameLevel_button_1");
				// The passed-level sprite is resized to 159×98, which the base skins do not get.
				tempSprite.dimensions = new Vector2(159, 98);
				GameObject obje = Instantiate(showStarsPrefab, showStarsPrefab.transform.position, Quaternion.identity) as GameObject;
				if (tempScore >= GameDataController.Instance.gameLevelData[i].threeStarCondition) {
					obje.GetComponent<ShowStarsController>().ShowStars(3, buttonArray[i]);
				} else if (tempScore >= GameDataController.Instance.gameLevelData[i].twoStarCondition) {
					obje.GetComponent<ShowStarsController>().ShowStars(2, buttonArray[i]);
				} else if (tempScore >= GameDataController.Instance.gameLevelData[i].oneStarCondition) {
					obje.GetComponent<ShowStarsController>().ShowStars(1, buttonArray[i]);
				}
				// The cloud check runs only at indices 10, 20, … 70, and only when that level
				// itself is passed.
				if (i == 10) {
					CheckLevelNum(i);

				}
				if (i == 20) {
					CheckLevelNum(i);
				}
				if (i == 30) {
					CheckLevelNum(i);
				}
				if (i == 40) {
					CheckLevelNum(i);
				}
				if (i == 50) {
					CheckLevelNum(i);
				}
				if (i == 60) {
					CheckLevelNum(i);
				}
				if (i == 70) {
					CheckLevelNum(i);
				}
			} else {
				// Only the first unpassed level gets this branch. Past index 7 the content is
				// shifted so that button's y maps to 960 − y, bringing it on screen.
				if (i > 7) {
					content.transform.position = new Vector3(content.transform.position.x, 960 - buttonArray[i].transform.position.y, content.transform.position.z);
				}
				// Every later button is greyed, the renderer under its first child's first child
				// is hidden, and its tk2dUIItem is disabled so it cannot be clicked.
				for (int k = i + 1; k < buttonArray.Length; k++) {
					buttonArray[k].transform.GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>().color = Color.gray;
					buttonArray[k].transform.GetChild(0).GetChild(0).gameObject.renderer.enabled = false;
					buttonArray[k].GetComponent<tk2dUIItem>().enabled = false;
				}
				// Leaving here means no stars or cloud checks for any level after the first
				// unpassed one.
				break;
			}
		}
		// Counters are filled before the gift dialog, which is opened with 0.5 as its extra
		// argument.
		ChangePanel();
		ShowGiftDialog();
	}

	private void ShowGiftDialog () {
		DialogManager.Instance.OpenDialog(DialogManager.eDialog.HappyBuy, 0.5f);
	}
	/// <summary>
	/// Public so HandleInviteEvent can refresh the counters after an invite reward.
	/// </summary>
	public void ChangePanel () {
		StarNum.text = "" + PlayerPrefsController.Instance.GetCurrentStars();
		StarNum.Commit();
		CoinNum.text = "" + PlayerPrefsController.Instance.coin;
		CoinNum.Commit();
		// A GiftInvite preference of 1 marks the invite as used, so the button is hidden for good.
		if (PlayerPrefs.GetInt("GiftInvite", 0) == 1) {
			inviteButton.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Converts the index to a level count before dividing. For example, index 20 becomes 21,
	/// giving row 2, so unlocks at 10 and 20 are tested and clouds 0 and 1 are moved.
	/// </summary>
	void CheckLevelNum (int temp_index) {
		
		temp_index++;
		int row = temp_index / 10;
		int col = temp_index % 10;

		// The i < 7 guard limits the cloud index to 0–6, whatever cloudArray's length.
		for (int i = 0; i < row; i++) {
			if (PlayerPrefsController.Instance.CheckUnLockByStars((i + 1) * 10)) {
				if (i < 7) {
					MoveOut(cloudArray[i]);
				}
			}
		}
	}

	/// <summary>
	/// Clears clouds up to the row of an index, capped at cloudArray's length. For example, 20
	/// gives row 2 and column 0, so clouds 0, 1 and 2 move; 25 gives row 2, so clouds 0 and 1 move.
	/// </summary>
	void CheckMoveCloud (int temp_index) {

		int row = temp_index / 10;
		int col = temp_index % 10;

		// Index 0 is excluded so the very first level clears nothing.
		if (col == 0 && temp_index != 0) {
			if (row + 1 < cloudArray.Length) {
				for (int i = 0; i < row + 1; i++) {
					MoveOut(cloudArray[i]);
				}
			} else {
				for (int i = 0; i < cloudArray.Length; i++) {
					MoveOut(cloudArray[i]);
				}
			}
		} else {
			if (row < cloudArray.Length) {
				for (int i = 0; i < row; i++) {
					MoveOut(cloudArray[i]);
				}
			} else {
				for (int i = 0; i < cloudArray.Length; i++) {
					MoveOut(cloudArray[i]);
				}
			}
		}
	}

	/// <summary>
	/// Each cloud needs two children, which are slid 500 units apart over 3 seconds. MoveAdd is
	/// relative, so calling this again on the same cloud pushes its halves further.
	/// </summary>
	void MoveOut (GameObject temp_Object) {
		GameObject left = temp_Object.transform.GetChild(0).gameObject;
		GameObject right = temp_Object.transform.GetChild(1).gameObject;
		// Whichever half sits further right moves right, so the halves always part rather than
		// cross.
		if (right.transform.position.x > left.transform.position.x) {
			iTween.MoveAdd(left, new Vector3(-500, 0, 0), 3.0f);	
			iTween.MoveAdd(right, new Vector3(500, 0, 0), 3.0f);	
		} else {
			iTween.MoveAdd(right, new Vector3(-500, 0, 0), 3.0f);	
			iTween.MoveAdd(left, new Vector3(500, 0, 0), 3.0f);	
		}
	}

	private void Update () {
		//监听Android返回键
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// While the shop is active, Escape does nothing here.
			if (storeObject != null) {
				if (!storeObject.activeSelf) {
					EffectMusicController.Instance.PlayButtonAudio();
					Application.LoadLevel("HomeScene");
				}
			} else {
				EffectMusicController.Instance.PlayButtonAudio();
				Application.LoadLevel("HomeScene");
			}
		}

		// C clears saved level progress and A adds 10000 coins; both are keyboard keys handled
		// every frame.
		if (Input.GetKeyDown(KeyCode.C)) {
			PlayerPrefsController.Instance.ClearLevelData();
		}

		if (Input.GetKeyDown(KeyCode.A)) {
			PlayerPrefsController.Instance.AddCoin(10000);
		}
	}

	/// <summary>
	/// Handler for the level buttons.
	/// </summary>
	public void SelectLevel (tk2dUIItem temp_Item) {
		EffectMusicController.Instance.PlayButtonAudio();
		string tempLevelString = temp_Item.gameObject.name;
		// The level number is read from the button's name after its first 12 characters.
		// Int32.Parse throws if the remainder is not a plain integer.
		tempLevelString = tempLevelString.Remove(0, 12);
		int tempIndex = System.Int32.Parse(tempLevelString);
		GameDataController.Instance.currentGameLevel = tempIndex;
		Debug.Log(tempIndex);
		// currentGameLevel is set before this check, so it changes even when the locked dialog is
		// shown.
		if (PlayerPrefsController.Instance.CheckUnLockByStars(tempIndex)) {
			Application.LoadLevel("TransitionalScene");
		} else {
			DialogManager.Instance.OpenDialog(DialogManager.eDialog.Levellock);
		}
	}

	/// <summary>
	/// Serves both the shop and add-coin buttons.
	/// </summary>
	private void ShopEvent () {
		EffectMusicController.Instance.PlayButtonAudio();
		// The shop is loaded from Resources as "StoreObject" once, then reactivated on later
		// clicks with its coin text refreshed.
		if (storeObject == null) {
			GameObject temp_Prefab = Resources.Load("StoreObject") as GameObject;
			storeObject = Instantiate(temp_Prefab, temp_Prefab.transform.position, Quaternion.identity) as GameObject;
		}
		storeObject.GetComponent<ShopController>().ShowCoinCountText();
		storeObject.SetActive(true);
	}

	private void BackEvent () {
		EffectMusicController.Instance.PlayButtonAudio();
		Application.LoadLevel("HomeScene");
	}

	/// <summary>
	/// The invite dialog opens only while the GiftInvite preference is still 0.
	/// </summary>
	private void InviteEvent () {
		EffectMusicController.Instance.PlayButtonAudio();
		if (PlayerPrefs.GetInt("GiftInvite", 0) == 0) {
			DialogManager.Instance.OpenDialog(DialogManager.eDialog.InputInvite);
		}
	}

	/// <summary>
	/// Hides the invite button directly, then refreshes the panel, which also rechecks the
	/// preference.
	/// </summary>
	public void HandleInviteEvent () {
		inviteButton.gameObject.SetActive(false);
		ChangePanel();
	}
}
