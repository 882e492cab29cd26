using UnityEngine;

public class BeanGrivaty : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// FixedUpdate is called once per physics step
	void FixedUpdate () {
 
		if (Time.timeScale != 0) {
			gameObject.rigidbody.AddForce (Vector3.down * 800f);
		}
	}
}
