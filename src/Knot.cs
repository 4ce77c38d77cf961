/*
 * Serializable spline knot holding a position, a cached distance from the start where -1 means not
 * computed, and eleven sub-knots; Invalidate resets that cache.
 */
using UnityEngine;
using System;

[Serializable]
public class Knot
{
    public Vector3 position;
    public float distanceFromStart = -1;
    public CatmullRomSpline.SubKnot[] subKnots = new CatmullRomSpline.SubKnot[11];

    public Knot(Vector3 position)
    {
        this.position = position;
    }

    public void Invalidate()
    {
        distanceFromStart = -1;
    }
}
