using UnityEngine;
using System.Collections;

public class BombController : MonoBehaviour {


	private void Awake () {

	}
	// Use this for initialization
	void Start () {
		StartCoroutine(destory());
	}
	
	private IEnumerator destory () {
		yield return new WaitForSeconds(3f);
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
