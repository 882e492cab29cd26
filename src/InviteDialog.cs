/*
 * Panel that displays the player's own invite code: Start makes sure the list is loaded and copies
 * game_inviteCodeStr into the text mesh. Yes only hides the backdrop cover, and No also destroys
 * the panel.
 */
using UnityEngine;

public class InviteDialog : MonoBehaviour {

	public tk2dUIItem YesButton;
	public tk2dUIItem NoButton;
	public tk2dTextMesh InviteCodeText ;
	public Transform BgCover;
	
	void OnEnable()
	{
		YesButton.OnClickUIItem += HandleButtonEvent;
		NoButton.OnClickUIItem += HandleButtonEvent;
	}
	
	void OnDisable()
	{
		YesButton.OnClickUIItem -= HandleButtonEvent;
		NoButton.OnClickUIItem -= HandleButtonEvent;
	}
	
	private void HandleButtonEvent(tk2dUIItem obj)
	{
		if(obj.name=="YesButton")
		{
			BgCover.gameObject.SetActive(false);
		}
		if(obj.name=="NoButton")
		{
			BgCover.gameObject.SetActive(false);
			Destroy(gameObject);
		}
	}
	
	void Start () 
	{
		InviteActivityController.Instance.Init();
	
		string temp_codeString = InviteActivityController.Instance.game_inviteCodeStr;
		
		
		InviteCodeText.text = temp_codeString;
		
		InviteCodeText.Commit();
		
		
	}
	
	// Update is called once per frame
	void Update () {
	
		// The C key deletes the stored code, and a new one is picked only when the controller
		// singleton is next created.
		if(Input.GetKeyDown(KeyCode.C))
		{
			Debug.Log("clear");
			InviteActivityController.Instance.ClearKey();	
		}
	}
}
