/*
 * Registers this obstacle with ObstacleBoundaryManager while it is enabled. On each enable, it
 * also disposes every scenery whose renderer bounds intersect this object's collider bounds.
 */
using UnityEngine;
using System.Collections;

public class ObstacleBoundary : MonoBehaviour 
{
    public void OnEnable()
    {
        ObstacleBoundaryManager.Instance.AddObstacleBoundary(this);
        
        StartCoroutine(FindAndDestroyOverlappingSceneries());
    }

    public void OnDisable()
    {
        ObstacleBoundaryManager.Instance.RemoveObstaceBoundary(this);

    }

    private IEnumerator FindAndDestroyOverlappingSceneries()
    {
        for (int i = 0; i < SceneryManager.Instance.Sceneries.Length; i++)
        {
            Scenery scenery = SceneryManager.Instance.Sceneries[i];
            Renderer sceneryRenderer = scenery.RendererRef;
            
            if (sceneryRenderer != null)
            {
                if (sceneryRenderer.bounds.Intersects(collider.bounds))
                {
                    ObjectManager.Instance.Dispose(scenery);
                }
            }
            // Checks one scenery per frame; sceneries without a renderer are skipped.
            yield return null;
        }
    }
}
