/*
 * Shows an App Store purchase result hint. The OK button stays hidden until Success or Fail swaps
 * the sprite. Clicking it plays the button sound and destroys the hint.
 */
using UnityEngine;

public class AppStoreHintController : MonoBehaviour {
	
	public tk2dUIItem okButton;
	
	public tk2dSprite hintSprite;
	
	// Use this for initialization
	
	void Awake () {
		okButton.gameObject.SetActive(false);
	}
	
	void OnEnable()
	{
		// Subscribing on enable and removing on disable keeps exactly one handler attached while
		// the object is active.
		okButton.OnClick += DestoryMySelf;
	}
	
	void OnDisable()
	{
		okButton.OnClick -= DestoryMySelf;
	}
	
	private void DestoryMySelf()
	{
		EffectMusicController.Instance.PlayButtonAudio();
		Destroy(gameObject);
	}
	
	public void Success()
	{
		okButton.gameObject.SetActive(true);
		hintSprite.spriteId = hintSprite.GetSpriteIdByName("appstoreSuccessHint");
	}
	
	public void Fail()
	{
		okButton.gameObject.SetActive(true);
		hintSprite.spriteId = hintSprite.GetSpriteIdByName("appstoreFailHint");
	}
	
}
