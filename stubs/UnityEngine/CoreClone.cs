// Stand-in for Unity's Object.Instantiate (UnityEngine): a deep copy of a GameObject tree with its
// components' serialized fields, references inside the tree pointing at the copies. Plain own code, not Unity's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (ReferenceEquals(original, null)) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject src = original as GameObject;
			if (src == null && original is Component) {
				src = ((Component)original).gameObject;
			}
			if (src == null) {
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			List<GameObject> made = new List<GameObject>();
			GameObject root = CopyTree(src, null, map, sources, made);
			root.name = src.name + "(Clone)";
			Transform rt = root.transform;
			rt.localPosition = place ? position : src.transform.position;
			rt.localRotation = place ? rotation : src.transform.rotation;
			rt.localScale = src.transform.localScale;
			foreach (Component c in sources) {
				CopyFields(c, map[c], c.GetType(), map);
			}
			if (!root.isAsset && Engine.sceneBuilding == 0) {
				foreach (GameObject g in made) {
					if (!g.destroyed && g.activeInHierarchy) {
						Engine.GoLive(g);
					}
				}
			}
			return original is Component ? map[original] : root;
		}

		static GameObject CopyTree(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<Component> sources, List<GameObject> made)
		{
			GameObject g = new GameObject(src.name);
			g.tag = src.tag;
			g.activeSelfFlag = src.activeSelfFlag;
			map[src] = g;
			map[src.transform] = g.transform;
			if (parent != null) {
				g.transform.SetParentRaw(parent.transform);
			}
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform) {
					continue;
				}
				Component n = Engine.CreateComponent(g, c.GetType());
				if (c is Behaviour) {
					((Behaviour)n).enabledFlag = ((Behaviour)c).enabledFlag;
				}
				map[c] = n;
				sources.Add(c);
			}
			made.Add(g);
			foreach (Transform t in src.transform.children) {
				CopyTree(t.owner, g, map, sources, made);
			}
			return g;
		}

		// Game types: public and [SerializeField] fields; stand-in (Stubs assembly) types: every field.
		static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				bool stub = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!stub && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)))) {
						continue;
					}
					bool ok;
					object v = CopyValue(f.GetValue(src), stub, map, out ok);
					if (ok) {
						f.SetValue(dst, v);
					}
				}
			}
		}

		static object CopyValue(object v, bool stub, Dictionary<Object, Object> map, out bool ok)
		{
			ok = true;
			// A null field stays null in the copy. In Unity, a field whose type is a custom
			// [Serializable] class cannot hold null through serialization, so after Instantiate
			// such a field holds a new, default instance.
			if (v == null) {
				return null;
			}
			if (v is Object) {
				Object copy;
				return map.TryGetValue((Object)v, out copy) ? copy : v;
			}
			Type t = v.GetType();
			if (t.IsValueType || v is string) {
				return v;
			}
			if (v is Delegate) {
				ok = false;
				return null;
			}
			if (v is Array) {
				Array a = (Array)v;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) {
					bool eok;
					object e = CopyValue(a.GetValue(i), stub, map, out eok);
					if (eok) {
						n.SetValue(e, i);
					}
				}
				return n;
			}
			if ((t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || (stub && v is ArrayList)) {
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) {
					bool eok;
					object c = CopyValue(e, stub, map, out eok);
					n.Add(eok ? c : null);
				}
				return n;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"))) {
				object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, n, t, map);
				return n;
			}
			if (stub) {
				return v;
			}
			ok = false;
			return null;
		}
	}
}
