// Stand-in for Unity's engine services (UnityEngine): Time, Debug, Application, Resources and PlayerPrefs,
// on the stand-in engine's fixed 1/60 s frames. Plain own code, not Unity's.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer,
		Android,
		WP8Player
	}

	public static class Time
	{
		const double Frame = 1.0 / 60.0;
		internal static double now;
		static float delta;
		static float scale = 1f;
		static int frames;

		public static float time {
			get { return (float)now; }
		}

		// The scaled frame time.
		public static float deltaTime {
			get { return delta; }
		}

		public static float timeScale {
			get { return scale; }
			set { scale = value; }
		}

		public static int frameCount {
			get { return frames; }
		}

		internal static void Advance()
		{
			// Every frame lasts exactly 1/60 s times timeScale, no matter how long the frame
			// really took; for example, timeScale 0.5 gives 1/120 s. Unity's deltaTime measures
			// the real time between frames.
			double d = Frame * scale;
			now += d;
			delta = (float)d;
			frames++;
		}

		internal static void Reset()
		{
			now = 0;
			delta = 0;
			scale = 1f;
			frames = 0;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Log(Text(message));
		}

		public static void LogError(object message)
		{
			Engine.Log("Error: " + Text(message));
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";

		public static RuntimePlatform platform {
			get { return Engine.DefaultPlatform; }
		}

		// The load happens at the end of the frame.
		public static void LoadLevel(string name)
		{
			Engine.QueueLoad(name, null);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.QueueLoad(name, op);
			return op;
		}

		public static void Quit()
		{
			Engine.Log("Application.Quit");
			Engine.QuitRequested = true;
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			return Engine.LoadResource(path);
		}
	}

	// Values live in memory; Load/SaveTo keep them in a text file, one "type<TAB>key<TAB>value" a line,
	// with backslash, tab, newline and carriage return escaped.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			values.Remove(key);
		}

		public static void SaveTo(string path)
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in values) {
				bool isInt = kv.Value is int;
				sb.Append(isInt ? "i" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t');
				sb.Append(isInt ? ((int)kv.Value).ToString(CultureInfo.InvariantCulture) : Escape((string)kv.Value ?? "")).Append('\n');
			}
			File.WriteAllText(path, sb.ToString());
		}

		public static void Load(string path)
		{
			values.Clear();
			if (!File.Exists(path)) {
				return;
			}
			foreach (string line in File.ReadAllText(path).Split('\n')) {
				string[] parts = line.Split('\t');
				if (parts.Length != 3) {
					continue;
				}
				string key = Unescape(parts[1]);
				if (parts[0] == "i") {
					values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture);
				} else {
					values[key] = Unescape(parts[2]);
				}
			}
		}

		internal static void Clear()
		{
			values.Clear();
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					i++;
					char n = s[i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				} else {
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
	}
}
