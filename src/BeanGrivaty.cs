using UnityEngine;

public class BeanGrivaty : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
 
		if (Time.timeScale != 0) {
			gameObject.rigidbody.AddForce (Vector3.down * 800f);
		}
	}
}
