using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(ProjectilePool))]
public class ProjectileManager : MonoBehaviour 
{
	/// <summary>
	/// One pooled prefab. initialCount copies are created when preWarm is on.
	/// </summary>
	[Serializable]
	private class ProjectileObject 
	{
		public GameObject prefab;
		public int initialCount = 1;
	}
	
	// store reference to the projectiles package
	[SerializeField] private ProjectileObject[] prefabList;
	
	// decide whether we are going to prewarm this at startup (it will instantiate and put
	// the prototypical objects to the pool) or not...
	[SerializeField] private bool preWarm;
	
	// quick reference to our transform
	private Transform myTransform;
	
	// generic pooling class
	private ProjectilePool pool;
	
	// mapping between the name and key of the prototype objects in this pool
	private Dictionary<string, string> prefabNamesList;
	
	// list of all projectiles fired by the player every until the completion 
	// of the 'hit' event...
	private Dictionary<string, Projectile> projectileList;
	
	private void Awake() 
	{
		myTransform = transform;
		projectileList = new Dictionary<string, Projectile>();
		pool = GetComponent<ProjectilePool>();	
		// Every prefab needs a Projectile component. Duplicate Keys make Add throw.
		BuildKeyMapping();
	}
	
	private void Start() 
	{
		if (preWarm) 
		{
			PreWarm();
		}	
	}
	
	/// <summary>
	/// Handles the projecitile on hit event and store this object back to the object pool
	/// </summary>
	/// <param name="projectile">Projectile.</param>
	private void HandleProjectileonHit(Projectile projectile) 
	{
		StoreProjectile(projectile);
	}
	
	/// <summary>
	/// Initialize the items in this manager
	/// </summary>
	public void Initialize()
	{
		// good sanity, start with no object being stored by reseting and recycling the objects
		foreach(KeyValuePair<string, Projectile> kvp in projectileList)
		{
			// The list is not cleared, so these projectiles stay tracked after being stored.
			StoreProjectile(kvp.Value);
		}
	}
	
	/// <summary>
	/// Gets the projectile into the world
	/// </summary>
	/// <returns>The projectile.</returns>
	/// <param name="key">Key.</param>
	public Projectile GetProjectile(string key) 
	{
		// use the key to retrieve the object from the pool
		Projectile projectile = pool.GetObject(key, prefabNamesList[key]).GetComponent<Projectile>();
		// The projectile is parented under the manager so cleanup can find it through this
		// transform.
		projectile.transform.parent = myTransform;
		
		// register event to the hit event 
		projectile.onHit -= HandleProjectileonHit;
		// Removing the handler before adding it keeps one subscription when a pooled projectile is
		// reused.
		projectile.onHit += HandleProjectileonHit;
		
		// save a reference to this object to our projectilelist so that if the scene 
		// is changed before this projectile is explode, clean up can also be done using
		// this list...
		AddToProjectileList(projectile.gameObject.GetInstanceID().ToString(), projectile);
		return projectile;
	}
	
	/// <summary>
	/// Stores the projectile back to the object pool
	/// </summary>
	public void StoreProjectile(Projectile projectile) 
	{
		pool.StoreObject(projectile.Key, projectile.gameObject, 1);
	}
	

	/// <summary>
	/// Prewarm the items in this pool
	/// </summary>
	private void PreWarm() 
	{
		for(int i = 0; i < prefabList.Length; i++) 
		{
			// cache object properties
			string key = prefabList[i].prefab.GetComponent<Projectile>().Key;
			string particleName = prefabList[i].prefab.name;
			
			for(int j = 0; j < prefabList[i].initialCount; j++) 
			{
				pool.AddObjectPrefab(key, prefabList[i].prefab);
				GameObject projectileObject = pool.GetObject(key, particleName);
				// Prewarmed instances are taken from the pool, subscribed and stored back right
				// away.
				projectileObject.GetComponent<Projectile>().onHit += HandleProjectileonHit;
				pool.StoreObject(key, projectileObject, 1);
				
				// let it be here in the pool...
			}
		}
	}
	
	/// <summary>
	/// Builds the key mapping between an asset prefab and its key in our pooling dictionary
	/// </summary>
	private void BuildKeyMapping() 
	{
		prefabNamesList = new Dictionary<string, string>();
		for(int i = 0; i < prefabList.Length; i++) 
		{
			string key = prefabList[i].prefab.GetComponent<Projectile>().Key;
			string particleName = prefabList[i].prefab.name;
			prefabNamesList.Add(key, particleName);
		}
	}
	
	/// <summary>
	/// Adds the particle FX list.
	/// </summary>
	/// <param name="instanceID">Instance I.</param>
	/// <param name="p">P.</param>
	private void AddToProjectileList(string instanceID, Projectile p) 
	{
		// An instance id that is already listed is ignored, so reused pooled objects are tracked
		// once.
		if(projectileList.ContainsKey(instanceID))
		{
			return;
		}
		
		projectileList.Add(instanceID, p);
	}
		
}
