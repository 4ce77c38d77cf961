/*
 * At Awake, places number copies of prefab along x, distance apart starting from 0; a number of 3
 * and a distance of 10 give x = 0, 10 and 20.
 */
using UnityEngine;

public class DebugBuildLevel : MonoBehaviour
{
    public GameObject prefab;
    public float distance = 0;
    public int number = 0;

    public void Awake()
    {
        float pozX = 0;

        for (int i = 0; i < number; i++) 
        {
            Instantiate(prefab, new Vector3(pozX + i * distance, 0f, 0f), Quaternion.identity);
        }
    }
}
