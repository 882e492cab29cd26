// Stand-in for Unity's engine (UnityEngine): renderers, audio, animation, particles, immediate-mode GUI,
// screen, WWW (real HTTP GET) and the Android Java bridge (calls are logged; the MM billing service answers
// unpaid). Plain own code, not Unity's.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {

	public class Renderer : Component {
		public bool enabled = true;
		// Bounds in the object's own space; whoever draws on this renderer (tk2d) sets it.
		public Bounds localBounds;

		// World bounds: localBounds moved to the object and scaled by its scale and its parents' (no rotation).
		public Bounds bounds {
			get {
				Vector3 s = Vector3.one;
				for (Transform t = transform; t != null; t = t.parent) {
					s = Vector3.Scale (s, t.localScale);
				}
				Vector3 size = Vector3.Scale (localBounds.size, s);
				size = new Vector3 (Math.Abs (size.x), Math.Abs (size.y), Math.Abs (size.z));
				return new Bounds (transform.position + Vector3.Scale (localBounds.center, s), size);
			}
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class ParticleSystemRenderer : Renderer {
	}

	public class AudioClip : Object {
		// Seconds; blank clips (no sound file) last half a second.
		public float length = 0.5f;
	}

	// The audio device stand-in: keeps what would sound. Time is counted in frames (1/60 s each), unscaled.
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;

		bool playing;
		float clipEnd;
		readonly List<AudioClip> shotClips = new List<AudioClip> ();
		readonly List<float> shotEnds = new List<float> ();

		static float Now {
			get { return Time.frameCount / 60f; }
		}

		void OnEnable () {
			if (playOnAwake && clip != null) {
				Play ();
			}
		}

		public void Play () {
			playing = clip != null;
			if (playing) {
				clipEnd = Now + clip.length;
			}
		}

		public void Stop () {
			playing = false;
			shotClips.Clear ();
			shotEnds.Clear ();
		}

		public void PlayOneShot (AudioClip clip) {
			if (clip != null) {
				shotClips.Add (clip);
				shotEnds.Add (Now + clip.length);
			}
		}

		public bool isPlaying {
			get { return SoundingClips ().Count > 0; }
		}

		// For the player's screen: every clip this source sounds now (its clip, then its one-shots).
		public List<AudioClip> SoundingClips () {
			float now = Now;
			List<AudioClip> list = new List<AudioClip> ();
			if (playing && clip != null && (loop || now < clipEnd)) {
				list.Add (clip);
			}
			for (int i = shotClips.Count - 1; i >= 0; i--) {
				if (now >= shotEnds[i]) {
					shotClips.RemoveAt (i);
					shotEnds.RemoveAt (i);
				}
			}
			list.AddRange (shotClips);
			return list;
		}
	}

	// One clip of `length` seconds on scaled time; at its end `endEvent` (a method name) is sent to the object.
	public class Animation : Behaviour {
		public float length = 1f;
		public string endEvent;
		public bool playAutomatically = true;

		bool playing;
		float elapsed;

		public bool isPlaying {
			get { return playing; }
		}

		void OnEnable () {
			if (playAutomatically) {
				Play ();
			}
		}

		public bool Play () {
			playing = true;
			elapsed = 0;
			return true;
		}

		void Update () {
			if (!playing) {
				return;
			}
			elapsed += Time.deltaTime;
			if (elapsed >= length) {
				playing = false;
				if (!string.IsNullOrEmpty (endEvent)) {
					gameObject.SendMessage (endEvent);
				}
			}
		}
	}

	// Alive from Play (or from going live, with playOnAwake) until `duration` seconds of scaled time passed.
	[RequireComponent (typeof (ParticleSystemRenderer))]
	public class ParticleSystem : Component {
		public float duration = 1f;
		public bool playOnAwake = true;

		bool playing;
		float startTime;

		void OnEnable () {
			if (playOnAwake) {
				Play ();
			}
		}

		public void Play () {
			playing = true;
			startTime = Time.time;
		}

		// This system only: the builders give particle systems no child systems.
		public bool IsAlive (bool withChildren = true) {
			return playing && Time.time - startTime < duration;
		}
	}

	public class Texture2D : Object {
	}

	public class GUISkin : ScriptableObject {
	}

	public static class GUI {
		public static GUISkin skin;

		// The field shows `text`; what the player typed since the last call is added, cut at maxLength.
		public static string TextField (Rect position, string text, int maxLength) {
			string s = (text ?? "") + (Engine.TypedText ?? "");
			Engine.TypedText = "";
			if (maxLength >= 0 && s.Length > maxLength) {
				s = s.Substring (0, maxLength);
			}
			return s;
		}
	}

	public static class Screen {
		public static int width {
			get { return 640; }
		}

		public static int height {
			get { return 960; }
		}
	}

	// A real HTTP GET. The engine calls BeforeFrame at the start of every frame: it waits for the requests in
	// flight and marks them done at that frame, so isDone is true from the frame after.
	public class WWW : IEngineWait {
		static readonly HttpClient client = new HttpClient (new SocketsHttpHandler { Proxy = new EnvironmentProxy (), UseProxy = true }) {
			Timeout = TimeSpan.FromSeconds (15)
		};
		static readonly List<WWW> inFlight = new List<WWW> ();

		readonly Task<Result> task;
		Result result;
		int doneFrame = -1;

		class Result {
			public byte[] bytes;
			public string error;
		}

		public WWW (string url) {
			task = Fetch (url);
			inFlight.Add (this);
		}

		static async Task<Result> Fetch (string url) {
			Result r = new Result ();
			try {
				using (HttpResponseMessage response = await client.GetAsync (url).ConfigureAwait (false)) {
					r.bytes = await response.Content.ReadAsByteArrayAsync ().ConfigureAwait (false);
					if (!response.IsSuccessStatusCode) {
						r.error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			} catch (Exception e) {
				r.bytes = new byte[0];
				r.error = e.GetBaseException ().Message;
			}
			return r;
		}

		public bool isDone {
			get { return doneFrame >= 0 && Time.frameCount > doneFrame; }
		}

		public bool keepWaiting {
			get { return !isDone; }
		}

		public string error {
			get { return isDone ? result.error : null; }
		}

		public string text {
			get { return isDone ? Encoding.UTF8.GetString (result.bytes) : ""; }
		}

		public static void BeforeFrame () {
			int frame = Time.frameCount + 1;
			foreach (WWW w in inFlight) {
				if (w.task.Wait (TimeSpan.FromSeconds (16))) {
					w.result = w.task.Result;
				} else {
					w.result = new Result { bytes = new byte[0], error = "Request timed out" };
				}
				w.doneFrame = frame;
			}
			inFlight.Clear ();
			AndroidJavaObject.RunPending ();
		}

		// The proxy named by http_proxy, read at each request.
		class EnvironmentProxy : IWebProxy {
			public ICredentials Credentials { get; set; }

			public Uri GetProxy (Uri destination) {
				string p = Environment.GetEnvironmentVariable ("http_proxy");
				if (string.IsNullOrEmpty (p)) {
					p = Environment.GetEnvironmentVariable ("HTTP_PROXY");
				}
				if (string.IsNullOrEmpty (p)) {
					return null;
				}
				return new Uri (p.Contains ("://") ? p : "http://" + p);
			}

			public bool IsBypassed (Uri host) {
				return GetProxy (host) == null;
			}
		}
	}

	// The Android Java bridge: every call is logged. The activity's Unity_Order is the MM billing service,
	// which answers unpaid: on the next frame it sends PayFail with the pay code to the "EasySDK" object.
	public class AndroidJavaObject : IDisposable {
		const string Activity = "com.unity3d.player.UnityPlayer.currentActivity";
		static readonly List<string> pendingPayFails = new List<string> ();

		readonly string javaName;

		public AndroidJavaObject (string className, params object[] args) {
			javaName = className;
		}

		public T GetStatic<T> (string fieldName) {
			if (typeof (T) == typeof (AndroidJavaObject)) {
				return (T)(object)new AndroidJavaObject (javaName + "." + fieldName);
			}
			return default (T);
		}

		public void Call (string methodName, params object[] args) {
			Log (methodName, args);
			if (javaName == Activity && methodName == "Unity_Order" && args.Length > 0) {
				pendingPayFails.Add (Arg (args[0]));
			}
		}

		public void CallStatic (string methodName, params object[] args) {
			Log (methodName, args);
		}

		public void Dispose () {
		}

		void Log (string methodName, object[] args) {
			string[] parts = new string[args.Length];
			for (int i = 0; i < args.Length; i++) {
				parts[i] = Arg (args[i]);
			}
			Debug.Log ("AndroidJava: " + javaName + "." + methodName + "(" + string.Join (", ", parts) + ")");
		}

		static string Arg (object a) {
			if (a == null) {
				return "null";
			}
			if (a is AndroidJavaObject) {
				return ((AndroidJavaObject)a).javaName;
			}
			if (a is bool) {
				return (bool)a ? "true" : "false";
			}
			return a.ToString ();
		}

		// Called by WWW.BeforeFrame at the start of each frame.
		internal static void RunPending () {
			if (pendingPayFails.Count == 0) {
				return;
			}
			List<string> codes = new List<string> (pendingPayFails);
			pendingPayFails.Clear ();
			foreach (string code in codes) {
				GameObject sdk = GameObject.Find ("EasySDK");
				if (sdk != null) {
					sdk.SendMessage ("PayFail", code);
				}
			}
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) : base (className) {
		}
	}
}
