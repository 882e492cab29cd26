using UnityEngine;

// This has to be add because we need a particle system on the gameObject
[RequireComponent(typeof(ParticleSystem))]

public class AutoDestructShuriken : MonoBehaviour 
{
	void Update(){
		if(!particleSystem.IsAlive(true)){
			Destroy(gameObject);
		}
	}
}
