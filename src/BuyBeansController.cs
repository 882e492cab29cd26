/*
 * Sells one extra thing in an in-game panel: a revive (Type_Bean) or five of a skill prop, priced
 * by how many times that kind was already bought through this component. ShowBuyBeans must run
 * first. It stores the chosen type in currentType, computes and caches the price in needCoin, and
 * animates the panel open. YesEvent, BuySkills, NoEvent and GameFail all act on that cached type
 * and price. A purchase bumps the matching counter, so the next offer of that type costs more, and
 * the panel hides itself once a purchase goes through.
 */
using UnityEngine;
using System.Collections;

public class BuyBeansController : MonoBehaviour {

	public tk2dUIItem yesButton;
	public tk2dUIItem noButton;
	public tk2dUIItem shopButton;
	public tk2dTextMesh needCoinText;
	public tk2dTextMesh totalCoinText;
	public GameController gameController;
	/// <summary>
	/// Per-type purchase counters that feed NeedMoney. They are plain instance fields, so they
	/// start at 0 again whenever this component is recreated.
	/// </summary>
	private int buyTimes;
	private int exchangeTimes;
	private int chameleonTimes;
	private int bombTimes;
	private int clearTimes;
	private int payCount;
	private int needCoin;
	public GameObject buyBeansObject;
	private GameObject storeObject;
	public AudioClip buy_bean_clip;
	public AudioClip game_again_clip;
	public SkillController skill;
	public tk2dSprite hintTitle;
	
	private Skill_Type currentType;
	
	/// <summary>
	/// Filled on first access to Instance. GameObject.Find only sees active objects, so that first
	/// access needs the object named BuyBeansHint to be active.
	/// </summary>
	private static BuyBeansController instance;
	
