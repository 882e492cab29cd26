// Base of the tests: a clean engine, fresh game singletons and the player's builders for each test.
using System;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class GameTest
{
	protected readonly StringBuilder log = new StringBuilder ();

	protected GameTest () : this ("Android")
	{
	}

	protected GameTest (string platform)
	{
		Engine.Reset ();
		// The game's singletons and static events outlive a scene, as in one Unity run: start them anew.
		foreach (Type t in typeof (GameController).Assembly.GetTypes ()) {
			foreach (FieldInfo f in t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (!f.IsLiteral && !f.IsInitOnly && (f.FieldType == t || typeof (Delegate).IsAssignableFrom (f.FieldType))) {
					f.SetValue (null, null);
				}
			}
		}
		Engine.Log = s => log.AppendLine (s);
		// No test reaches the internet: the time service is asked through a closed port unless a test serves it.
		Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:9");
		Player.Setup (platform);
	}

	// Starts at a scene and runs the commands; returns everything logged and printed.
	protected string Start (string scene, params string[] commands)
	{
		int mark = log.Length;
		Player.Start (scene);
		return log.ToString (mark, log.Length - mark) + Do (commands);
	}

	// Runs player commands; returns what they printed and logged.
	protected string Do (params string[] commands)
	{
		StringBuilder output = new StringBuilder ();
		foreach (string c in commands) {
			output.Append (Player.Execute (c));
		}
		return output.ToString ();
	}

	// Starts a level as the level map does (currentGameLevel, then the scene), colours fixed by the seed; then the commands.
	protected string Play (int level, int seed, params string[] commands)
	{
		GameDataController.Instance.currentGameLevel = level;
		UnityEngine.Random.seed = seed;
		return Start ("GameScene", commands);
	}

	// A press and release at x, y (above the arrow: a shot), then a second for the bean to land.
	protected string Shoot (float x, float y)
	{
		return Do ("mouse down " + x + " " + y, "mouse up " + x + " " + y, "wait 1");
	}

	protected static GameController Game {
		get { return Find<GameController> ("tk2dCamera"); }
	}

	protected static PlayerPrefsController Prefs {
		get { return PlayerPrefsController.Instance; }
	}

	protected static T Find<T> (string name) where T : Component
	{
		GameObject go = GameObject.Find (name);
		return go == null ? null : go.GetComponent<T> ();
	}

	protected static string TextOf (string path)
	{
		return Find<tk2dTextMesh> (path).text;
	}

	protected static int CountOf (string text, string part)
	{
		int n = 0;
		for (int i = text.IndexOf (part); i >= 0; i = text.IndexOf (part, i + 1)) {
			n++;
		}
		return n;
	}

	// The cluster's bean at x, y (within BeanController's 1-unit distance).
	protected static GameObject BeanAt (float x, float y)
	{
		foreach (GameObject bean in Find<GameController> ("tk2dCamera").beansArray) {
			if (Vector2.Distance (bean.transform.position, new Vector2 (x, y)) < 1) {
				return bean;
			}
		}
		return null;
	}
}
