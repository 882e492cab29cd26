/*
 * Runs the skin tab. Each skin button either equips an owned skin or tries to buy it. After each
 * change, InitInfo redraws every button from the stored ownership flags and the equipped skin. A
 * successful purchase only marks the skin as owned; equipping it takes a second press. A failed
 * purchase is handed to the shop, which opens the coin tab.
 */
using UnityEngine;

public class SkinShopController : MonoBehaviour
{
	public tk2dUIItem beanSkinButton;
	public tk2dUIItem ninjaSkinButton;
	public tk2dUIItem piratesSkinButton;
	public tk2dUIItem heroSkinButton;
	public tk2dUIItem monsterSkinButton;
	
	public tk2dSlicedSprite beanSkinButtonSprite;
	public tk2dSlicedSprite ninjaSkinButtonSprite;
	public tk2dSlicedSprite piratesSkinButtonSprite;
	public tk2dSlicedSprite heroSkinButtonSprite;
	public tk2dSlicedSprite monsterSkinButtonSprite;
	
	public ShopController shopController;
	
	public GameObject priceTextNinja;
	public GameObject coinSpriteNinja;
	
	public GameObject priceTextPirates;
	public GameObject coinSpritePirates;
	
	public GameObject priceTextHero;
	public GameObject coinSpriteHero;
	
	public GameObject priceTextMonster;
	public GameObject coinSpriteMonster;
	
	void Start ()
	{
		InitInfo();
	}
	
	void OnEnable ()
	{
		beanSkinButton.OnClick += BeanSkinEvent;
		ninjaSkinButton.OnClick += NinjaSkinEvent;
		piratesSkinButton.OnClick += PiratesSkinEvent;
		heroSkinButton.OnClick += HeroSkinEvent;
		monsterSkinButton.OnClick += MonsterSkinEvent;
	}
	
	void OnDisable ()
	{
		beanSkinButton.OnClick -= BeanSkinEvent;
		ninjaSkinButton.OnClick -= NinjaSkinEvent;
		piratesSkinButton.OnClick -= PiratesSkinEvent;
		heroSkinButton.OnClick -= HeroSkinEvent;
		monsterSkinButton.OnClick -= MonsterSkinEvent;
	}
	
	void BeanSkinEvent ()
	{
		
		// Ownership is stored as a string, and only the exact value "true" counts as owned.
		if (PlayerPrefsController.Instance.skins_bean == "true") {

			// Pressing the skin already in use does nothing, and InitInfo also disables that
			// button.
			if(PlayerPrefsController.Instance.beanSkinType != BeanSkinType.bean){

				PlayerPrefsController.Instance.UseSkin(BeanSkinType.bean);
				shopController.ChangeSkin(BeanSkinType.bean);
				InitInfo();
				 
			EffectMusicController.Instance.PlayButtonAudio ();
			
				
			}
			
		} else {
			
			// BuySkin returns whether the purchase went through. On success, the buttons and coin
			// label are redrawn and the buy sound plays.
			if (PlayerPrefsController.Instance.BuySkin (BeanSkinType.bean)) {
				InitInfo ();
				
				shopController.ShowCoinCountText ();
				
				EffectMusicController.Instance.Play(shopController.buyItemClip);
				
			} else {
				shopController.ShowFail(true);
			}
			
		}

	}
	
	void NinjaSkinEvent ()
	{
		
		if (PlayerPrefsController.Instance.skins_ninja == "true") {

			if(PlayerPrefsController.Instance.beanSkinType != BeanSkinType.ninja){

				PlayerPrefsController.Instance.UseSkin(BeanSkinType.ninja);
				shopController.ChangeSkin(BeanSkinType.ninja);
				InitInfo();
				
				EffectMusicController.Instance.PlayButtonAudio ();
			}
			
		} else {
			
			if (PlayerPrefsController.Instance.BuySkin (BeanSkinType.ninja)) {
				InitInfo ();
				
				shopController.ShowCoinCountText ();
				
				EffectMusicController.Instance.Play(shopController.buyItemClip);
				
			} else {
				shopController.ShowFail(true);
			}
			
		}
			
	}
	
	void PiratesSkinEvent ()
	{
		
		
		if (PlayerPrefsController.Instance.skins_pirates == "true") {

			if(PlayerPrefsController.Instance.beanSkinType != BeanSkinType.pirates){

				PlayerPrefsController.Instance.UseSkin(BeanSkinType.pirates);
				shopController.ChangeSkin(BeanSkinType.pirates);
				InitInfo();
				
				EffectMusicController.Instance.PlayButtonAudio ();
			}
			
		} else {
			
			if (PlayerPrefsController.Instance.BuySkin (BeanSkinType.pirates)) {
				InitInfo ();
				
				shopController.ShowCoinCountText ();
				
				EffectMusicController.Instance.Play(shopController.buyItemClip);
				
			} else {
				shopController.ShowFail(true);
			}
			
		}
	}
	
	void HeroSkinEvent ()
	{
		
		if (PlayerPrefsController.Instance.skins_hero == "true") {

			if(PlayerPrefsController.Instance.beanSkinType != BeanSkinType.hero){

				PlayerPrefsController.Instance.UseSkin(BeanSkinType.hero);
				shopController.ChangeSkin(BeanSkinType.hero);
				InitInfo();
				
				EffectMusicController.Instance.PlayButtonAudio ();
			}
			
		} else {
			
			if (PlayerPrefsController.Instance.BuySkin (BeanSkinType.hero)) {
				InitInfo ();
				
				shopController.ShowCoinCountText ();
				
				EffectMusicController.Instance.Play(shopController.buyItemClip);
				
			} else {
				shopController.ShowFail(true);
			}
			
		}
	}
	
