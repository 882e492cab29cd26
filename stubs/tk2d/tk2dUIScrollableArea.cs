// Stand-in for 2D Toolkit's (tk2d) vertical scroll area: a new content length scrolls contentContainer back
// to the top. Plain own code, not tk2d's.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;
	[SerializeField]
	float contentLength;

	public float ContentLength {
		get { return contentLength; }
		set {
			contentLength = value;
			if (contentContainer != null) {
				Vector3 p = contentContainer.transform.localPosition;
				contentContainer.transform.localPosition = new Vector3(p.x, 0f, p.z);
			}
		}
	}
}
