/*
 * Colors every renderer under this object with the tint for its x position each time it is
 * enabled. The materials are collected once in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class TintableObject : MonoBehaviour
{
    private Color colorCache;

    private List<Material> materials = new List<Material>();

    public void Awake()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer item in renderers)
        {
            // Renderer.material returns a per-renderer material instance, so tinting here does not
            // change the shared asset.
            materials.Add(item.material);
        }
    }

    public void OnEnable()
    {
        Tint();
    }

    void Tint()
    {
        Color colorToSet = TintManager.Instance.GetTintColor(transform.position.x);
        // Materials are rewritten only when the tint differs from the last color this object
        // applied.
        if (colorToSet != colorCache)
        {
            ChangeColor(colorToSet);
        }
    }

    void ChangeColor(Color color)
    {
        colorCache = color;

        foreach (Material material in materials)
        {
            material.color = color;
        }
    }
}
