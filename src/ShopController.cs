/*
 * Runs the shop window and its four tabs: props, upgrades, skins and coins. Each tab handler shows
 * one panel, hides the other three, highlights its own button and sizes the scroll area. Back and
 * Escape share one exit rule keyed on the loaded scene name. Other controllers call the public
 * methods to refresh the coin label, open the coin tab or reskin the beans.
 */
using UnityEngine;

public class ShopController : MonoBehaviour
{
	public tk2dUIScrollableArea shopScrollableArea;
	
	public tk2dUIItem propsShopButton;
	public tk2dUIItem updateShopButton;
	public tk2dUIItem skinShopButton;
	public tk2dUIItem coinShopButton;
	public tk2dUIItem backButton;
	
	public tk2dSlicedSprite propsShopSprite;
	public tk2dSlicedSprite updateShopSprite;
	public tk2dSlicedSprite skinShopSprite;
	public tk2dSlicedSprite coinShopSprite;
	
	public GameObject propsShopObject;
	public GameObject updateShopObject;
	public GameObject skinShopObject;
	public GameObject coinShopObject;
	
	public GameObject failObject;
	public tk2dUIItem okButton;
	public tk2dUIItem cancelButton;
	
	public tk2dTextMesh coinCountText;
	
	public AudioClip buyItemClip;
	
	public CoinShopController coinShop;
	public PropsShopController propController;
	
	void Start ()
	{
		// Opening on the props tab also plays the button sound, because the tab handler always
		// plays it.
		ShowCoinCountText ();
		
		propsShopEvent ();
		
		BackgroundMusicController.Instance.ChangePositionAndLoud ();
	}
	
	/// <summary>
	/// Handlers are attached on every enable and removed on every disable. The shop object is
	/// switched on and off repeatedly, and keeping the two in pairs stops a handler from being
	/// attached twice.
	/// </summary>
	void OnEnable ()
	{
		
		propsShopButton.OnClick += propsShopEvent;
		updateShopButton.OnClick += updateShopEvent;
		skinShopButton.OnClick += skinShopEvent;
		coinShopButton.OnClick += coinShopEvent;
		backButton.OnClick += Back;
		okButton.OnClick += HideFail;
		cancelButton.OnClick += HideFailDialog;
	}
	
	void OnDisable ()
	{
		propsShopButton.OnClick -= propsShopEvent;
		updateShopButton.OnClick -= updateShopEvent;
		coinShopButton.OnClick -= coinShopEvent;
		skinShopButton.OnClick -= skinShopEvent;
		backButton.OnClick -= Back;
		okButton.OnClick -= HideFail;
		cancelButton.OnClick -= HideFailDialog;
	}
	
	/// <summary>
	/// In StoreScene the shop is a whole scene, so it returns to GameLevelScene. In GameLevelScene
	/// it is only hidden. In any other scene it is hidden and then asks the Skill and BuyBeansHint
	/// objects, if present, to recheck counts and coins that a purchase may have changed.
	/// </summary>
	void Back ()
	{
		EffectMusicController.Instance.PlayButtonAudio ();
		
		if (Application.loadedLevelName == "StoreScene") {
			Application.LoadLevel ("GameLevelScene");
		} else if (Application.loadedLevelName == "GameLevelScene") {
			gameObject.SetActive (false);
		} else {
			gameObject.SetActive (false);
			
			GameObject Skill = GameObject.Find ("Skill");
			if (Skill != null) {
				Skill.GetComponent<SkillController> ().CheckPropsCount ();
			}
			
			GameObject BuyBeans = GameObject.Find ("BuyBeansHint");
			// GameObject.Find returns only active objects, so the activeSelf test adds nothing
			// beyond the null check; the null check is required.
			if (BuyBeans != null && BuyBeans.activeSelf) {
				BuyBeans.GetComponent<BuyBeansController> ().ReCheckCoin ();
			}
		}
	}
	
	void propsShopEvent ()
	{
		EffectMusicController.Instance.PlayButtonAudio ();
		
		propsShopObject.SetActive (true);
		updateShopObject.SetActive (false);
		skinShopObject.SetActive (false);
		coinShopObject.SetActive (false);
		
		// "shop_button1" marks the selected tab and "shop_button" the others. Every tab handler
		// sets all four sprites, so exactly one button is highlighted.
		propsShopSprite.spriteId = propsShopSprite.GetSpriteIdByName ("shop_button1");
		updateShopSprite.spriteId = updateShopSprite.GetSpriteIdByName ("shop_button");
		skinShopSprite.spriteId = skinShopSprite.GetSpriteIdByName ("shop_button");
		coinShopSprite.spriteId = coinShopSprite.GetSpriteIdByName ("shop_button");
		
		// Each tab sets its own scroll length: props and upgrades use 20, skins 160 and coins 260.
		shopScrollableArea.ContentLength = 20f;
	}
	
