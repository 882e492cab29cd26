/*
 * Runs a props shop panel where each of four buttons buys one unit of an item through
 * PlayerPrefsController. The four purchase handlers share one pattern: a true result refreshes the
 * item counts, the coin display on ShopController and plays its purchase clip, while a false
 * result asks ShopController to show its failure display.
 */
using UnityEngine;

public class PropsShopController : MonoBehaviour {
	
	public ShopController shopController;
	
	public tk2dUIItem 	buyChameleonButton;
	public tk2dUIItem 	buyBombButton;
	public tk2dUIItem 	buyClearButton;
	public tk2dUIItem 	buyExchangeButton;  

	public tk2dTextMesh chameleonCountText;
	public tk2dTextMesh bombCountText;
	public tk2dTextMesh clearCountText;
	public tk2dTextMesh exchangeCountText;
	
	public tk2dTextMesh bombPriceText;
	public tk2dTextMesh clearPriceText;
	public tk2dTextMesh clearBeanNumberText;
	public tk2dTextMesh bombBeanNumberText;

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps handlers from stacking up when the
	/// panel is enabled again.
	/// </summary>
	private void OnEnable(){
		buyChameleonButton.OnClick 	+= BuyChameleonEvent;
		buyBombButton.OnClick 		+= BuyBombEvent;
		buyClearButton.OnClick 		+= BuyClearEvent;
		buyExchangeButton.OnClick 	+= BuyExchangeEvent;
	}
	
	private void OnDisable(){
		buyChameleonButton.OnClick 	-= BuyChameleonEvent;
		buyBombButton.OnClick 		-= BuyBombEvent;
		buyClearButton.OnClick 		-= BuyClearEvent;
		buyExchangeButton.OnClick 	-= BuyExchangeEvent; 
	}

	//换装券
	void BuyExchangeEvent(){
		
		// The item bought is decided by which PlayerPrefsController method is called, and the
		// requested quantity is always one.
		if(PlayerPrefsController.Instance.BuyExchange(1)){
			ShowPropsCountText();
			shopController.ShowCoinCountText();
			EffectMusicController.Instance.Play(shopController.buyItemClip);
		} else {
			shopController.ShowFail(true);
		}
	}
	
	//变色丸
	void BuyChameleonEvent(){
		
		if(PlayerPrefsController.Instance.BuyChameleon(1)){
			ShowPropsCountText();
			shopController.ShowCoinCountText();
			EffectMusicController.Instance.Play(shopController.buyItemClip);
		} else {
			shopController.ShowFail(true);
		}
	}

	//爆破弹
	void BuyBombEvent(){
				
		if(PlayerPrefsController.Instance.BuyBomb(1)){
			ShowPropsCountText();
			shopController.ShowCoinCountText();
			EffectMusicController.Instance.Play(shopController.buyItemClip);
		} else {
			shopController.ShowFail(true);
		}
	}

	//清屏弹
	void BuyClearEvent(){
		
		if(PlayerPrefsController.Instance.BuyClear(1)){
			ShowPropsCountText();
			shopController.ShowCoinCountText();
			EffectMusicController.Instance.Play(shopController.buyItemClip);
		} else {
			shopController.ShowFail(true);
		}
	}
	
	// Use this for initialization
	void Start () {
		// Fills the labels once at startup, and after that they are only refreshed by a successful
		// purchase.
		ShowPropsCountText();
	}
	
	/// <summary>
	/// 显示道具的数量
	/// </summary>
	public void ShowPropsCountText(){
		
		 // Appending "" turns each count into a string, and Commit is needed for tk2d to rebuild
		 // the mesh with the new text.
		 exchangeCountText.text = PlayerPrefsController.Instance.props_exchangeCount + "";
		 exchangeCountText.Commit();
		
		 chameleonCountText.text = PlayerPrefsController.Instance.props_chameleonCount + "";
		 chameleonCountText.Commit();

		 bombCountText.text = PlayerPrefsController.Instance.props_bombCount + "";
		 bombCountText.Commit();
	
		 clearCountText.text = PlayerPrefsController.Instance.props_clearCount + "";
		 clearCountText.Commit();
		
		// The price rises 10 per grade, so bomb grade 2 shows 60 + 20 = 80.
		bombPriceText.text = (60 + PlayerPrefsController.Instance.props_bombGrade * 10) + "";
		bombPriceText.Commit();
				
		// Clear grade 2 gives 80 + 20 = 100.
		clearPriceText.text = (80 + PlayerPrefsController.Instance.props_clearGrade * 10) + "";
		clearPriceText.Commit();
		
		// Grows 3 per grade: grade 2 gives 5 + 6 = 11.
		clearBeanNumberText.text = (5 + PlayerPrefsController.Instance.props_clearGrade * 3) + "";
		clearBeanNumberText.Commit();
		
		// Unlike the clear figure, this shows the bomb grade itself with no base or multiplier.
		bombBeanNumberText.text = PlayerPrefsController.Instance.props_bombGrade + "";
		bombBeanNumberText.Commit();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
