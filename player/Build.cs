// The player's small helper set for building scenes and prefabs in code (the part of Unity's scene and
// prefab files, which are not in this repository). Positions are screen pixels, origin bottom-left.
using UnityEngine;

public static class Build
{
	// A new object; with a parent its position is local to it.
	public static GameObject Obj (string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject go = new GameObject (name);
		if (parent != null) {
			go.transform.parent = parent;
			go.transform.localPosition = new Vector3 (x, y, z);
		} else {
			go.transform.position = new Vector3 (x, y, z);
		}
		if (!active) {
			go.SetActive (false);
		}
		return go;
	}

	public static T Add<T> (GameObject go) where T : Component
	{
		return go.AddComponent<T> ();
	}

	public static tk2dSprite Sprite (string name, Transform parent, float x, float y, string sprite, bool active = true)
	{
		tk2dSprite s = Obj (name, parent, x, y, 0, active).AddComponent<tk2dSprite> ();
		s.SetSprite (sprite);
		return s;
	}

	public static tk2dSlicedSprite Sliced (string name, Transform parent, float x, float y, string sprite, float w = 120, float h = 60)
	{
		tk2dSlicedSprite s = Obj (name, parent, x, y).AddComponent<tk2dSlicedSprite> ();
		s.SetSprite (sprite);
		s.dimensions = new Vector2 (w, h);
		return s;
	}

	public static tk2dClippedSprite Clipped (string name, Transform parent, float x, float y, string sprite)
	{
		tk2dClippedSprite s = Obj (name, parent, x, y).AddComponent<tk2dClippedSprite> ();
		s.SetSprite (sprite);
		return s;
	}

	public static tk2dTextMesh Text (string name, Transform parent, float x, float y, string text = "")
	{
		tk2dTextMesh t = Obj (name, parent, x, y).AddComponent<tk2dTextMesh> ();
		t.text = text;
		t.Commit ();
		return t;
	}

	public static BoxCollider Box (GameObject go, float w, float h, float d = 10)
	{
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.size = new Vector3 (w, h, d);
		return box;
	}

	// A tk2dUIItem with a BoxCollider; child 0 is its tk2dSlicedSprite named "Sprite".
	public static tk2dUIItem Button (string name, Transform parent, float x, float y, string sprite, float w = 120, float h = 60, bool active = true)
	{
		GameObject go = Obj (name, parent, x, y, 0, active);
		Sliced ("Sprite", go.transform, 0, 0, sprite, w, h);
		Box (go, w, h);
		return go.AddComponent<tk2dUIItem> ();
	}

	public static tk2dSlicedSprite SlicedOf (tk2dUIItem button)
	{
		return button.transform.GetChild (0).GetComponent<tk2dSlicedSprite> ();
	}

	public static AudioClip Clip (string name)
	{
		return Resources.Load (name) as AudioClip;
	}

	// Every scene's "tk2dCamera": tag MainCamera, Camera, tk2dCamera, CameraController, at (0, 0, -10).
	public static GameObject Camera ()
	{
		GameObject go = Obj ("tk2dCamera", null, 0, 0, -10);
		go.tag = "MainCamera";
		go.AddComponent<Camera> ();
		tk2dCamera tk = go.AddComponent<tk2dCamera> ();
		tk.resolutionOverride = new tk2dCameraResolutionOverride[] { new tk2dCameraResolutionOverride () };
		go.AddComponent<CameraController> ();
		return go;
	}
}
