/*
 * A scale tween set on a prefab. Dialogs carry two of them on their root, named "OpenTween" and
 * "CloseTween". Excute activates the object and scales target (its own transform when none is
 * set) from fromScale to toScale over tweenTime seconds; isRun is true until the scale arrives.
 */
using UnityEngine;

public class TweenManager : MonoBehaviour {

	public string tweenName;
	public float tweenTime = 0.3f;
	public Vector3 fromScale = new Vector3(0, 0, 1);
	public Vector3 toScale = new Vector3(1, 1, 1);
	public Transform target;

	private bool running = false;
	private float passTime = 0;

	public void Excute () {
		gameObject.SetActive(true);
		// The other tweens on this object stop, so an open still playing cannot undo a close.
		TweenManager[] temp_tweens = GetComponents<TweenManager>();
		for (int i = 0; i < temp_tweens.Length; i++) {
			temp_tweens[i].running = false;
		}
		passTime = 0;
		running = true;
		Target().localScale = fromScale;
	}

	public bool isRun () {
		return running;
	}

	private Transform Target () {
		if (target != null) {
			return target;
		}
		return transform;
	}

	void Update () {
		if (!running) {
			return;
		}
		passTime += Time.deltaTime;
		float temp_rate = 1;
		if (tweenTime > 0 && passTime < tweenTime) {
			temp_rate = passTime / tweenTime;
		}
		Target().localScale = fromScale + (toScale - fromScale) * temp_rate;
		if (temp_rate >= 1) {
			running = false;
		}
	}
}