	public static BuyBeansController Instance {
		get {
			if (instance == null) {
				instance = GameObject.Find("BuyBeansHint").GetComponent<BuyBeansController>();
			}
			return instance;
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	/// <summary>
	/// Handlers are attached on enable and detached on disable, so repeated show and hide cycles
	/// never stack duplicate click handlers.
	/// </summary>
	void OnEnable () {
		yesButton.OnClick += YesEvent;
		noButton.OnClick += NoEvent;
		shopButton.OnClick += ShopEvent;
	}
	void OnDisable () {
		yesButton.OnClick -= YesEvent;
		noButton.OnClick -= NoEvent;
		shopButton.OnClick -= ShopEvent;
	}
	
	/// <summary>
	/// The store is loaded from Resources and instantiated only once, then reused. Its coin text is
	/// refreshed before every showing.
	/// </summary>
	void ShopEvent () {
		EffectMusicController.Instance.PlayButtonAudio();
		if (storeObject == null) {
			GameObject prefab = Resources.Load("StoreObject") as GameObject;
			storeObject = Instantiate(prefab,prefab.transform.position,Quaternion.identity) as GameObject;
		}
		storeObject.GetComponent<ShopController>().ShowCoinCountText();
		storeObject.SetActive(true);
	}
	
	void YesEvent () {
		EffectMusicController.Instance.Play(game_again_clip);
		// If coins cover the cached price, BuyBeans is called with it for every type and then the
		// type's reward is applied. Otherwise the panel stays open and a purchase dialog opens.
		if (PlayerPrefsController.Instance.coin >= needCoin) {
			PlayerPrefsController.Instance.BuyBeans(needCoin);
			if (currentType == Skill_Type.Type_Bean) {
				gameController.Reborn ();
				buyTimes ++;
			}
			if (currentType == Skill_Type.Type_Exchange) {
				PlayerPrefsController.Instance.BuyExchange(5);
				skill.CheckPropsCount();
				exchangeTimes ++;
			}
			if (currentType == Skill_Type.Type_Chameleon) {
				PlayerPrefsController.Instance.BuyChameleon(5);
				skill.CheckPropsCount();
				chameleonTimes ++;
			}
			if (currentType == Skill_Type.Type_Bomb) {
				PlayerPrefsController.Instance.BuyBomb(5);
				skill.CheckPropsCount();
				bombTimes ++;
			}
			if (currentType == Skill_Type.Type_Clear) {
				PlayerPrefsController.Instance.BuyClear(5);
				skill.CheckPropsCount();
				clearTimes ++;
			}
			gameObject.SetActive(false);
		}else{
			payCount ++;
			DialogManager.Instance.OpenDialog(DialogManager.eDialog.HappyBuy, 1f, -40f);
		}
	}
	
	/// <summary>
	/// Revive path that bypasses the panel buttons. When coins fall short it goes straight to the
	/// fail screen, and the panel is hidden either way.
	/// </summary>
	public void BuyBeansReborn () {
		if (PlayerPrefsController.Instance.coin >= needCoin) {
			PlayerPrefsController.Instance.BuyBeans(needCoin);
			gameController.Reborn ();
			buyTimes ++;
		}else{
			gameController.ShowFail();
		}
		gameObject.SetActive(false);
	}
	
	public void BuySkills () {
		EffectMusicController.Instance.Play(game_again_clip);
		FreshTotalCoin();
		// Returning here leaves the panel open with the refreshed total on screen.
		if (PlayerPrefsController.Instance.coin < needCoin) {
			return ;
		}
		if (PlayerPrefsController.Instance.coin >= needCoin) {
			if (currentType == Skill_Type.Type_Bean) {
				PlayerPrefsController.Instance.BuyBeans(needCoin);
				gameController.Reborn ();
				buyTimes ++;
			}
			if (currentType == Skill_Type.Type_Exchange) {
				PlayerPrefsController.Instance.BuyExchange(5);
				skill.CheckPropsCount();
				exchangeTimes ++;
			}
			if (currentType == Skill_Type.Type_Chameleon) {
				PlayerPrefsController.Instance.BuyChameleon(5);
				skill.CheckPropsCount();
				chameleonTimes ++;
			}
			if (currentType == Skill_Type.Type_Bomb) {
				PlayerPrefsController.Instance.BuyBomb(5);
				skill.CheckPropsCount();
				bombTimes ++;
			}
			if (currentType == Skill_Type.Type_Clear) {
				PlayerPrefsController.Instance.BuyClear(5);
				skill.CheckPropsCount();
				clearTimes ++;
			}
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Only a revive offer ends the game here; skill offers are left open.
	/// </summary>
	public void GameFail () {
		if (currentType == Skill_Type.Type_Bean) {
			gameObject.SetActive(false);
			gameController.ShowFail();
		}
	}
	
	void NoEvent () {
		EffectMusicController.Instance.PlayButtonAudio();
		// Declining a revive counts as losing, while declining a skill only closes the panel.
		gameObject.SetActive(false);
		if (currentType == Skill_Type.Type_Bean) {
			gameController.ShowFail();
		}
	}
	
	/// <summary>
	/// Growth factor for the revive price. From the second purchase on, the factors alternate ×2
	/// and ×5: times 1 gives 1, 2 gives 2, 3 gives 10, 4 gives 20 and 5 gives 100. Zero or negative
	/// input also gives 1.
	/// </summary>
	private int CalculatorRatio (int times) {
		int r = 1;
		if (times == 1) {
			return r;
		}
		for (int i = 1; i < times; i ++) {
			r *= (i % 2 == 0) ? 5 : 2;
		}
		return r;
	}
	
	/// <summary>
	/// Base price is 50. A revive costs 50 × CalculatorRatio(buyTimes+1), giving 50, 100, 500 and
	/// 1000. Other types double per earlier purchase: exchange is 50·2^n and chameleon is 250·2^n.
	/// Bomb is 5·2^n·(60+10·grade), so at grade 2 after one purchase it costs 2·5·80 = 800. Clear
	/// uses 80 in place of 60, and any other type keeps 50.
	/// </summary>
	public int NeedMoney (Skill_Type type) {
		int n = 50;
		switch (type) {
		case Skill_Type.Type_Bean:
			n *= CalculatorRatio(buyTimes+1);
			break;
		case Skill_Type.Type_Exchange:
			n = (int)Mathf.Pow(2, exchangeTimes) * 50;
			break;
		case Skill_Type.Type_Chameleon:
			n = (int)Mathf.Pow(2, chameleonTimes) * 250;
			break;
		case Skill_Type.Type_Bomb:
			n = (int)Mathf.Pow(2, bombTimes) * 5 * (60 + 10 * PlayerPrefsController.Instance.props_bombGrade);
			break;
		case Skill_Type.Type_Clear:
			n = (int)Mathf.Pow(2, clearTimes) * 5 * (80 + 10 * PlayerPrefsController.Instance.props_clearGrade);
			break;
		default:
			break;
		}
		return n;
	}
	
	public void ShowBuyBeans (Skill_Type type) {
		gameObject.SetActive(true);
		currentType = type;
		EffectMusicController.Instance.Play(buy_bean_clip);
		// The title sprite is only switched here for skill offers.
		if (type != Skill_Type.Type_Bean) {
			hintTitle.SetSprite("Buy_Skills");
		}
		needCoin = NeedMoney(type);
		needCoinText.text = needCoin.ToString();
		needCoinText.Commit();
		
		FreshTotalCoin();
		
		// The yes button is recoloured white and enabled only when the player can afford the
		// price.
		if (PlayerPrefsController.Instance.coin >= needCoin) {
			yesButton.transform.GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>().color = Color.white;
			yesButton.enabled = true;
		}
		// The panel starts at a tenth of its size and iTween grows it to full size in 0.5 s with
		// an elastic ease.
		buyBeansObject.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
		Hashtable ht = new Hashtable();
		ht.Add("scale", new Vector3(1f, 1f, 1f));
		ht.Add("time", 0.5f);
		ht.Add("easetype", iTween.EaseType.easeOutElastic);
		iTween.ScaleTo(buyBeansObject, ht);
	}
	
	public void FreshTotalCoin () {
		totalCoinText.text = PlayerPrefsController.Instance.coin.ToString();
		Debug.Log(totalCoinText.text);
		totalCoinText.Commit();
	}
	
	/// <summary>
	/// Refreshes the shown total after coins change elsewhere, such as in the store, and unlocks
	/// the yes button if the cached price is now affordable.
	/// </summary>
	public void ReCheckCoin () {
		totalCoinText.text = PlayerPrefsController.Instance.coin.ToString();
		totalCoinText.Commit();
		if (PlayerPrefsController.Instance.coin >= needCoin) {
			yesButton.transform.GetChild(0).gameObject.GetComponent<tk2dSlicedSprite>().color = Color.white;
			yesButton.enabled = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}

/// <summary>
/// Kinds of offer the panel handles: Type_Bean is the revive, and the rest are props bought five at
/// a time.
/// </summary>
public enum Skill_Type
{
	Type_Bean,
	Type_Exchange,
	Type_Chameleon,
	Type_Bomb,
	Type_Clear
}
