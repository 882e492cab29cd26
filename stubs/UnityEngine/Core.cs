// Stand-in for Unity's engine core (UnityEngine): a plain object model of Object, GameObject, Component,
// Behaviour, MonoBehaviour and Transform, as the game's scripts use them. Plain own code, not Unity's.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a);
			bool bn = IsNull(b);
			if (an || bn) {
				return an && bn;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		internal Object ShallowCopy()
		{
			Object o = (Object)MemberwiseClone();
			o.destroyed = false;
			return o;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, false, new Vector3(0, 0, 0), Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, true, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Engine.QueueDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) {
				go = ((Component)target).gameObject;
			}
			if (go != null) {
				go.keepOnLoad = true;
			}
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.sceneObjects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c)) {
						return c;
					}
				}
			}
			return null;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool isAsset;
		internal bool keepOnLoad;
		Transform ownTransform;

		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.assetBuilding > 0;
			ownTransform = (Transform)Engine.CreateComponent(this, typeof(Transform));
			if (!isAsset) {
				Engine.sceneObjects.Add(this);
			}
		}

		public Transform transform {
			get { return ownTransform; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return activeSelfFlag; }
		}

		public bool activeInHierarchy {
			get {
				for (Transform t = ownTransform; t != null; t = t.parentTransform) {
					if (!t.owner.activeSelfFlag) {
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) {
				return;
			}
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			Engine.ActiveChanged(this, was);
		}

		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = (rooted ? name.Substring(1) : name).Split('/');
			foreach (GameObject go in Engine.sceneObjects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) {
					continue;
				}
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.owner.name == parts[i]) {
					t = t.parentTransform;
					i--;
				}
				if (i < 0 && (!rooted || t == null)) {
					return go;
				}
			}
			return null;
		}

		/// <summary>
		/// Any tag is accepted here and an unknown one gives null, unlike Unity, which throws for a
		/// tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.sceneObjects.ToArray()) {
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string className)
		{
			Type type = Engine.FindType(className);
			if (type == null || !typeof(Component).IsAssignableFrom(type)) {
				Debug.LogError("AddComponent: no component class named '" + className + "'");
				return null;
			}
			return AddComponent(type);
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) {
					AddComponent(r.m_Type0);
				}
			}
			Component c = Engine.CreateComponent(this, type);
			if (!isAsset && Engine.sceneBuilding == 0 && activeInHierarchy) {
				Engine.GoLive(c);
			}
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in components) {
				if (c is T) {
					list.Add((T)c);
				}
			}
			return list.ToArray();
		}

		public void SendMessage(string methodName)
		{
			Engine.Send(this, methodName, null, false, true);
		}

		public void SendMessage(string methodName, object value)
		{
			Engine.Send(this, methodName, value, true, true);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Engine.Send(this, methodName, null, false, options == SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Send(this, methodName, value, true, options == SendMessageOptions.RequireReceiver);
		}

		public Renderer renderer { get { return GetComponent(typeof(Renderer)) as Renderer; } }
		public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }
		public Rigidbody rigidbody { get { return GetComponent(typeof(Rigidbody)) as Rigidbody; } }
		public Camera camera { get { return GetComponent(typeof(Camera)) as Camera; } }
		public AudioSource audio { get { return GetComponent(typeof(AudioSource)) as AudioSource; } }
		public ParticleSystem particleSystem { get { return GetComponent(typeof(ParticleSystem)) as ParticleSystem; } }
		public Animation animation { get { return GetComponent(typeof(Animation)) as Animation; } }
	}

	// Lifecycle messages (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy) go to
	// every component that declares them; a Behaviour gets them only while enabled.
	public class Component : Object
	{
		internal GameObject owner;
		internal bool awoken;
		internal bool onEnabled;
		internal bool started;

		public GameObject gameObject {
			get { return owner; }
		}

		public Transform transform {
			get { return owner == null ? null : owner.transform; }
		}

		public override string name {
			get { return owner == null ? base.name : owner.name; }
			set {
				if (owner == null) {
					base.name = value;
				} else {
					owner.name = value;
				}
			}
		}

		public string tag {
			// Read-only in this stub, and there is no CompareTag; Unity's Component.tag can also
			// be set.
			get { return owner.tag; }
		}

		public T GetComponent<T>() where T : Component
		{
			return owner.GetComponent<T>();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return owner.GetComponents<T>();
		}

		public Renderer renderer { get { return owner.renderer; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Camera camera { get { return owner.camera; } }
		public AudioSource audio { get { return owner.audio; } }
		public ParticleSystem particleSystem { get { return owner.particleSystem; } }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;

		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag == value) {
					return;
				}
				enabledFlag = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartRoutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = Engine.CallRoutineMethod(this, methodName);
			if (routine == null) {
				return null;
			}
			return Engine.StartRoutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopRoutines(this, methodName);
		}
	}

	public class Transform : Component
	{
		Vector3 localPos = new Vector3(0, 0, 0);
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = new Vector3(1, 1, 1);
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform()
		{
		}

		public Vector3 localPosition {
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation {
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 localScale {
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale {
			get {
				if (parentTransform == null) {
					return localScl;
				}
				Vector3 p = parentTransform.lossyScale;
				return new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
			}
		}

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent {
			get { return parentTransform; }
			set {
				if (ReferenceEquals(value, parentTransform)) {
					return;
				}
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				bool was = owner.activeInHierarchy;
				SetParentRaw(value);
				position = p;
				rotation = r;
				if (value != null) {
					Vector3 ps = value.lossyScale;
					s = new Vector3(Divide(s.x, ps.x), Divide(s.y, ps.y), Divide(s.z, ps.z));
				}
				localScl = s;
				Engine.ActiveChanged(owner, was);
			}
		}

		internal void SetParentRaw(Transform value)
		{
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = value;
			if (value != null) {
				value.children.Add(this);
			}
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws ArgumentOutOfRangeException from the list, where Unity
			// throws its own out-of-bounds exception.
			return children[index];
		}

		// A direct child by name, or a path of names "a/b/c" (inactive children too).
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform found = null;
				foreach (Transform c in t.children) {
					if (c.owner.name == part) {
						found = c;
						break;
					}
				}
				if (found == null) {
					return null;
				}
				t = found;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localRot = localRot * Quaternion.Euler(eulerAngles);
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 v = localPos + localRot * new Vector3(localScl.x * point.x, localScl.y * point.y, localScl.z * point.z);
			return parentTransform == null ? v : parentTransform.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 v = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			v = Quaternion.Inverse(localRot) * (v - localPos);
			return new Vector3(Divide(v.x, localScl.x), Divide(v.y, localScl.y), Divide(v.z, localScl.z));
		}

		static float Divide(float a, float b)
		{
			return b == 0 ? 0 : a / b;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal double resumeAt;
		internal int lastFrame = -1;
		internal bool done;
		internal Coroutine waiter;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// What a coroutine can wait on: it resumes on the first frame where keepWaiting is false.
	public interface IEngineWait
	{
		bool keepWaiting { get; }
	}

	public class AsyncOperation : YieldInstruction, IEngineWait
	{
		/// <summary>
		/// Only isDone is given; Unity's AsyncOperation also has progress, priority and
		/// allowSceneActivation.
		/// </summary>
		public bool isDone { get; internal set; }

		public bool keepWaiting {
			get { return !isDone; }
		}
	}

	/// <summary>
	/// Empty here, with no CreateInstance as in Unity.
	/// </summary>
	public class ScriptableObject : Object
	{
	}

	public class TextAsset : Object
	{
		/// <summary>
		/// Only text; Unity's TextAsset also gives bytes.
		/// </summary>
		public string text { get; internal set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		/// <summary>
		/// The item name is dropped, while Unity keeps it in menuItem.
		/// </summary>
		public ContextMenu(string itemName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		/// <summary>
		/// Takes one required type only. Unity's attribute also has two- and three-type
		/// constructors, filling m_Type1 and m_Type2.
		/// </summary>
		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}
}
