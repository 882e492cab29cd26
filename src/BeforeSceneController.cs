using UnityEngine;

public class BeforeSceneController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void JumpToHome () {
		Application.LoadLevel ("HomeScene");
	}
}
