/*
 * Resets the rigidbody's centre of mass to its local origin every frame.
 */
using UnityEngine;

public class Mass : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		transform.rigidbody.centerOfMass = new Vector3(0f, 0f, 0f);
	}
}
