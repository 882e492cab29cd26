/*
 * Reusable text input that lays an immediate-mode GUI text field over the inputFeildBG sprite and
 * copies what is typed into inputText, which InputContent returns. The field's screen rectangle is
 * measured only once, in Start, so later moves of the sprite are not followed.
 */
using UnityEngine;

public class InputFeildController : MonoBehaviour {

	public tk2dSprite inputFeildBG;
	public tk2dTextMesh inputText ;
	[HideInInspector]
	private string inputString;
	Rect TextFeildRect;
	
	public GUISkin skin;


		
	public string InputContent
	{
		get 
		{
			string temp_inputContent = null;
			temp_inputContent = inputText.text;
			return temp_inputContent;
			
		}
	}
	
	void Start () 
	{
		GetScreenRect();
	}
	
	
	void GetScreenRect()
	{
		float temp_width = Screen.width;
		float temp_worldWidth =  Camera.main.ScreenToWorldPoint(new Vector3(temp_width,0,0)).x;
		float temp_scale = temp_width/temp_worldWidth;
		Debug.Log(temp_scale);
		
		float guiRectWidth = inputFeildBG.renderer.bounds.extents.x * temp_scale *2;
		float guiRectHeight = inputFeildBG.renderer.bounds.extents.y * temp_scale *2;
		
		Vector3 bgCenter = inputFeildBG.renderer.bounds.center;
		
		Vector3 guiRect_pos = Camera.main.WorldToScreenPoint(new Vector3(bgCenter.x-inputFeildBG.renderer.bounds.extents.x,bgCenter.y+inputFeildBG.renderer.bounds.extents.y,0));
		guiRect_pos.y = Screen.height - guiRect_pos.y;
		
		TextFeildRect = new Rect(guiRect_pos.x,guiRect_pos.y,guiRectWidth,guiRectHeight);

	}

	void OnGUI()
	{
		GUI.skin = skin;
		// Input is capped at 6 characters, and Commit rebuilds the tk2d mesh so the typed text
		// appears on the sprite.
		inputText.text=  GUI.TextField(TextFeildRect,inputText.text,6);
		inputText.Commit();
	}
	
}
