/*
 * Tools purchase offer: OK starts the purchase call before closing, and Cancel only closes.
 */
using UnityEngine;

public class DialogToolsBuy : DialogCommon {
	
	void HandleCancel()
	{
		StartCoroutine("Close");
	}
	
	void HandleOk()
	{
		MMPay.Instance.BuyFromMM_Ten(false);
		StartCoroutine("Close");
	}
}