	void MonsterSkinEvent ()
	{
		
		if (PlayerPrefsController.Instance.skins_monster == "true") {

			if(PlayerPrefsController.Instance.beanSkinType != BeanSkinType.monster){

				PlayerPrefsController.Instance.UseSkin(BeanSkinType.monster);
				shopController.ChangeSkin(BeanSkinType.monster);
				InitInfo();
				
				EffectMusicController.Instance.PlayButtonAudio ();
			}
			
		} else {
			
			if (PlayerPrefsController.Instance.BuySkin (BeanSkinType.monster)) {
				InitInfo ();
				
				shopController.ShowCoinCountText ();
				
				EffectMusicController.Instance.Play(shopController.buyItemClip);
				
			} else {
				shopController.ShowFail(true);
			}
			
		}
	}
	
	/// <summary>
	/// First sets each button to "shop_use" or "shop_buy" and shows price and coin only for unowned
	/// skins; the bean skin has no price objects. Next it enables and whitens every button, then
	/// grays out and disables the equipped one. This reset must come before the switch, or a
	/// previously equipped skin would stay gray. For example, owning ninja with bean equipped,
	/// pressing ninja leaves ninja gray on "shop_use1" and bean enabled on "shop_use".
	/// </summary>
	void InitInfo ()
	{
		if (PlayerPrefsController.Instance.skins_bean == "true") {
			beanSkinButtonSprite.spriteId = beanSkinButtonSprite.GetSpriteIdByName ("shop_use");
		} else {
			beanSkinButtonSprite.spriteId = beanSkinButtonSprite.GetSpriteIdByName ("shop_buy");
		}
		
		if (PlayerPrefsController.Instance.skins_ninja == "true") {
			ninjaSkinButtonSprite.spriteId = ninjaSkinButtonSprite.GetSpriteIdByName ("shop_use");
			priceTextNinja.renderer.enabled = false;
			coinSpriteNinja.renderer.enabled = false;
		} else {
			ninjaSkinButtonSprite.spriteId = ninjaSkinButtonSprite.GetSpriteIdByName ("shop_buy");
			priceTextNinja.renderer.enabled = true;
			coinSpriteNinja.renderer.enabled = true;
		}
		
		if (PlayerPrefsController.Instance.skins_pirates == "true") {
			piratesSkinButtonSprite.spriteId = piratesSkinButtonSprite.GetSpriteIdByName ("shop_use");
			priceTextPirates.renderer.enabled = false;
			coinSpritePirates.renderer.enabled = false;
		} else {
			piratesSkinButtonSprite.spriteId = piratesSkinButtonSprite.GetSpriteIdByName ("shop_buy");
			priceTextPirates.renderer.enabled = true;
			coinSpritePirates.renderer.enabled = true;
		}
		
		if (PlayerPrefsController.Instance.skins_hero == "true") {
			heroSkinButtonSprite.spriteId = heroSkinButtonSprite.GetSpriteIdByName ("shop_use");
			priceTextHero.renderer.enabled = false;
			coinSpriteHero.renderer.enabled = false;
		} else {
			heroSkinButtonSprite.spriteId = heroSkinButtonSprite.GetSpriteIdByName ("shop_buy");
			priceTextHero.renderer.enabled = true;
			coinSpriteHero.renderer.enabled = true;
		}
		
		if (PlayerPrefsController.Instance.skins_monster == "true") {
			monsterSkinButtonSprite.spriteId = monsterSkinButtonSprite.GetSpriteIdByName ("shop_use");
			priceTextMonster.renderer.enabled = false;
			coinSpriteMonster.renderer.enabled = false;
		} else {
			monsterSkinButtonSprite.spriteId = monsterSkinButtonSprite.GetSpriteIdByName ("shop_buy");
			priceTextMonster.renderer.enabled = true;
			coinSpriteMonster.renderer.enabled = true;
		}
		
		beanSkinButton.enabled = true;
		ninjaSkinButton.enabled = true;
		piratesSkinButton.enabled = true;
		heroSkinButton.enabled = true;
		monsterSkinButton.enabled = true;

		beanSkinButtonSprite.color = Color.white;
		ninjaSkinButtonSprite.color = Color.white;
		piratesSkinButtonSprite.color = Color.white;
		heroSkinButtonSprite.color = Color.white;
		monsterSkinButtonSprite.color = Color.white;

		switch (PlayerPrefsController.Instance.beanSkinType) {
		case BeanSkinType.bean:
			beanSkinButtonSprite.spriteId = beanSkinButtonSprite.GetSpriteIdByName ("shop_use1");
			beanSkinButtonSprite.color = Color.gray;
			beanSkinButton.enabled = false;
			break;
			case BeanSkinType.ninja:
			ninjaSkinButtonSprite.spriteId = ninjaSkinButtonSprite.GetSpriteIdByName ("shop_use1");
			ninjaSkinButtonSprite.color = Color.gray;

			ninjaSkinButton.enabled = false;
			break;
			case BeanSkinType.pirates:
			piratesSkinButtonSprite.spriteId = piratesSkinButtonSprite.GetSpriteIdByName ("shop_use1");
			piratesSkinButtonSprite.color = Color.gray;

			piratesSkinButton.enabled = false;
			break;
			case BeanSkinType.hero:
			heroSkinButtonSprite.spriteId = heroSkinButtonSprite.GetSpriteIdByName ("shop_use1");
			heroSkinButtonSprite.color = Color.gray;

			heroSkinButton.enabled = false;
			break;
			case BeanSkinType.monster:
			monsterSkinButtonSprite.spriteId = monsterSkinButtonSprite.GetSpriteIdByName ("shop_use1");
			monsterSkinButtonSprite.color = Color.gray;

			monsterSkinButton.enabled = false;
			break;
		// Any other skin value leaves every button enabled.
		default:
			break;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
