/*
 * Drives the four in-game prop buttons. A press spends a stored prop only when the shooter is
 * Ready and the count is positive. When the count is zero, the press opens the shop instead,
 * creating it once from Resources and reusing it afterwards. After a special prop is used, the
 * bean it replaces has its prop refunded, and the labels and buttons are refreshed from
 * PlayerPrefsController.
 */
using UnityEngine;

public class SkillController : MonoBehaviour
{
	
	public GameController gameController;
	
	public tk2dUIItem chameleonButton;
	public tk2dUIItem bombButton;
	public tk2dUIItem clearButton;
	public tk2dUIItem exchangeButton;
	
	public tk2dTextMesh chameleonCountText;
	public tk2dTextMesh bombCountText;
	public tk2dTextMesh clearCountText;
	public tk2dTextMesh exchangeCountText;
	
	/// <summary>
	/// When this is true, replacing a loaded clear bean (tag 9) gives no refund. A clear bought
	/// through this controller resets it to false.
	/// </summary>
	public bool isPowerSkill;
	
	public AudioClip change_props_clip;
	
	public BuyBeansController buyBeans;
	
	/// <summary>
	/// Created on the first shop request and kept afterwards. Later requests only refresh the coin
	/// label and reactivate this instance.
	/// </summary>
	GameObject storeObject;
	
	// Use this for initialization
	void Start ()
	{
		CheckPropsCount ();
	}
	
	void OnEnable ()
	{
		// OnDown fires as the button is pressed, not on release.
		chameleonButton.OnDown += UseSkillChameleon;
		
		bombButton.OnDown += UseSkillBomb;
		
		clearButton.OnDown += UseSkillClear;
		exchangeButton.OnDown += UseSkillExchange;
	}
	
	void OnDisable ()
	{
		chameleonButton.OnDown -= UseSkillChameleon;
		
		bombButton.OnDown -= UseSkillBomb;
		
		clearButton.OnDown -= UseSkillClear;
		
		exchangeButton.OnDown -= UseSkillExchange;
	}

	void ShowShop(){

		EffectMusicController.Instance.PlayButtonAudio ();
		
		if (storeObject == null) {
			GameObject Object = Resources.Load("StoreObject") as GameObject;
			storeObject = GameObject.Instantiate(Object, Object.transform.position, Quaternion.identity) as GameObject;
		}
		
		storeObject.GetComponent<ShopController> ().ShowCoinCountText ();
		storeObject.SetActive (true);
	}
	
	void UseSkillExchange ()
	{
		// A press with props left while the shooter is not Ready does nothing. Only an empty count
		// opens the shop, whatever the shooter state.
		if (gameController.shootStat == ShootStat.able && PlayerPrefsController.Instance.props_exchangeCount > 0) {
			EffectMusicController.Instance.Play(change_props_clip);
			
			PlayerPrefsController.Instance.UseExchange ();
			
			// Exchange does not call CheckAlreadySkill, so swapping beans never refunds a prop.
			gameController.ExchangeShootBean ();
			
			CheckPropsCount ();
			
		} else if (PlayerPrefsController.Instance.props_exchangeCount <= 0) {
			
			ShowShop();

		}
	}
	
	void UseSkillChameleon ()
	{
		if (gameController.shootStat == ShootStat.able && PlayerPrefsController.Instance.props_chameleonCount > 0) {
			EffectMusicController.Instance.Play(change_props_clip);
			
			// The refund must run before the bean is replaced, because it reads the tag of the
			// bean still loaded. For example, with a bomb bean (tag 8) loaded, pressing chameleon
			// gives the bomb back, loads a chameleon and spends one chameleon.
			CheckAlreadySkill ();
			
			gameController.ChangeToChameleon ();
			
			PlayerPrefsController.Instance.UseChameleon ();
			
			CheckPropsCount ();
		} else if (PlayerPrefsController.Instance.props_chameleonCount <= 0) {
			
			ShowShop();

		}
	}
	
	void UseSkillBomb ()
	{
		if (gameController.shootStat == ShootStat.able && PlayerPrefsController.Instance.props_bombCount > 0) {
			EffectMusicController.Instance.Play(change_props_clip);
			
			CheckAlreadySkill ();
			
			gameController.ChangeToBomb ();
			
			PlayerPrefsController.Instance.UseBomb ();
			
			CheckPropsCount ();
			
		} else if (PlayerPrefsController.Instance.props_bombCount <= 0) {
			
			ShowShop();

		}
	}
	
	void UseSkillClear ()
	{
		if (gameController.shootStat == ShootStat.able && PlayerPrefsController.Instance.props_clearCount > 0) {
			EffectMusicController.Instance.Play(change_props_clip);
			
			CheckAlreadySkill ();
			
			gameController.ChangeToClear ();
			
			PlayerPrefsController.Instance.UseClear ();
			
			CheckPropsCount ();
			
			isPowerSkill = false;
			
		} else if (PlayerPrefsController.Instance.props_clearCount <= 0) {
			
			ShowShop();

		}
	}
	
	void CheckAlreadySkill ()
	{
		// Tags 7, 8 and 9 map to chameleon, bomb and clear refunds. Any other tag refunds nothing.
		int tag = gameController.newShootBean.GetComponent<BeanController> ().beanTag;

		if (tag == 7) {
			PlayerPrefsController.Instance.GiveBackChameleon();
		} else if (tag == 8) {
			PlayerPrefsController.Instance.GiveBackBomb();
		} else if (tag == 9) {
			if(!isPowerSkill){
				PlayerPrefsController.Instance.GiveBackClear();
			}
		}
	}
	
	public void DisableSkill ()
	{
		clearButton.enabled = false;
		bombButton.enabled = false;
		chameleonButton.enabled = false;
		exchangeButton.enabled = false;
	}
	
	/// <summary>
	/// Re-enables and whitens only the buttons whose count is positive. DisableSkill is the only
	/// method here that turns buttons off. Each button's first child must carry a tk2dSlicedSprite.
	/// </summary>
	public void CheckPropsCount ()
	{	
		if (PlayerPrefsController.Instance.props_chameleonCount > 0) {
			chameleonButton.enabled = true;
			chameleonButton.transform.GetChild (0).gameObject.GetComponent<tk2dSlicedSprite> ().color = Color.white;
		}

		if (PlayerPrefsController.Instance.props_bombCount > 0) {
			bombButton.enabled = true;
			bombButton.transform.GetChild (0).gameObject.GetComponent<tk2dSlicedSprite> ().color = Color.white;
		}
		
		if (PlayerPrefsController.Instance.props_clearCount > 0) {
			clearButton.enabled = true;
			clearButton.transform.GetChild (0).gameObject.GetComponent<tk2dSlicedSprite> ().color = Color.white;
		}
		
		if (PlayerPrefsController.Instance.props_exchangeCount > 0) {
			exchangeButton.enabled = true;
			exchangeButton.transform.GetChild (0).gameObject.GetComponent<tk2dSlicedSprite> ().color = Color.white;
		}
	
		// All four labels are always rewritten, including zero counts.
		exchangeCountText.text = PlayerPrefsController.Instance.props_exchangeCount.ToString ();
		exchangeCountText.Commit ();
		
		chameleonCountText.text = PlayerPrefsController.Instance.props_chameleonCount.ToString ();
		chameleonCountText.Commit ();
		
		bombCountText.text = PlayerPrefsController.Instance.props_bombCount.ToString ();
		bombCountText.Commit ();

		clearCountText.text = PlayerPrefsController.Instance.props_clearCount.ToString ();
		clearCountText.Commit ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
