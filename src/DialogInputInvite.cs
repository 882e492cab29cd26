/*
 * Invite-code entry dialog: OnCreate finds the input field and the hidden error sprite, and OK
 * checks the typed code with InviteActivityController. A valid code adds 600 coins, sets the
 * GiftInvite flag, calls HandleInviteEvent on ControllerObject and closes. An invalid code fades
 * the error sprite out.
 */
using UnityEngine;
using System.Collections;

public class DialogInputInvite : DialogCommon {
	
	// input string
	private InputFeildController inviteCode = null;

	// error string
	private tk2dSprite errorSprite = null;
	void HandleCancel()
	{
		StartCoroutine("Close");
	}
	
	void HandleOk()
	{
		Debug.Log("inviteCode : " + inviteCode.InputContent);
		if(InviteActivityController.Instance.MatchInviteCode(inviteCode.InputContent))
		{
			// success
			// coin  +
        	PlayerPrefsController.Instance.AddCoin(600);
			
			PlayerPrefs.SetInt("GiftInvite",1);

	    	GameObject.Find("ControllerObject").GetComponent<GameLevelButtonController>().HandleInviteEvent();


			// close dialog
			StartCoroutine("Close");		
		}
		else
		{
			// error
			StartCoroutine("ShowWrong");
		}
		
	}
	
	IEnumerator ShowWrong()
	{
			
		if(!errorSprite.gameObject.activeSelf)
		{
			errorSprite.gameObject.SetActive(true);
		}		
				
		// A sprite that has fully faded is reset to full opacity, while one still partly visible
		// keeps fading from its current alpha.
		if(errorSprite.color.a <= 0)
		{
			errorSprite.color +=	new Color(0,0,0,1);
		}
		
		while(true)
		{
			// Alpha drops by 0.1 every 0.1 s, so from 1 it vanishes after about ten steps (roughly
			// one second), and the coroutine then waits another 0.2 s.
			errorSprite.color -= new Color(0,0,0,0.1f);
			yield return new WaitForSeconds(0.1f);
			if(errorSprite.color.a<=0)
			{
				yield return new WaitForSeconds(0.2f);
				break;
			}

		}
		
	}
	
	public override void  OnCreate ()  
	{	
		base.OnCreate();
		Transform temp_inputFeild = transform.FindChild("window/InputFeild");
		if(temp_inputFeild)
		{
			inviteCode = temp_inputFeild.GetComponent<InputFeildController>();
			temp_inputFeild.SetLocalPositionZ(transform.localPosition.z);
		}
		
		Transform temp_errorSprite = transform.FindChild("window/Content/error");
		if(temp_errorSprite)
		{
			temp_errorSprite.gameObject.SetActive(false);
			errorSprite = temp_errorSprite.GetComponent<tk2dSprite>();
		}
	}
	
	public override void OnClose ()
	{
		base.OnClose();
	
	}
}
