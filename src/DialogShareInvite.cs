/*
 * Share dialog: OK sends a fixed share message containing the player's invite code, sets the
 * ShareInivte flag to 1 and closes.
 */
using UnityEngine;

public class DialogShareInvite : DialogCommon {
	
	
	void HandleCancel()
	{
		StartCoroutine("Close");
	}
	
	void HandleOk()
	{
			Debug.Log(InviteActivityController.Instance.game_inviteCodeStr);
		
		EasySDK.CallShare("#豆兵传奇#发现一款很好玩的游戏，使用我的邀请码："+
		 InviteActivityController.Instance.game_inviteCodeStr+ "可获得300金币哦！快来挑战吧！");

		   PlayerPrefs.SetInt("ShareInivte",1);

      StartCoroutine("Close");
	}
}
