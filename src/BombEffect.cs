using UnityEngine;

public class BombEffect : MonoBehaviour {

	public GameObject[] childObject = new GameObject[8];

	private void Awake () {
		
		GameObject temp = childObject[0];
		tk2dSprite sprite = temp.GetComponent<tk2dSprite>();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
}
