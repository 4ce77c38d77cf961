using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one pool per prefab and routes creation and disposal through it.
/// </summary>
public class ObjectManager : MonoBehaviour
{
	private static ObjectManager instance;
	
	public static ObjectManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType <ObjectManager>();
			}
			
			return instance;
		}
	}
	
	public ObjectPool objectPoolPrefab;
	
	// Keeps track of the pools related to each prefab. Keyed by the object prefab’s instance IDs.
	private Dictionary<int, ObjectPool> pools = new Dictionary<int, ObjectPool>();
	
	public PooledObject Create (PooledObject objectPrefab, Vector3 position, Quaternion rotation)
	{
		var pool = GetPoolForObject (objectPrefab);
		return pool.Create (position, rotation);
	}
	
	public void Prepopulate (PooledObject objectPrefab, int count)
	{
		var pool = GetPoolForObject (objectPrefab);
		pool.Prepopulate (count);
	}
	
	public void Dispose (PooledObject objectToDestroy)
	{
		// Disposal finds the pool through the object's own prefab reference, so that reference
		// must match the prefab it was created from.
		var pool = GetPoolForObject (objectToDestroy.prefab);
		pool.Dispose (objectToDestroy);
	}
	
	// Gets the pool for a particular object prefab. If it doesn’t exist, then it creates it.
	private ObjectPool GetPoolForObject (PooledObject objectPrefab)
	{
		// A null prefab logs an error and returns a null pool, so the caller then fails on use.
		if (objectPrefab == null)
		{
      Debug.LogError("Null objektumot akar valami poolozni.");
			return null;
		}
		
		ObjectPool pool;
		
		// The key is the instance ID of the game object.
		if (pools.TryGetValue (objectPrefab.gameObject.GetInstanceID(), out pool) == false)
		{
			// Pools are created on first use.
			pool = CreateObjectPool (objectPrefab);
		}
		
		return pool;
	}
	
	private ObjectPool CreateObjectPool (PooledObject prefabToInstantiate)
	{
		var pool = Instantiate(objectPoolPrefab) as ObjectPool;
		pool.PrefabToInstantiate = prefabToInstantiate;
		pool.transform.parent = transform;
		pool.transform.localPosition = Vector3.zero;
		
		// The key is the same game object instance ID used in the lookup, so each prefab maps to
		// exactly one pool.
		pools.Add (prefabToInstantiate.gameObject.GetInstanceID(), pool);
		return pool;
	}
}
