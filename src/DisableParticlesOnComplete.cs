/*
 * Deactivates its object after the particle system's main duration, restarting the countdown on
 * every enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DisableParticlesOnComplete : MonoBehaviour
{
	void OnEnable(){
		StopAllCoroutines();
		StartCoroutine(DisableCoroutine());
	}

	IEnumerator DisableCoroutine(){
		yield return new WaitForSeconds(GetComponent<ParticleSystem>().main.duration);
		gameObject.SetActive(false);
	}
}
