/*
 * Energy purchase dialog whose buttons only close it and log which one was pressed.
 */
using UnityEngine;
 
public class DialogBuyEnergy : DialogCommon {


	void HandleCancel()
	{
		StartCoroutine("Close");
		Debug.Log("Handle Cancel");
	}
	
	void HandleOk()
	{
		StartCoroutine("Close");
		Debug.Log("Handle OK");
	}
}
