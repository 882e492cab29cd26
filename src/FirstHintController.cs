/*
 * Destroys its object on the next click or tap, but only after DestoryMySelf has been called.
 */
using UnityEngine;

public class FirstHintController : MonoBehaviour {
	private bool isCanDestory;

	void Start () {
	
	}

	public void DestoryMySelf(){
		isCanDestory = true;
		Debug.Log("iscanDestory");
	}
	
	void OnMouseDown () {
		if(isCanDestory){
			Destroy(gameObject);
		}
	}
	
	void Update () {
		if(Input.GetMouseButtonDown(0) && isCanDestory){
			Destroy(gameObject);
		}
	}
}
