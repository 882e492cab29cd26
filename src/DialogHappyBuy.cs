/*
 * Purchase offer whose OK starts a purchase and closes. Cancel closes too, and when the main
 * camera's GameController reports isGame, it also calls ShowFail.
 */
using UnityEngine;

public class DialogHappyBuy : DialogCommon {
	
	void HandleCancel()
	{
		StartCoroutine("Close");
		GameController temp_gameController = Camera.main.gameObject.GetComponent<GameController>();
		bool isGame = false;
		if(temp_gameController)
		{
			isGame = temp_gameController.isGame;
			Debug.Log("Buy Bean 1");
		}
		
		if(isGame)
		{
			Debug.Log("Buy Bean 2");
			temp_gameController.ShowFail();
		}
		
		Debug.Log("Buy Bean Fail");
	}
	
	void HandleOk()
	{
		MMPay.Instance.BuyFromMM_Twenty(false);
		StartCoroutine("Close");
	}
}
