// The start: stands in for the Unity player. Registers the scenes and prefabs built in code, loads
// the first scene, then runs one typed command a line (DESIGN.md, "The player").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class Player
{
	/// <summary>
	/// Finish saves prefs to this path; null skips saving. Main sets it even when the file does not
	/// exist yet, so the first Finish creates it.
	/// </summary>
	public static string PrefsFile;
	/// <summary>
	/// Set only by Finish. Main's read loop stops once it is true, and Execute checks it so that a
	/// quit the game asks for does not call Finish twice.
	/// </summary>
	public static bool Finished;
	/// <summary>
	/// Keeps OnApplicationQuit to one send per run, however often Finish runs. Start clears it
	/// again for a new run.
	/// </summary>
	static bool quitSent;

	const string Usage = "commands: click NAME | mouse down|drag|up X Y | key NAME | type TEXT | wait SECONDS | app pause|resume | show | quit";

	public static void Setup (string platform)
	{
		// Any platform string other than "IPhonePlayer" gives Android.
		Engine.DefaultPlatform = platform == "IPhonePlayer" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.Android;
		Menus.Register ();
		GameScene.Register ();
	}

	public static void Start (string scene)
	{
		// Both flags are reset here, so a later Start in the same process can quit and save again.
		Finished = false;
		quitSent = false;
		Engine.LoadScene (scene);
	}

	// Runs one command; returns what it printed, the game's log lines included.
	public static string Execute (string line)
	{
		StringBuilder output = new StringBuilder ();
		Action<string> log = Engine.Log;
		// The old logger is wrapped, not replaced: each line is copied into output and still
		// passed on. The finally block restores it even if the command throws.
		Engine.Log = s => {
			output.AppendLine (s);
			if (log != null) {
				log (s);
			}
		};
		try {
			Engine.StartNew ();
			string said = Run (line.Trim ());
			if (said != null) {
				Console.WriteLine (said);
				output.AppendLine (said);
			}
		} finally {
			Engine.Log = log;
		}
		// A script may ask to quit while the command runs. Finishing here lets Main's loop stop on
		// its next check.
		if (Engine.QuitRequested && !Finished) {
			Finish ();
		}
		return output.ToString ();
	}

	static string Run (string line)
	{
		if (line.Length == 0) {
			return null;
		}
		string[] words = line.Split (new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Run is only given a trimmed, non-empty line, so words[0] exists. rest is everything
		// after it, trimmed; "click Menu/Play" gives rest "Menu/Play".
		string rest = line.Substring (words[0].Length).Trim ();
		switch (words[0]) {
		case "click":
			tk2dUIItem item = FindButton (rest);
			if (item == null) {
				return "no such button: " + rest;
			}
			// As in Unity, an exception in a click handler is logged and the game goes on.
			try {
				item.SimulateClick ();
			} catch (Exception e) {
				Engine.Log ("Exception: " + e);
			}
			Engine.Step ();
			return null;
		case "mouse":
			// Needs exactly four words. Phase is 0, 1 or 2 for down, drag or up, else -1; "mouse
			// up 10 20" gives 2. The phase test runs first, so words[2] and words[3] are never
			// read on a short line.
			int phase = words.Length == 4 ? Array.IndexOf (new string[] { "down", "drag", "up" }, words[1]) : -1;
			float x, y;
			if (phase < 0 || !float.TryParse (words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				|| !float.TryParse (words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) {
				return Usage;
			}
			Input.InjectMouse (phase, x, y);
			Engine.Step ();
			return null;
		case "key":
			KeyCode key;
			// Matching ignores case, so "key escape" finds KeyCode.Escape. Enum.TryParse also
			// accepts a number string.
			if (!Enum.TryParse<KeyCode> (rest, true, out key)) {
				return "no such key: " + rest;
			}
			Input.InjectKey (key);
			Engine.Step ();
			return null;
		case "type":
			// Text is appended, so several type commands pile up rather than replace each other.
			Engine.TypedText += rest;
			Engine.Step ();
			return null;
		case "wait":
			float seconds;
			if (!float.TryParse (rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) {
				return Usage;
			}
			Engine.Run (seconds);
			return null;
		case "app":
			if (rest != "pause" && rest != "resume") {
				return Usage;
			}
			// The argument is true for pause and false for resume.
			Engine.SendToAll ("OnApplicationPause", rest == "pause");
			Engine.Step ();
			return null;
		case "show":
			return Show ();
		case "quit":
			Finish ();
			return null;
		}
		return Usage;
	}

	// Ends the run: OnApplicationQuit once, prefs saved to the prefs file if there is one.
	public static void Finish ()
	{
		if (!quitSent) {
			quitSent = true;
			Engine.SendToAll ("OnApplicationQuit", null);
		}
		if (PrefsFile != null) {
			PlayerPrefs.SaveTo (PrefsFile);
		}
		Finished = true;
	}

	// The active tk2dUIItem named NAME or whose path ends in NAME; the newest wins.
	static tk2dUIItem FindButton (string name)
	{
		tk2dUIItem found = null;
		// Later matches overwrite found. "Play" matches an object named Play and any path ending
		// "/Play"; "Menu/Play" also matches "UI/Menu/Play" by its ending.
		foreach (GameObject go in new List<GameObject> (Engine.SceneObjects)) {
			if (!go.activeInHierarchy) {
				continue;
			}
			tk2dUIItem item = go.GetComponent<tk2dUIItem> ();
			string path = PathOf (go.transform);
			if (item != null && (path == name || go.name == name || path.EndsWith ("/" + name))) {
				found = item;
			}
		}
		return found;
	}

	public static string PathOf (Transform t)
	{
		// Names are prefixed parent by parent, so Play under Menu under UI gives "UI/Menu/Play".
		string path = t.name;
		for (Transform p = t.parent; p != null; p = p.parent) {
			path = p.name + "/" + path;
		}
		return path;
	}

	// The "screen": scene, visible sprites and texts, playing sounds.
	public static string Show ()
	{
		List<string> lines = new List<string> ();
		lines.Add ("scene: " + Application.loadedLevelName);
		List<GameObject> all = new List<GameObject> (Engine.SceneObjects);
		foreach (GameObject go in all) {
			Renderer r = go.renderer;
			// Only active objects with an enabled renderer count. One that has neither a sprite
			// nor a text mesh is skipped below.
			if (!go.activeInHierarchy || r == null || !r.enabled) {
				continue;
			}
			tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite> ();
			tk2dTextMesh text = go.GetComponent<tk2dTextMesh> ();
			string what;
			Color color;
			if (sprite != null) {
				what = sprite.CurrentSpriteName;
				color = sprite.color;
			} else if (text != null) {
				// Newlines are escaped so each object stays on one output line; null text shows as
				// "".
				what = "\"" + (text.text ?? "").Replace ("\n", "\\n") + "\"";
				color = text.color;
			} else {
				continue;
			}
			Vector3 p = go.transform.position;
			// Math.Round rounds halves to even, so x 2.5 prints 2 and 3.5 prints 4.
			string line = PathOf (go.transform) + " " + Math.Round (p.x) + " " + Math.Round (p.y) + " " + what;
			// Color is printed only when it differs from opaque white.
			if (color.r != 1 || color.g != 1 || color.b != 1 || color.a != 1) {
				line += " color " + Num (color.r) + "," + Num (color.g) + "," + Num (color.b) + "," + Num (color.a);
			}
			lines.Add (line);
		}
		// A second pass, so every audio line comes after all the sprite and text lines.
		foreach (GameObject go in all) {
			if (!go.activeInHierarchy) {
				continue;
			}
			foreach (AudioSource a in go.GetComponents<AudioSource> ()) {
				foreach (AudioClip clip in a.SoundingClips ()) {
					lines.Add ("audio " + clip.name + " volume " + Num (a.volume));
				}
			}
		}
		return string.Join ("\n", lines);
	}

	static string Num (float v)
	{
		// Up to two decimals with trailing zeros dropped: 1 gives "1", 0.5 gives "0.5", 0.333
		// gives "0.33".
		return v.ToString ("0.##", CultureInfo.InvariantCulture);
	}

	static void Main (string[] args)
	{
		string scene = "BeforeScene";
		string platform = "Android";
		string prefs = "PlayerPrefs.txt";
		// Any argument that is not a flag becomes the scene, and the last one wins. A trailing
		// "--platform" with no value is also taken as the scene name.
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--platform" && i + 1 < args.Length) {
				platform = args[++i];
			} else if (args[i] == "--prefs" && i + 1 < args.Length) {
				prefs = args[++i];
			} else {
				scene = args[i];
			}
		}
		if (File.Exists (prefs)) {
			PlayerPrefs.Load (prefs);
		}
		PrefsFile = prefs;
		Setup (platform);
		Start (scene);
		string line;
		while (!Finished && (line = Console.ReadLine ()) != null) {
			Execute (line);
		}
		// When input ends without quit, Finish still runs, so OnApplicationQuit is sent and prefs
		// are saved.
		if (!Finished) {
			Finish ();
		}
	}
}
