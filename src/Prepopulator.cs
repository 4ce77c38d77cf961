/*
 * Requests a configured count of pooled instances from ObjectManager for each listed prefab, one
 * prefab per frame. It runs at Start or when Prepopulate is called.
 */
using UnityEngine;
using System.Collections;

public class Prepopulator : MonoBehaviour
{
    public bool prepopulateOnStart = true;

    public PrefabFrequencyType[] prefabsToPrepopulate;
    private ObjectManager objectManager;

    public void Start()
    {
        if (prepopulateOnStart)
        {
            Prepopulate();
        }
    }

    public void Prepopulate()
    {
        // Set here because the coroutine uses it, and the coroutine only starts after this
        // assignment.
        objectManager = ObjectManager.Instance;

        StartCoroutine(PrepopulateCoroutine());
    }

    private IEnumerator PrepopulateCoroutine()
    {
        for (int prefabTypeIndex = 0; prefabTypeIndex < prefabsToPrepopulate.Length; prefabTypeIndex++)
        {
            objectManager.Prepopulate(prefabsToPrepopulate[prefabTypeIndex].prefab, prefabsToPrepopulate[prefabTypeIndex].count);

            yield return null;
        }
    }

    [System.Serializable]
    public class PrefabFrequencyType
    {
        public PooledObject prefab;
        public int count;
    }

}
