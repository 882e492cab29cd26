/*
 * Hides the listed child renderers while a collider stays in this trigger, and shows them half a
 * second after one leaves.
 */
using UnityEngine;
using System.Collections;

public class ArrowChildController : MonoBehaviour {
	
	
	public GameObject[] childArray;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerStay(Collider other)
	{
		// Stopping Show on every stay frame cancels a reveal still waiting from an earlier exit.
		StopCoroutine("Show");
		foreach(GameObject childObj in childArray)
		{
			childObj.renderer.enabled = false;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		StartCoroutine("Show");
	}
	
	private IEnumerator Show()
	{
		yield return new WaitForSeconds(0.5f);
		foreach(GameObject tempObj in childArray)
		{
			tempObj.renderer.enabled = true;
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
