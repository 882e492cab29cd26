// Stand-in for 2D Toolkit's (tk2d) vertical scroll area: Value (0 top .. 1 bottom) scrolls contentContainer
// up by Value * (ContentLength - VisibleAreaLength). Plain own code, not tk2d's.
using System;
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;
	[SerializeField]
	float contentLength;
	[SerializeField]
	float visibleAreaLength;
	[SerializeField]
	float scrollValue;

	public float ContentLength {
		get { return contentLength; }
		set { contentLength = value; MoveContent(); }
	}

	public float VisibleAreaLength {
		get { return visibleAreaLength; }
		set { visibleAreaLength = value; MoveContent(); }
	}

	public float Value {
		get { return scrollValue; }
		set { scrollValue = Math.Clamp(value, 0f, 1f); MoveContent(); }
	}

	void MoveContent()
	{
		if (contentContainer == null) {
			return;
		}
		Vector3 p = contentContainer.transform.localPosition;
		contentContainer.transform.localPosition = new Vector3(p.x, scrollValue * Math.Max(0f, contentLength - visibleAreaLength), p.z);
	}
}
