/*
 * Shows LightingParticle while a collider named exactly StartParticle is in trigger contact with
 * this object, and hides it on exit.
 */
using UnityEngine;

public class ShowParticle : MonoBehaviour {

	public GameObject LightingParticle;

	private void OnTriggerEnter(Collider other) {

		if (other.gameObject.name == "StartParticle")
		{
			LightingParticle.SetActive(true);
		}
	}

	private void OnTriggerExit(Collider other) {

		if (other.gameObject.name == "StartParticle")
		{
			LightingParticle.SetActive(false);
		}
	}

}
