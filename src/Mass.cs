using UnityEngine;

public class Mass : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		base.transform.rigidbody.centerOfMass = new Vector3(0f, 0f, 0f);
	}
}