	void updateShopEvent ()
	{
		EffectMusicController.Instance.PlayButtonAudio ();
		
		updateShopObject.SetActive (true);
		propsShopObject.SetActive (false);
		skinShopObject.SetActive (false);
		coinShopObject.SetActive (false);
		
		propsShopSprite.spriteId = propsShopSprite.GetSpriteIdByName ("shop_button");
		updateShopSprite.spriteId = updateShopSprite.GetSpriteIdByName ("shop_button1");
		skinShopSprite.spriteId = skinShopSprite.GetSpriteIdByName ("shop_button");
		coinShopSprite.spriteId = coinShopSprite.GetSpriteIdByName ("shop_button");
		
		shopScrollableArea.ContentLength = 20f;
	}
	
	void skinShopEvent ()
	{
		EffectMusicController.Instance.PlayButtonAudio ();
		
		skinShopObject.SetActive (true);
		propsShopObject.SetActive (false);
		updateShopObject.SetActive (false);
		coinShopObject.SetActive (false);
		
		
		propsShopSprite.spriteId = propsShopSprite.GetSpriteIdByName ("shop_button");
		updateShopSprite.spriteId = updateShopSprite.GetSpriteIdByName ("shop_button");
		skinShopSprite.spriteId = skinShopSprite.GetSpriteIdByName ("shop_button1");
		coinShopSprite.spriteId = coinShopSprite.GetSpriteIdByName ("shop_button");
		
		shopScrollableArea.ContentLength = 160f;
	}
	
	void coinShopEvent ()
	{
		EffectMusicController.Instance.PlayButtonAudio ();
		
		coinShopObject.SetActive (true);
		propsShopObject.SetActive (false);
		updateShopObject.SetActive (false);
		skinShopObject.SetActive (false);
		
		propsShopSprite.spriteId = propsShopSprite.GetSpriteIdByName ("shop_button");
		updateShopSprite.spriteId = updateShopSprite.GetSpriteIdByName ("shop_button");
		skinShopSprite.spriteId = skinShopSprite.GetSpriteIdByName ("shop_button");
		coinShopSprite.spriteId = coinShopSprite.GetSpriteIdByName ("shop_button1");
		
		shopScrollableArea.ContentLength = 260f;
	}
	
	public void ShowCoinCountText ()
	{
		coinCountText.text = PlayerPrefsController.Instance.coin.ToString ();
		coinCountText.Commit ();
	}
	
	public void ShowPropCountText ()
	{
		propController.ShowPropsCountText ();
	}
	
	/// <summary>
	/// Whatever the argument, a failed purchase sends the player straight to the coin tab.
	/// </summary>
	public void ShowFail (bool isBuy)
	{
		coinShopEvent ();
	}
	
	/// <summary>
	/// The OK button closes the fail dialog and opens the coin tab. The cancel button below only
	/// closes the dialog.
	/// </summary>
	void HideFail ()
	{
		EffectMusicController.Instance.PlayButtonAudio ();
		
		failObject.SetActive (false);
		coinShopEvent ();
	}
	
	void HideFailDialog ()
	{
		EffectMusicController.Instance.PlayButtonAudio ();
		
		failObject.SetActive (false);
	}

	/// <summary>
	/// The beans are reskinned only in GameScene, through the GameController on the
	/// MainCamera-tagged object. In other scenes the stored skin takes effect the next time beans
	/// are built.
	/// </summary>
	public void ChangeSkin(BeanSkinType temp_skinType){

		if (Application.loadedLevelName == "GameScene") {
  
		  GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<GameController>().ChangeALLBeansSkin();
		}

	}
	
	void Update ()
	{
		// Escape follows the same scene rules as Back.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			EffectMusicController.Instance.PlayButtonAudio ();
			
			if (Application.loadedLevelName == "StoreScene") {
				Application.LoadLevel ("GameLevelScene");
			} else if (Application.loadedLevelName == "GameLevelScene") {
				gameObject.SetActive (false);
			} else {
				gameObject.SetActive (false);
				
				GameObject Skill = GameObject.Find ("Skill");
				if (Skill != null) {
					Skill.GetComponent<SkillController> ().CheckPropsCount ();
				}
				
				GameObject BuyBeans = GameObject.Find ("BuyBeansHint");
				if (BuyBeans != null && BuyBeans.activeSelf) {
					BuyBeans.GetComponent<BuyBeansController> ().ReCheckCoin ();
				}
			}
		}
	}
}
