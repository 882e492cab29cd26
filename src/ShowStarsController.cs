/*
 * Places a star row 40 units below a given object, under the same parent, and turns on the first
 * count stars.
 */
using UnityEngine;

public class ShowStarsController : MonoBehaviour
{
	
	public GameObject[] starsArray;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	public void ShowStars (int count, GameObject otherObject)
	{
		gameObject.transform.parent = otherObject.transform.parent;
		gameObject.transform.position = new Vector3 (otherObject.transform.position.x, otherObject.transform.position.y - 40f, otherObject.transform.position.z - 0.1f);
		
		// count must not exceed starsArray.Length. Stars already active are never turned off here.
		for (int i=0; i<count; i++) {
			starsArray[i].SetActive(true);
		} 
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
