/*
 * Upgrades two shop props, a bomb and a clear, and redraws their panel. Each button click asks the
 * PlayerPrefsController singleton to perform the upgrade. On success the panel redraws progress,
 * prices and descriptions from the stored grades, refreshes the coin and prop counts, and plays
 * the purchase clip; otherwise the shop shows its failure message. Start draws the same state once
 * so the panel matches the saved grades.
 */
using UnityEngine;

public class UpdateShopController : MonoBehaviour {

	public ShopController shopController;
	public tk2dUIItem updateBombButton;
	public tk2dUIItem updateClearButton;

	public tk2dSprite[] bombProgressArray;
	public tk2dSprite[] clearProgressArray;

    public tk2dTextMesh bombUpdatePriceText;
	public tk2dTextMesh clearUpdatePriceText;

    public tk2dTextMesh bombIntroduceText;
	public tk2dTextMesh clearIntroduceText;

    public PropsShopController propsShopController;

    public GameObject coinBombObject;
    public GameObject coinClearObject;

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps one handler per button across repeated
	/// enable cycles.
	/// </summary>
	void OnEnable() {
		updateBombButton.OnClick += UpdateBombEvent;
		updateClearButton.OnClick += UpdateClearEvent;
	}

	void OnDisable() {
		updateBombButton.OnClick -= UpdateBombEvent;
		updateClearButton.OnClick -= UpdateClearEvent;
	}

	void UpdateBombEvent () {
		// The success branch relies on UpdateBomb having already changed the stored grade, since
		// ShowProgress reads it back.
		if(PlayerPrefsController.Instance.UpdateBomb()) {
			ShowProgress();
			shopController.ShowCoinCountText();
			propsShopController.ShowPropsCountText();
			EffectMusicController.Instance.Play(shopController.buyItemClip);
		} else {
			shopController.ShowFail(false);
		}
	}

	void UpdateClearEvent () {
		if(PlayerPrefsController.Instance.UpdateClear()) {
			ShowProgress();
			shopController.ShowCoinCountText();
			propsShopController.ShowPropsCountText();
			EffectMusicController.Instance.Play(shopController.buyItemClip);
		} else {
			shopController.ShowFail(false);
		}
	}

	void ShowProgress() {
		// Fills the first grade-many slots, so each array needs at least as many sprites as its
		// grade reaches.
		for(int i = 0;i<PlayerPrefsController.Instance.props_bombGrade;i++) {
			bombProgressArray[i].spriteId = bombProgressArray[i].GetSpriteIdByName("shop_Progress_bar2");
		}
		for(int i = 0; i < PlayerPrefsController.Instance.props_clearGrade; i++) {
			clearProgressArray[i].spriteId = clearProgressArray[i].GetSpriteIdByName("shop_Progress_bar3");
		}

		// Bomb caps at grade 3 and clear at 5; at the cap the button stops taking clicks and its
		// first child is greyed.
		if(PlayerPrefsController.Instance.props_bombGrade >= 3) {
			updateBombButton.enabled = false;
			updateBombButton.transform.GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>().color = Color.gray;
		}
		if(PlayerPrefsController.Instance.props_clearGrade >= 5) {
			updateClearButton.enabled = false;
			updateClearButton.transform.GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>().color = Color.gray;
		}

        // Price doubles per grade, so grade 0 shows 100 and grade 2 shows 400.
        bombUpdatePriceText.text = ((int)Mathf.Pow(2, PlayerPrefsController.Instance.props_bombGrade) * 100).ToString();
		bombUpdatePriceText.Commit();
		clearUpdatePriceText.text = ((int)Mathf.Pow(2, PlayerPrefsController.Instance.props_clearGrade) * 100).ToString();
		clearUpdatePriceText.Commit();

		if(PlayerPrefsController.Instance.props_bombGrade < 3) {
			bombIntroduceText.text = "升到下一级\n可消除" + (PlayerPrefsController.Instance.props_bombGrade + 1) + "圈的豆兵";
		} else {
			bombIntroduceText.text = "您已升到最高等级";
            coinBombObject.renderer.enabled = false;
            bombUpdatePriceText.gameObject.renderer.enabled = false;
		}
		bombIntroduceText.Commit();
		if(PlayerPrefsController.Instance.props_clearGrade < 5) {
			// The next-level count is 5 plus 3 per level, so from grade 1 it shows 11.
			clearIntroduceText.text = "升到下一级\n可消除前进途中碰到的\n" + (5 + 3 * (PlayerPrefsController.Instance.props_clearGrade + 1)) + "个豆兵";
		} else {
			clearIntroduceText.text = "您已升到最高等级";
            coinClearObject.renderer.enabled = false;
            clearUpdatePriceText.gameObject.renderer.enabled = false;
		}
		clearIntroduceText.Commit();
	}

	// Use this for initialization
	void Start () {
		ShowProgress();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
