/*
 * Pool for a single prefab, which must be set through PrefabToInstantiate first. Create reuses an
 * inactive instance or instantiates a new one, and tracks the result as used. Dispose deactivates
 * an instance and parks it under the pool again. Prepopulate fills the available list ahead of
 * time, one instance per frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{
    private PooledObject prefabToInstantiate;
    private LinkedList<PooledObject> avaibleObjects = new LinkedList<PooledObject>();
    private LinkedList<PooledObject> usedObjects = new LinkedList<PooledObject>();

    public PooledObject PrefabToInstantiate
    {
        set
        {
            prefabToInstantiate = value;
            gameObject.name = "ObjectPool - " + prefabToInstantiate.name;
        }
    }

    public PooledObject Create(Vector3 position, Quaternion rotation)
    {
        PooledObject result = null;

        // A new instance is not parented to the pool. A reused one keeps the pool as its parent
        // and only receives the requested world position and rotation.
        if (avaibleObjects.Count <= 0)
        {
            result = Instantiate(prefabToInstantiate, position, rotation) as PooledObject;
            // Recorded so the instance knows which prefab it came from.
            result.prefab = prefabToInstantiate;
        }
        else
        {
            result = avaibleObjects.First.Value;
            avaibleObjects.RemoveFirst();
            result.transform.position = position;
            result.transform.rotation = rotation;
        }
        
        usedObjects.AddFirst(result);
        result.gameObject.SetActive(true);

        return result;
    }

    public void Prepopulate(int count)
    {
        StartCoroutine(PrepopulateCoroutine(count));
    }
    private IEnumerator PrepopulateCoroutine(int count)
    {
        for (int i = 0; i < count; i++)
        {
            PooledObject pooledObject = Instantiate(prefabToInstantiate, transform.position, Quaternion.identity) as PooledObject;
            pooledObject.prefab = prefabToInstantiate;
            pooledObject.transform.parent = this.transform;
            pooledObject.transform.localPosition = Vector3.zero;
            pooledObject.transform.localRotation = Quaternion.identity;
            avaibleObjects.AddFirst(pooledObject);
            pooledObject.gameObject.SetActive(false);
            yield return null;
        }
    }

    public void Dispose(PooledObject pooledObject)
    {
        // Objects not handed out by Create, or already disposed, are rejected with a logged error
        // and left untouched.
        if (!usedObjects.Contains(pooledObject))
        {
            DebugIf.LogError("Objektum nem pool-ozott! " + pooledObject);
            return;
        }

        pooledObject.gameObject.SetActive(false);
        usedObjects.Remove(pooledObject);
        avaibleObjects.AddFirst(pooledObject);
        pooledObject.transform.parent = transform;
        pooledObject.transform.localPosition = Vector3.zero;
        pooledObject.transform.localRotation = Quaternion.identity;        
    }
}
