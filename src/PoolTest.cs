/*
 * Pool test: takes a Food from ObjectManager at start and parents it under this object. Five
 * seconds later it returns the Food and disables itself, so Update stops running.
 */
using UnityEngine;

public class PoolTest : MonoBehaviour
{
    public Food foodPrefab;
    private Food spawnedFood;
    private float time;

    private void Start()
    {
        DebugIf.Log("Spawn");
        spawnedFood = ObjectManager.Instance.Create(foodPrefab, Vector3.zero, Quaternion.identity) as Food;
        spawnedFood.transform.parent = this.transform;
        spawnedFood.transform.localPosition = Vector3.zero;
        time = Time.time;

    }

    private void Update()
    {
        if (Time.time > time + 5f)
        {
            ObjectManager.Instance.Dispose(spawnedFood);
            enabled = false;
        }
    }
}
