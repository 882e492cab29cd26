// Stand-in for 2D Toolkit's (tk2d) text mesh: keeps the text and colour it shows. Plain own code, not tk2d's.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	// tk2d rebuilds its mesh here; the stand-in has no mesh, the text is shown as it is.
	public void Commit()
	{
	}
}
