/*
 * Builds one row per spawn module of difficulty group 1 from the SceneryRepository found anywhere
 * in the scene. Each row is an instance of prefab under this object, with its SpawnItem filled in
 * from the module's name and weight. The rows are kept in objects, and the scroll bar is set to
 * 0.02 at Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnLoader : MonoBehaviour 
{
    public UIPanel panel;
    public GameObject prefab;
    public UIScrollBar scrollBar;

    SceneryRepository repo;

    List<GameObject> objects;
    bool test = false;
    void Awake()
    {
        // Without a repository the component disables itself in Awake, and a disabled component
        // gets no Start call, so no rows are built.
        if(test == false)
        {
            repo = FindObjectOfType<SceneryRepository>();
            if(repo == null)
            {
                enabled = false;
            }
        }
        objects = new List<GameObject>();
    }

    void Start()
    {
        if(test)
        {
            for(int i=0; i < 8; ++i)
            {
        
                GameObject go = Instantiate(prefab) as GameObject;
                if(go != null)
                {
                    go.transform.parent = this.transform;
                    go.transform.localScale = new Vector3(1, 1, 0);
                    go.SetActive(true);
                }
        
            }
        }
        scrollBar.value = 0.02f;

        if(test == false)
        {
            OnNGUI();
        }
    }

    void OnNGUI()
    {
        // Group index 1 is fixed here, so the repository needs at least two difficulty groups.
        for(int i=0; i < repo.difficultyGroups[1].modulPrefabs.Length; ++i)
        {
            RenderSpawnrateSlider(i, repo.difficultyGroups[1].modulPrefabs[i]);
        }
    }

    private void RenderSpawnrateSlider(int index, SpawnableModul modul)
    {
        GameObject go = Instantiate(prefab) as GameObject;
        if(go != null)
        {
            objects.Add(go);
            go.transform.parent = this.transform;
            go.transform.localScale = new Vector3(1, 1, 0);
            go.SetActive(true);
            // The weight is copied into the SpawnItem, so changes to the row's Value do not reach
            // the module.
            SpawnItem spItem = go.GetComponent<SpawnItem>();

            // The row's range is 0 to 5, the weights the spawn-rate sliders allow.
            spItem.Value = modul.weight;
            spItem.MaxValue = 5;
            spItem.MinValue = 0;
            spItem.obstacleName.text = modul.modulPrefab.name;
        }
    }
}
