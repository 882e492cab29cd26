// Stand-in for the iTween tweening library: MoveTo, MoveAdd, ScaleTo and ValueTo as components that run on
// scaled time, with easing, delay and completion/update messages. Plain own code, not iTween's.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only five ease types exist here; iTween's own EaseType has many more, such as easeInQuad,
	/// spring and punch.
	/// </summary>
	public enum EaseType
	{
		easeOutExpo,
		linear,
		easeInCubic,
		easeInOutBack,
		easeOutElastic
	}

	enum Kind { MoveTo, MoveAdd, ScaleTo, Value }

	Kind kind;
	Hashtable args;
	EaseType ease = EaseType.easeOutExpo;
	float time = 1f;
	float delay;
	float elapsed;
	bool started;
	bool done;
	Vector3 from;
	Vector3 to;
	Vector3 moved;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	// Readies the object for tweening: a zero move that ends at once.
	public static void Init(GameObject target)
	{
		MoveAdd(target, new Vector3(0f, 0f, 0f), 0f);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.MoveTo, args);
	}

	public static void MoveAdd(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Kind.MoveAdd, Hash("amount", amount, "time", time));
	}

	public static void MoveAdd(GameObject target, Hashtable args)
	{
		Launch(target, Kind.MoveAdd, args);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, Kind.ScaleTo, Hash("scale", scale, "time", time));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.ScaleTo, args);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, Kind.Value, args);
	}

	static void Launch(GameObject target, Kind kind, Hashtable given)
	{
		Hashtable args = new Hashtable();
		foreach (DictionaryEntry e in given) {
			args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		if (args.Contains("time")) {
			tween.time = Convert.ToSingle(args["time"]);
		}
		if (args.Contains("delay")) {
			tween.delay = Convert.ToSingle(args["delay"]);
		}
		if (args["easetype"] is EaseType) {
			tween.ease = (EaseType)args["easetype"];
		}
	}

	void Update()
	{
		if (done) {
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed < delay) {
			return;
		}
		if (!started) {
			started = true;
			Begin();
		}
		float t = time > 0f ? (elapsed - delay) / time : 1f;
		if (t >= 1f) {
			Apply(1f);
			Finish();
		} else {
			Apply(Ease(ease, t));
		}
	}

	void Begin()
	{
		switch (kind) {
		case Kind.MoveTo:
			from = transform.position;
			// Only the "position" key is read here; iTween's MoveTo also takes "x", "y", "z", a
			// path or "islocal". No tween here reads "looptype".
			to = (Vector3)args["position"];
			break;
		case Kind.MoveAdd:
			to = (Vector3)args["amount"];
			break;
		case Kind.ScaleTo:
			from = transform.localScale;
			to = (Vector3)args["scale"];
			break;
		case Kind.Value:
			// ValueTo here tweens floats only; iTween's ValueTo also tweens Vector2, Vector3,
			// Color and Rect values.
			from = new Vector3(Convert.ToSingle(args["from"]), 0f, 0f);
			to = new Vector3(Convert.ToSingle(args["to"]), 0f, 0f);
			break;
		}
	}

	void Apply(float e)
	{
		switch (kind) {
		case Kind.MoveTo:
			transform.position = from + (to - from) * e;
			break;
		case Kind.MoveAdd:
			Vector3 now = to * e;
			transform.position = transform.position + (now - moved);
			moved = now;
			break;
		case Kind.ScaleTo:
			transform.localScale = from + (to - from) * e;
			break;
		}
		// With ValueTo's value; src gives onupdate to ValueTo only.
		if (args["onupdate"] != null) {
			// "onupdatetarget" and "onupdateparams" are not read here, unlike iTween: the message
			// always goes to this object with the tweened float.
			gameObject.SendMessage((string)args["onupdate"], from.x + (to.x - from.x) * e);
		}
	}

	void Finish()
	{
		done = true;
		if (args["oncomplete"] != null) {
			Send("oncompletetarget", (string)args["oncomplete"], args["oncompleteparams"]);
		}
		Destroy(this);
	}

	// To the object under targetKey (if it was given and is gone, to no one), else to this object.
	void Send(string targetKey, string method, object arg)
	{
		GameObject target = gameObject;
		if (args.Contains(targetKey)) {
			target = args[targetKey] as GameObject;
			if (target == null) {
				return;
			}
		}
		if (arg == null) {
			target.SendMessage(method);
		} else {
			target.SendMessage(method, arg);
		}
	}

	static float Ease(EaseType type, float t)
	{
		switch (type) {
		case EaseType.easeInCubic:
			return t * t * t;
		case EaseType.easeOutExpo:
			return 1f - MathF.Pow(2f, -10f * t);
		case EaseType.easeOutElastic:
			return MathF.Pow(2f, -10f * t) * MathF.Sin((t - 0.075f) * 2f * MathF.PI / 0.3f) + 1f;
		case EaseType.easeInOutBack:
			float s = 1.70158f * 1.525f;
			float u = t * 2f;
			if (u < 1f) {
				return 0.5f * u * u * ((s + 1f) * u - s);
			}
			u -= 2f;
			return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
		}
		return t;
	}
}
