/*
 * Holds five black-hole markers and hides their two child particle systems at Start.
 * ShowAndReturnPosition picks count distinct markers at random and returns their positions in the
 * order they were picked. It also shows their particles for 1.5 seconds, after which every marker
 * is hidden again.
 */
using UnityEngine;
using System.Collections;

public class BlackHoleController : MonoBehaviour {

	public GameObject[] blackholes = new GameObject[5];

	// Use this for initialization
	void Start () {
		
		foreach (GameObject obj in blackholes) {
			((ParticleSystem)obj.transform.GetChild(0).gameObject.GetComponent(typeof(ParticleSystem))).renderer.enabled = false;
			((ParticleSystem)obj.transform.GetChild(1).gameObject.GetComponent(typeof(ParticleSystem))).renderer.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public Vector3[] ShowAndReturnPosition (int count) {
		
		Vector3[] positionArray = new Vector3[count];

		ArrayList typeArray = new ArrayList();

		// count must not exceed blackholes.Length, since the inner loop keeps drawing until it
		// finds an unused index.
		for (int i = 0; i < count; i ++) {
			int index = Random.Range(0, blackholes.Length);
			while (typeArray.Contains(index)) {
				index = Random.Range(0, blackholes.Length);
			}
			typeArray.Add (index);
		}

		for (int i = 0; i < typeArray.Count; i ++) {
			positionArray [i] = blackholes [(int)typeArray [i]].transform.position;
		}

		StartCoroutine(ShowAndHide(typeArray));

		return positionArray;
	}

	private IEnumerator ShowAndHide (ArrayList temp_list) {
		foreach (int temp in temp_list) {
			((ParticleSystem)blackholes [temp].transform.GetChild(0).gameObject.GetComponent(typeof(ParticleSystem))).renderer.enabled = true;
			((ParticleSystem)blackholes [temp].transform.GetChild(1).gameObject.GetComponent(typeof(ParticleSystem))).renderer.enabled = true;
		}
		yield return new WaitForSeconds(1.5f);
		// Hides every marker, not only the ones just shown, so the first of two overlapping calls
		// to finish also hides the second's markers.
		foreach (GameObject temp in blackholes) {
			((ParticleSystem)temp.transform.GetChild(0).gameObject.GetComponent(typeof(ParticleSystem))).renderer.enabled = false;
			((ParticleSystem)temp.transform.GetChild(1).gameObject.GetComponent(typeof(ParticleSystem))).renderer.enabled = false;
		}
	}
}
