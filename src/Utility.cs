/*
 * Small transform helpers used by the dialogs.
 */
using UnityEngine;

public static class Utility {

	public static void SetParent (GameObject child, Transform parent, bool clearTransform) {
		child.transform.parent = parent;
		// The parent setter keeps the world pose. With clearTransform the local values are then
		// reset, so the child sits on its parent's origin, unrotated, at unit scale.
		if (clearTransform) {
			child.transform.localPosition = new Vector3(0, 0, 0);
			child.transform.localRotation = Quaternion.identity;
			child.transform.localScale = new Vector3(1, 1, 1);
		}
	}

	public static void SetLocalPositionZ (this Transform t, float z) {
		Vector3 temp_position = t.localPosition;
		t.localPosition = new Vector3(temp_position.x, temp_position.y, z);
	}
}
