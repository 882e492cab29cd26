/*
 * Plays a wave across the hint's letters. Each object in FontArray rises 50 units over 0.07 s, and
 * the next starts 0.07 s later. When each rise ends, iTween calls MoveDown on this object to lower
 * that letter again. Closing destroys the whole hint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class GameOverHintController : MonoBehaviour {

	public GameObject[] FontArray;
	public tk2dUIItem closeButton;

	private void OnEnable () {
		closeButton.OnClick += CloseEvent;
	}

	private void OnDisable () {
		closeButton.OnClick -= CloseEvent;
	}

	private void Start () {
		StartCoroutine(StartJumpAnimation());
	}

	IEnumerator StartJumpAnimation () {
		for (int i = 0; i < FontArray.Length; i++) {
			// oncompleteparams passes the current letter, so MoveDown knows which object to lower.
			iTween.MoveAdd(FontArray[i], iTween.Hash("EaseType", iTween.EaseType.linear, "amount", new Vector3(0, 50, 0), "time", 0.07f, "oncomplete", "MoveDown", "oncompletetarget", gameObject, "oncompleteparams", FontArray[i]));
			yield return new WaitForSeconds(0.07f);
		}
	}

	void MoveDown (GameObject tempObj) {
		iTween.MoveAdd(tempObj, iTween.Hash("EaseType", iTween.EaseType.linear, "amount", new Vector3(0, -50, 0), "time", 0.07f));
	}

	private void CloseEvent () {
		Destroy(gameObject);
	}
	private void Update () {
	
	}

}
