/*
 * Base for pooled components; prefab holds the source prefab, set by ObjectPool.
 */
using UnityEngine;

public abstract class PooledObject : MonoBehaviour
{

    [HideInInspector]
    public PooledObject prefab;
}
