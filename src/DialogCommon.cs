/*
 * Standard OK/Cancel dialog: OnCreate points the two buttons under window at this object by method
 * name, and both handlers close the dialog. OnClose then destroys it after the close tween.
 * Subclasses replace HandleOk and HandleCancel by declaring methods with the same names.
 */
using UnityEngine;

/// <summary>
/// Dialog common.
/// </summary>
public class DialogCommon : DialogBase {

	public void SetButtonEvent(string btnpath, GameObject targetObj, string handleEvent)
	{
		tk2dUIItem temp_button = FindButton(btnpath);
		
			if(temp_button)
			{
				// tk2dUIItem delivers clicks through SendMessage, so the handler is found by its
				// name string.
				temp_button.sendMessageTarget = targetObj;
				
				temp_button.SendMessageOnClickMethodName =  handleEvent;
			}
			
	}
	
	protected tk2dUIItem FindButton(string btnpath)
	{
		Transform temp_button = transform.FindChild(btnpath);
		
		if(temp_button)
		{
			return temp_button.GetComponent<tk2dUIItem>();
			
		}
			Debug.Log("button do not find!");

		return null;
		
	}
	
	
	public override void OnCreate ()  
	{	
		Debug.Log("Oncreate");
		SetButtonEvent("window/Cancel_Button",gameObject,"HandleCancel");
		
		SetButtonEvent("window/OK_Button",gameObject,"HandleOk");
		
	}
	
	 void HandleCancel()
	{
		StartCoroutine("Close");
	}
	
	void HandleOk()
	{
		StartCoroutine("Close");
	}  
	
	public override void OnClose ()
	{
		Destroy(gameObject);
	}
}
