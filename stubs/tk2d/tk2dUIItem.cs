// Stand-in for 2D Toolkit's (tk2d) UI button item: press/release/click events and a click message to a
// target object. Plain own code, not tk2d's.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;
	public event Action<tk2dUIItem> OnClickUIItem;

	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";

	// A press and release on the item (the player's click); a disabled or inactive item ignores it.
	public void SimulateClick()
	{
		if (!enabled || !gameObject.activeInHierarchy) {
			return;
		}
		if (OnDown != null) {
			OnDown();
		}
		if (OnUp != null) {
			OnUp();
		}
		if (OnClick != null) {
			OnClick();
		}
		if (OnClickUIItem != null) {
			OnClickUIItem(this);
		}
		if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName)) {
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this);
		}
	}
}
