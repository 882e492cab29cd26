// Stand-in for Unity's engine loop (UnityEngine): frames, lifecycle messages, coroutines, destroy, scene
// loading, SendMessage and assets, driven by the player and the tests. Plain own code, not Unity's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Engine
	{
		public static Action<string> Log = message => Console.WriteLine(message);
		public static string TypedText = "";
		public static RuntimePlatform DefaultPlatform = RuntimePlatform.Android;
		public static string ResourcesDir = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static bool QuitRequested;

		// Hooks set by other parts: input first, then physics (scaled delta), before Start/Update;
		// EndFrameStep after the end-of-frame work; ResetHooks on Reset.
		public static Action InputStep;
		public static Action<float> PhysicsStep;
		public static Action EndFrameStep;
		public static Action ResetHooks;

		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static readonly List<Component> lifecycle = new List<Component>();
		internal static int assetBuilding;
		internal static int sceneBuilding;

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<Object>> assetBuilders = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> assetCache = new Dictionary<string, Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static string pendingLoad;
		static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
		static readonly Dictionary<(Type, string), MethodInfo> lifecycleMethods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<(Type, string), List<MethodInfo>> messageMethods = new Dictionary<(Type, string), List<MethodInfo>>();
		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

		public static IEnumerable<GameObject> SceneObjects {
			get { return sceneObjects.ToArray(); }
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static void RegisterAsset(string path, Func<Object> build)
		{
			assetBuilders[path] = build;
			assetCache.Remove(path);
		}

		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered");
				return;
			}
			foreach (GameObject go in sceneObjects.ToArray()) {
				if (!go.destroyed && go.transform.parentTransform == null && !go.keepOnLoad) {
					DestroyTree(go);
				}
			}
			Application.loadedLevelName = name;
			sceneBuilding++;
			try {
				build();
			} finally {
				sceneBuilding--;
			}
			foreach (GameObject go in sceneObjects.ToArray()) {
				if (!go.destroyed && go.activeInHierarchy) {
					GoLive(go);
				}
			}
		}

		// One frame of 1/60 s.
		public static void Step()
		{
			WWW.BeforeFrame();
			Time.Advance();
			// As in Unity, Start runs before the physics and input of a component's first frame.
			StartNew();
			// FixedUpdate runs before each physics step, one a frame here.
			CallAll("FixedUpdate");
			if (PhysicsStep != null) {
				PhysicsStep(Time.deltaTime);
			}
			if (InputStep != null) {
				InputStep();
			}
			StartNew();
			CallAll("Update");
			RunCoroutines();
			CallAll("LateUpdate");
			// OnGUI gets exactly one call a frame here. Unity calls OnGUI several times a frame,
			// once for each GUI event such as layout and repaint.
			CallAll("OnGUI");
			while (pendingDestroy.Count > 0) {
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			if (pendingLoad != null) {
				string name = pendingLoad;
				pendingLoad = null;
				LoadScene(name);
				foreach (AsyncOperation op in pendingOps) {
					op.isDone = true;
				}
				pendingOps.Clear();
			}
			if (EndFrameStep != null) {
				EndFrameStep();
			}
		}

		// Start of every live component that has not started; the player runs it before each command, so a
		// loaded scene has started before input reaches it, as in Unity.
		public static void StartNew()
		{
			foreach (Component b in lifecycle.ToArray()) {
				if (IsRunning(b) && !b.started) {
					b.started = true;
					CallLifecycle(b, "Start");
				}
			}
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(Math.Round(seconds * 60.0, 3));
			for (int i = 0; i < frames; i++) {
				Step();
			}
		}

		// A clean start: no objects, time 0, nothing pending, PlayerPrefs and asset cache empty.
		// Scene and asset registrations, hooks and settings stay.
		public static void Reset()
		{
			foreach (GameObject go in sceneObjects) {
				go.destroyed = true;
				foreach (Component c in go.components) {
					c.destroyed = true;
				}
			}
			sceneObjects.Clear();
			lifecycle.Clear();
			foreach (Coroutine c in coroutines) {
				c.done = true;
			}
			coroutines.Clear();
			pendingDestroy.Clear();
			pendingLoad = null;
			pendingOps.Clear();
			assetCache.Clear();
			assetBuilding = 0;
			sceneBuilding = 0;
			Time.Reset();
			Application.loadedLevelName = "";
			PlayerPrefs.Clear();
			QuitRequested = false;
			TypedText = "";
			if (ResetHooks != null) {
				ResetHooks();
			}
		}

		public static void SendToAll(string method, object arg)
		{
			foreach (GameObject go in sceneObjects.ToArray()) {
				if (!go.destroyed && go.activeInHierarchy) {
					Send(go, method, arg, true, false);
				}
			}
		}

		// ---- components and lifecycle ----

		internal static Component CreateComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			if (!go.isAsset && !(c is Transform)) {
				lifecycle.Add(c);
			}
			return c;
		}

		static bool Enabled(Component c)
		{
			Behaviour b = c as Behaviour;
			return b == null || b.enabledFlag;
		}

		static bool IsRunning(Component c)
		{
			return !c.destroyed && c.onEnabled && c.owner.activeInHierarchy;
		}

		static void CallAll(string method)
		{
			foreach (Component b in lifecycle.ToArray()) {
				if (b.started && IsRunning(b)) {
					CallLifecycle(b, method);
				}
			}
		}

		// Awake (once) then OnEnable for a component of an object active in the hierarchy.
		internal static void GoLive(Component b)
		{
			if (b is Transform) {
				return;
			}
			if (!b.awoken) {
				b.awoken = true;
				CallLifecycle(b, "Awake");
			}
			if (!b.destroyed && Enabled(b) && !b.onEnabled && b.owner.activeInHierarchy) {
				b.onEnabled = true;
				CallLifecycle(b, "OnEnable");
			}
		}

		internal static void GoLive(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) {
				if (!go.activeInHierarchy) {
					return;
				}
				if (!c.destroyed) {
					GoLive(c);
				}
			}
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (go.isAsset || go.destroyed) {
				return;
			}
			bool now = go.activeInHierarchy;
			if (was == now) {
				return;
			}
			if (now) {
				if (sceneBuilding == 0) {
					ActivateTree(go);
				}
			} else {
				DeactivateTree(go);
			}
		}

		static void ActivateTree(GameObject go)
		{
			if (go.destroyed || !go.activeInHierarchy) {
				return;
			}
			GoLive(go);
			foreach (Transform t in go.transform.children.ToArray()) {
				ActivateTree(t.owner);
			}
		}

		// go has just left the hierarchy's active part: OnDisable and coroutines stopped, children too.
		static void DeactivateTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) {
				if (c.onEnabled) {
					c.onEnabled = false;
					CallLifecycle(c, "OnDisable");
				}
				if (c is MonoBehaviour) {
					StopRoutines((MonoBehaviour)c, null);
				}
			}
			foreach (Transform t in go.transform.children.ToArray()) {
				if (t.owner.activeSelfFlag) {
					DeactivateTree(t.owner);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.destroyed || b.owner.isAsset) {
				return;
			}
			if (b.enabledFlag) {
				if (sceneBuilding == 0 && b.awoken && !b.onEnabled && b.owner.activeInHierarchy) {
					b.onEnabled = true;
					CallLifecycle(b, "OnEnable");
				}
			} else if (b.onEnabled) {
				b.onEnabled = false;
				CallLifecycle(b, "OnDisable");
			}
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj)
		{
			if (!Object.IsNull(obj) && !pendingDestroy.Contains(obj)) {
				pendingDestroy.Add(obj);
			}
		}

		static void DestroyNow(Object o)
		{
			if (Object.IsNull(o)) {
				return;
			}
			if (o is GameObject) {
				DestroyTree((GameObject)o);
			} else if (o is Transform) {
				Debug.LogError("Can't destroy Transform component of '" + o.name + "'");
			} else if (o is Component) {
				Component c = (Component)o;
				if (c.onEnabled) {
					c.onEnabled = false;
					CallLifecycle(c, "OnDisable");
				}
				if (c.awoken) {
					CallLifecycle(c, "OnDestroy");
				}
				lifecycle.Remove(c);
				if (c is MonoBehaviour) {
					StopRoutines((MonoBehaviour)c, null);
				}
				c.owner.components.Remove(c);
				c.destroyed = true;
			} else {
				o.destroyed = true;
			}
		}

		static void CollectTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform t in go.transform.children) {
				CollectTree(t.owner, list);
			}
		}

		static void DestroyTree(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			CollectTree(root, all);
			foreach (GameObject go in all) {
				foreach (Component c in go.components.ToArray()) {
					if (c.onEnabled) {
						c.onEnabled = false;
						CallLifecycle(c, "OnDisable");
					}
				}
			}
			foreach (GameObject go in all) {
				foreach (Component c in go.components.ToArray()) {
					if (c.awoken && !c.destroyed) {
						CallLifecycle(c, "OnDestroy");
					}
				}
			}
			foreach (GameObject go in all) {
				foreach (Component c in go.components) {
					if (c is MonoBehaviour) {
						StopRoutines((MonoBehaviour)c, null);
					}
					lifecycle.Remove(c);
					c.destroyed = true;
				}
				go.destroyed = true;
				sceneObjects.Remove(go);
			}
			if (root.transform.parentTransform != null) {
				root.transform.parentTransform.children.Remove(root.transform);
			}
		}

		internal static void QueueLoad(string name, AsyncOperation op)
		{
			pendingLoad = name;
			if (op != null) {
				pendingOps.Add(op);
			}
		}

		// ---- reflection calls ----

		static MethodInfo LifecycleMethod(Type type, string name)
		{
			MethodInfo m;
			if (!lifecycleMethods.TryGetValue((type, name), out m)) {
				for (Type t = type; t != null && m == null; t = t.BaseType) {
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				lifecycleMethods[(type, name)] = m;
			}
			return m;
		}

		static void CallLifecycle(Component c, string name)
		{
			MethodInfo m = LifecycleMethod(c.GetType(), name);
			if (m != null) {
				// The returned value is dropped. So if a method such as Start is declared to
				// return IEnumerator, calling it only creates the iterator, and none of its body
				// runs. Unity instead runs an IEnumerator Start as a coroutine.
				Invoke(c, m, null);
			}
		}

		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				LogException(e.InnerException ?? e);
				return null;
			}
		}

		static void LogException(Exception e)
		{
			Log("Exception: " + e);
		}

		static List<MethodInfo> MessageMethods(Type type, string name)
		{
			List<MethodInfo> list;
			if (!messageMethods.TryGetValue((type, name), out list)) {
				list = new List<MethodInfo>();
				for (Type t = type; t != null; t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) {
							list.Add(m);
						}
					}
				}
				messageMethods[(type, name)] = list;
			}
			return list;
		}

		// SendMessage: every component that has the method gets it; a method taking one argument gets
		// the value, a method with no parameters is called even when a value is passed.
		internal static bool Send(GameObject go, string method, object arg, bool hasArg, bool requireReceiver)
		{
			bool found = false;
			foreach (Component c in go.components.ToArray()) {
				MethodInfo zero = null;
				MethodInfo one = null;
				foreach (MethodInfo m in MessageMethods(c.GetType(), method)) {
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) {
						if (zero == null) {
							zero = m;
						}
					} else if (one == null && hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) {
						one = m;
					}
				}
				MethodInfo call = one ?? zero;
				if (call == null) {
					continue;
				}
				found = true;
				object result = Invoke(c, call, call == one ? new object[] { arg } : null);
				if (result is IEnumerator && c is MonoBehaviour) {
					((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
				}
			}
			if (!found && requireReceiver) {
				Debug.LogError("SendMessage " + method + " has no receiver!");
			}
			return found;
		}

		internal static Type FindType(string name)
		{
			Type found;
			if (typesByName.TryGetValue(name, out found)) {
				return found;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				found = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (found != null) {
					typesByName[name] = found;
					break;
				}
			}
			return found;
		}

		// ---- coroutines ----

		internal static IEnumerator CallRoutineMethod(MonoBehaviour mb, string methodName)
		{
			MethodInfo m = LifecycleMethod(mb.GetType(), methodName);
			if (m == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Invoke(mb, m, null) as IEnumerator;
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) {
				return null;
			}
			if (owner.destroyed || !owner.owner.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			c.methodName = methodName;
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopRoutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in coroutines) {
				if (c.owner == (object)owner && (methodName == null || c.methodName == methodName)) {
					c.done = true;
				}
			}
		}

		// Runs the coroutine up to its next yield and records what it waits for.
		static void Advance(Coroutine c)
		{
			while (!c.done) {
				c.lastFrame = Time.frameCount;
				c.wait = null;
				bool more;
				try {
					more = c.routine.MoveNext();
				} catch (Exception e) {
					LogException(e);
					more = false;
				}
				if (c.done) {
					return;
				}
				if (!more) {
					Finish(c);
					return;
				}
				object y = c.routine.Current;
				if (y is IEnumerator) {
					Coroutine child = new Coroutine();
					child.owner = c.owner;
					child.routine = (IEnumerator)y;
					coroutines.Add(child);
					Advance(child);
					y = child;
				}
				if (y is Coroutine) {
					Coroutine child = (Coroutine)y;
					if (child.done) {
						continue;
					}
					child.waiter = c;
				} else if (y is WaitForSeconds) {
					c.resumeAt = Time.now + ((WaitForSeconds)y).seconds;
				}
				c.wait = y;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			Coroutine w = c.waiter;
			c.waiter = null;
			if (w != null && !w.done && w.wait == (object)c) {
				Advance(w);
			}
		}

		static bool Ready(Coroutine c)
		{
			object w = c.wait;
			if (w is WaitForSeconds) {
				return Time.now + 1e-6 >= c.resumeAt;
			}
			if (w is Coroutine) {
				return ((Coroutine)w).done;
			}
			if (w is IEngineWait) {
				return !((IEngineWait)w).keepWaiting;
			}
			// Any other yielded value, null included, resumes at the next frame's coroutine pass,
			// just after Update. Unity resumes WaitForEndOfFrame and WaitForFixedUpdate at other
			// points of the frame.
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done || c.lastFrame == Time.frameCount) {
					continue;
				}
				if (c.owner.destroyed || !c.owner.owner.activeInHierarchy) {
					c.done = true;
					continue;
				}
				if (Ready(c)) {
					Advance(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- resources ----

		internal static Object LoadResource(string path)
		{
			Object o;
			if (assetCache.TryGetValue(path, out o) && !Object.IsNull(o)) {
				return o;
			}
			Func<Object> build;
			if (assetBuilders.TryGetValue(path, out build)) {
				assetBuilding++;
				try {
					o = build();
				} finally {
					assetBuilding--;
				}
			} else {
				o = LoadDataFile(path);
			}
			// A path that has neither a registered builder nor a matching file gives an empty
			// AudioClip named after the path, and that clip is cached. Unity's Resources.Load
			// returns null for a path it cannot find.
			if (o == null) {
				AudioClip clip = new AudioClip();
				clip.name = path;
				o = clip;
			}
			assetCache[path] = o;
			return o;
		}

		// Resources/X.json of a ScriptableObject type named X -> that type; any other X.* -> TextAsset.
		static Object LoadDataFile(string path)
		{
			string dir = Path.Combine(ResourcesDir, Path.GetDirectoryName(path) ?? "");
			string file = Path.GetFileName(path);
			if (!Directory.Exists(dir)) {
				return null;
			}
			string[] files = Directory.GetFiles(dir, file + ".*");
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string f in files) {
				if (Path.GetFileNameWithoutExtension(f) != file) {
					continue;
				}
				string text = File.ReadAllText(f);
				if (Path.GetExtension(f) == ".json") {
					Type type = FindType(file);
					if (type != null && typeof(ScriptableObject).IsAssignableFrom(type)) {
						JsonSerializerOptions options = new JsonSerializerOptions();
						options.IncludeFields = true;
						Object data = (Object)JsonSerializer.Deserialize(text, type, options);
						data.name = file;
						return data;
					}
				}
				TextAsset asset = new TextAsset();
				asset.name = file;
				asset.text = text;
				return asset;
			}
			return null;
		}
	}
}
