/*
 * When enabled, turns emission off in every child particle system, waits one frame, then turns
 * emission back on and replays each system along with its children.
 */
using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
	ParticleSystem[] systems;
	
	void OnEnable()
	{
		systems = GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem ps in systems) ps.enableEmission = false;
		StartCoroutine("WaitFrame");
	}
	
	IEnumerator WaitFrame ()
	{
		yield return null;
		foreach(ParticleSystem ps in systems) 
		{
			ps.enableEmission = true;
			ps.Play(true);
		}
	}
}
