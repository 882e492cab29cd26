/*
 * Shrinks the button while it is pressed; on release, plays a click, marks the player as an old
 * user and loads HomeScene.
 */
using UnityEngine;

public class SaveButtonController : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void OnMouseDown ()
	{
		gameObject.transform.localScale = new Vector3 (0.9f, 0.9f, 1f);
	}
	
	void OnMouseUp ()
	{
		EffectMusicController.Instance.PlayButtonAudio ();
		
		gameObject.transform.localScale = new Vector3 (1f, 1f, 1f);
		
		// The old-user flag is set before the scene load, so the change is in place when HomeScene
		// starts.
		PlayerPrefsController.Instance.ChangeToOldUser ();
		
		Application.LoadLevel ("HomeScene");
	}
}
