/*
 * Locked-level notice that shows how many stars are needed; OK loads GameLevelScene and closes,
 * and Cancel just closes.
 */
using UnityEngine;

public class DialogLevelLock : DialogCommon
{
	
	private tk2dTextMesh StarNumText;
	void HandleCancel()
	{
		StartCoroutine("Close");
	}
	
	void HandleOk()
	{
		 Application.LoadLevel("GameLevelScene");



		StartCoroutine("Close");
	}
	
	
	
	public override void OnCreate ()  
	{	
		base.OnCreate();

		Transform temp_starNumText = transform.FindChild("window/Content/StarNumText");
		
		if(temp_starNumText)
		{
			// set num;
			int temp_gameLevel = GameDataController.Instance.currentGameLevel;
			StarNumText = temp_starNumText.GetComponent<tk2dTextMesh>();
			// Three stars per level of currentGameLevel, e.g. level 4 shows 12.
			StarNumText.text = ""+3*temp_gameLevel;
			StarNumText.Commit();
			Debug.Log("current level is " + temp_gameLevel);
		}
		else
		{
			Debug.Log("star num text do not find.");
		}
	}
	

}
