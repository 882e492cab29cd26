/*
 * Pressing S opens the ToolsBuy dialog through the overload without level or chance gating.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {

	void Update () {
	
		if(Input.GetKeyDown(KeyCode.S))
		{
			DialogManager.Instance.OpenDialog(DialogManager.eDialog.ToolsBuy);
		}
	}
}
