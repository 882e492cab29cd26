/*
 * Invite-code entry panel that lays an immediate-mode GUI text field over a tk2d sprite and checks
 * the typed code against the bundled list. Start loads the list through InviteActivityController
 * and measures the sprite's screen rectangle once. OnGUI then copies each keystroke into
 * InviteCodeText. The Yes button checks that text, and No destroys the panel.
 */
using UnityEngine;

public class InputDialog : MonoBehaviour {

	public tk2dUIItem YesButton;
	public tk2dUIItem NoButton;
	public tk2dSprite TextFeild;
	Rect TextFeildRect;
	public tk2dTextMesh InviteCodeText ;
	public Transform BgCover;
	public GUISkin skin;
	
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
			// A match needs a listed code that differs from the player's own code; a failed match
			// hides BgCover but leaves the panel open.
			if(MatchInviteCode())
			{
				Debug.Log("give your gift");
				
			}
			else
			{
				Debug.Log("your code is wrong");
				BgCover.gameObject.SetActive(false);
				
			}
		}
		if(obj.name=="NoButton")
		{
			 
			Destroy(gameObject);
		}
	}
	
	void Start () 
	{
		InviteActivityController.Instance.Init();
		GetScreenRect();
	}
	
	
	void GetScreenRect()
	{
		float temp_width = Screen.width;
		float temp_worldWidth =  Camera.main.ScreenToWorldPoint(new Vector3(temp_width,0,0)).x;
		// Pixels per world unit, taken as screen width over the world x of the right screen edge;
		// e.g. 960 px over x 480 gives 2, so a sprite with extents.x 50 becomes a 200 px wide
		// field.
		float temp_scale = temp_width/temp_worldWidth;
		Debug.Log(temp_scale);
		Debug.Log(TextFeild.renderer.bounds.extents);
		
		float guiRectWidth = TextFeild.renderer.bounds.extents.x * temp_scale *2;
		float guiRectHeight = TextFeild.renderer.bounds.extents.y * temp_scale *2;
		
		Vector3 bgCenter = TextFeild.renderer.bounds.center;
		
		Vector3 guiRect_pos = Camera.main.WorldToScreenPoint(new Vector3(bgCenter.x-TextFeild.renderer.bounds.extents.x,bgCenter.y+TextFeild.renderer.bounds.extents.y,0));
		// World-to-screen points count y up from the bottom while GUI rects count it down from the
		// top, so the sprite's top-left corner is flipped.
		guiRect_pos.y = Screen.height - guiRect_pos.y;
		
		TextFeildRect = new Rect(guiRect_pos.x,guiRect_pos.y,guiRectWidth,guiRectHeight);

	}


	private bool MatchInviteCode()
	{
		string[] temp_codes =  InviteActivityController.Instance.game_inviteCodes;
		for(int i=0;i<temp_codes.Length;i++)
		{
			Debug.Log(temp_codes[i]);
			
			if(temp_codes[i]==InviteCodeText.text&&InviteActivityController.Instance.game_inviteCodeStr!=InviteCodeText.text)
			{
				return true;
			}
		}
		return false;
	}
	
	
	void OnGUI()
	{
		GUI.skin = skin;
		
		InviteCodeText.text=  GUI.TextField(TextFeildRect,InviteCodeText.text,6);
		InviteCodeText.Commit();
		
	}
	// Update is called once per frame
	void Update () {
	
	}
}
