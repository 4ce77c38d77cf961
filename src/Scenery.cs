/*
 * Pooled scenery piece that stays registered with SceneryManager only while it is enabled, and
 * caches its first child Renderer once at Awake.
 */
using UnityEngine;

public class Scenery : PooledObject
{
    [HideInInspector]
    public ScenerySpawner spawner;
    public Renderer RendererRef { get; private set; }

    void Awake()
    {
        RendererRef = GetComponentInChildren<Renderer>();
    }

    public void OnEnable()
    {
        SceneryManager.Instance.AddScenery(this);
    }

    public void OnDisable()
    {
        SceneryManager.Instance.RemoveScenery(this);
    }

}
