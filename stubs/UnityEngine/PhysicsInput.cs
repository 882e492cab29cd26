// Stand-in for Unity's Input, KeyCode and Camera (UnityEngine): input comes from InjectMouse/InjectKey,
// OnMouseDown/Drag/Up go to the collider under the pointer; the camera maps screen pixels to world pixels
// one to one. Own code, not Unity's.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		A = 97,
		C = 99,
		S = 115
	}

	public static class Input
	{
		struct MouseEvent
		{
			public int phase;
			public float x, y;
		}

		static readonly List<MouseEvent> pendingMouse = new List<MouseEvent> ();
		static readonly List<KeyCode> pendingKeys = new List<KeyCode> ();
		static readonly List<KeyCode> keysDown = new List<KeyCode> ();
		static Vector3 position;
		static bool down, held;
		static GameObject target;

		static Input ()
		{
			Physics.Hook ();
		}

		public static Vector3 mousePosition {
			get { return position; }
		}

		public static bool GetMouseButtonDown (int button)
		{
			return button == 0 && down;
		}

		public static bool GetKeyDown (KeyCode key)
		{
			return keysDown.Contains (key);
		}

		// phase 0 down, 1 drag, 2 up; seen during the next frame
		public static void InjectMouse (int phase, float x, float y)
		{
			pendingMouse.Add (new MouseEvent { phase = phase, x = x, y = y });
		}

		public static void InjectKey (KeyCode key)
		{
			pendingKeys.Add (key);
		}

		internal static void Clear ()
		{
			pendingMouse.Clear ();
			pendingKeys.Clear ();
			keysDown.Clear ();
			down = held = false;
			target = null;
		}

		// Engine.EndFrameStep: the per-frame flags last one frame
		internal static void EndFrame ()
		{
			down = false;
			keysDown.Clear ();
		}

		// Engine.InputStep: what was injected since the last frame
		internal static void Step ()
		{
			EndFrame ();
			keysDown.AddRange (pendingKeys);
			pendingKeys.Clear ();
			List<MouseEvent> events = new List<MouseEvent> (pendingMouse);
			pendingMouse.Clear ();
			foreach (MouseEvent e in events) {
				position = new Vector3 (e.x, e.y, 0f);
				if (e.phase == 0) {
					down = true;
					held = true;
					target = Physics.Pick (e.x, e.y);
					Send ("OnMouseDown");
				} else if (e.phase == 1) {
					if (held) {
						Send ("OnMouseDrag");
					}
				} else {
					held = false;
					Send ("OnMouseUp");
					target = null;
				}
			}
		}

		static void Send (string method)
		{
			if (target != null && target.activeInHierarchy) {
				target.SendMessage (method, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class Camera : Behaviour
	{
		// the screen size in pixels (float as in Unity 4)
		public float pixelWidth = 640f;
		public float pixelHeight = 960f;

		public static Camera main {
			get {
				GameObject go = GameObject.FindGameObjectWithTag ("MainCamera");
				if (go == null) {
					return null;
				}
				Camera c = go.GetComponent<Camera> ();
				return c != null && c.enabled ? c : null;
			}
		}

		// world = screen pixels; z is the distance in front of the camera
		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			return new Vector3 (p.x, p.y, transform.position.z + p.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			return new Vector3 (p.x, p.y, p.z - transform.position.z);
		}
	}
}
