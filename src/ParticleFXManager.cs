using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// has references to the generic object instance pool - contains lists of particles that can be reused...
/// </summary>
[RequireComponent(typeof(ParticleFXPool))]
public class ParticleFXManager : MonoBehaviour
{
	/// <summary>
	/// One pooled prefab. initialCount copies are created when preWarm is on.
	/// </summary>
	[Serializable]
	private class ParticleObject
	{
		public GameObject prefab;
		public int initialCount = 1;
	}
	
	// package the particlefx into structure
	[SerializeField] private ParticleObject[] prefabList;
	
	// prewarm the particle by instantiating and 'burning' particles to cache... 
	[SerializeField] private bool preWarm;
	
	/// <summary>
	/// The particle fx pool.
	/// </summary>
	private ParticleFXPool pool;
	
	/// <summary>
	/// The prefab names list.
	/// </summary>
	private Dictionary<string, string> prefabNamesList;

	/// <summary>
	/// Instance id mapped to effect. AddToParticleEffectsPool keeps at most one entry.
	/// </summary>
	private Dictionary<string, ParticleEffects> particleEffectsPool;
	
	private void Awake() 
	{
		particleEffectsPool = new Dictionary<string, ParticleEffects>();
		pool = GetComponent<ParticleFXPool>();	
		// prefabNamesList must exist before any Get call. Every prefab in prefabList needs a
		// ParticleEffects component.
		BuildKeyMapping();
	}
	
	private void Start()
	{
		if (preWarm)
		{
			PreWarm();
		}
	}
	
	private void OnDestroy()
	{
		particleEffectsPool = null;
		prefabNamesList = null;
		pool = null;
		prefabList = null;
	}
	
	private void HandleParticleFXonEffectCompleted(ParticleEffects particleFX)
	{
		StoreParticleFX(particleFX);
	}

	public void Initialize() 
	{
		foreach(KeyValuePair<string, ParticleEffects> kvp in particleEffectsPool) 
		{
			if (kvp.Value != null)
			{
				kvp.Value.Initialize();
				// Every tracked effect is returned to the pool, but the dictionary itself is left
				// unchanged.
				StoreParticleFX(kvp.Value);
			}
		}
	}
	
	/// <summary>
	/// Gets the resolved particle position.
	/// </summary>
	/// <returns>The resolved particle position.</returns>
	/// <param name="currentPosition">Current position.</param>
	public Vector3 GetResolvedParticlePosition(Vector3 currentPosition) 
	{
		Vector3 resultPosition = currentPosition;
		// Keeps the hit's x and y but places z at the configured distance in front of the vehicle.
		// For example, vehicle z 50 and distance 4 gives z 46.
		resultPosition.z = Vehicle.Ref.Position.z - ShooterGameConstants.Instance.GetDataAsFloat(
			ShooterStringConstants.KeyVFXDistanceFromTank);
		return resultPosition;
	}
	
	/// <summary>
	/// Validates the particle key; no particle is played from here.
	/// </summary>
	/// <returns>Always null.</returns>
	/// <param name="key">Key.</param>
	/// <param name="worldPosition">World position.</param>
	public ParticleEffects GetAndPlayParticles(string key, Vector3 worldPosition) 
	{
		// Only asserts that the key is mapped. It always returns null, so callers must not use the
		// result.
		Assertion.AssertNotNull(
			pool, 
			"ParticleFXManager.GetParticleFX|pool");
		Assertion.Assert(
			prefabNamesList.ContainsKey(key), 
			"ParticleEffects.GetParticleFX|Mapping does not contain key: " + key);
		return null;
	}
	
	/// <summary>
	/// Gets the particle fx.
	/// 
	/// the caller is responsible for setting the position of this particle and playing it...
	/// </summary>
	/// <returns>The particle fx.</returns>
	/// <param name="key">Key.</param>
	public ParticleEffects GetParticleFX(string key) 
	{
		Assertion.AssertNotNull(
			pool, 
			"ParticleFXManager.GetParticleFX|pool");
		Assertion.Assert(
			prefabNamesList.ContainsKey(key), 
			"ParticleEffects.GetParticleFX|Mapping does not contain key: " + key);
		
		// Throws KeyNotFoundException when assertions are off and the key is unmapped.
		GameObject newParticleObject = pool.GetObject(key, prefabNamesList[key]);
		ParticleEffects pfx = newParticleObject.GetComponent<ParticleEffects>();
		
		// update the list of 'in-use' particles...
		pfx.onEffectCompleted -= HandleParticleFXonEffectCompleted;
		// Removing the handler before adding it keeps one subscription when a pooled instance is
		// handed out again.
		pfx.onEffectCompleted += HandleParticleFXonEffectCompleted;
		AddToParticleEffectsPool(pfx.gameObject.GetInstanceID().ToString(), pfx);
		
		return pfx;
	}
	
	/// <summary>
	/// Stores the particle fx to the pool for reuse
	/// </summary>
	public void StoreParticleFX(ParticleEffects particleFX) 
	{
		Assertion.Assert(particleFX != null, "ParticleFXManager.StoreParticleFX|Can't store a null reference to a particle fx");
		Assertion.AssertNotNull(pool, "ParticleFXManager.StoreParticleFX|pool");
		
		pool.StoreObject(particleFX.Key, particleFX.gameObject, 1);
	}
	
	/// <summary>
	/// Prewarm the system by pre-instantiating, play and cache the object...
	/// </summary>
	private void PreWarm() 
	{
		for (int i = 0; i < prefabList.Length; i++) 
		{
			// Each prefab is registered once per copy, and every copy is stored straight back into
			// the pool.
			string key = prefabList[i].prefab.GetComponent<ParticleEffects>().Key;
			string particleName = prefabList[i].prefab.name;
			
			for (int j = 0; j < prefabList[i].initialCount; j++)
			{
				pool.AddObjectPrefab(key, prefabList[i].prefab);
				
				GameObject pOb = pool.GetObject(key, particleName);
				pool.StoreObject(key, pOb, 1);
			}
		}
	}
	
	/// <summary>
	/// Builds the key mapping. Used for retrieving particles asset prefab objects by specifying
	/// global constants.
	/// </summary>
	private void BuildKeyMapping() 
	{
		prefabNamesList = new Dictionary<string, string>();
		
		for(int i = 0; i < prefabList.Length; i++) 
		{
			string key = prefabList[i].prefab.GetComponent<ParticleEffects>().Key;
			string particleName = prefabList[i].prefab.name;
			
			// Dictionary.Add throws if two prefabs share a Key.
			prefabNamesList.Add(key, particleName);
		}
	}
	
	/// <summary>
	/// Adds the particle FX list to a dictionary that holds references to currently used by the game...
	/// </summary>
	/// <param name="instanceID">Instance I.</param>
	/// <param name="pfx">Reference to the particlefx.</param>
	private void AddToParticleEffectsPool(string instanceID, ParticleEffects pfx) 
	{
		// An effect that is already tracked is left alone and nothing is destroyed.
		if (particleEffectsPool.ContainsKey(instanceID))
		{
			return;
		}
		
		// Earlier effects are only untracked, so only the newest one stays tracked; they return to
		// the pool through onEffectCompleted.
		particleEffectsPool.Clear();
		particleEffectsPool.Add(instanceID, pfx);
	}
}
