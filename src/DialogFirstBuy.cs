/*
 * First-purchase offer: OK starts the purchase call before closing, and Cancel only closes.
 */
using UnityEngine;

public class DialogFirstBuy : DialogCommon
{

	void HandleCancel()
	{
		StartCoroutine("Close");
	}
	
	void HandleOk()
	{
		MMPay.Instance.BuyFromMM_First();
		StartCoroutine("Close");
	}
}
