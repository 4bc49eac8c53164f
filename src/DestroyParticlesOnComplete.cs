/*
 * Destroys its object once the particle system's main duration has passed after Start.
 */
using UnityEngine;

public class DestroyParticlesOnComplete : MonoBehaviour
{
	void Start(){
		Destroy(gameObject, GetComponent<ParticleSystem>().main.duration);
	}
}
