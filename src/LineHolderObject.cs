/*
 * Shows a connection between two points as two two-vertex line renderers that meet at the
 * midpoint, hidden from Awake until SetVisible(true).
 */
using UnityEngine;

public class LineHolderObject : MonoBehaviour
{
    public LineRenderer startLine;
    public LineRenderer endLine;

    public void Awake()
    {
        startLine.SetVertexCount(2);
        endLine.SetVertexCount(2);

        SetVisible(false);
    }

    public void SetVisible(bool visible)
    {
        startLine.enabled = visible;
        endLine.enabled = visible;
    }

    public void SetConnectedPoints(Vector3 from, Vector3 to)
    {
        // Example: from (0,0,0) to (4,2,0) gives a midpoint of (2,1,0), so each renderer draws one
        // half.
        Vector3 mid = MidPoint(from, to);

        startLine.SetPosition(0, from);
        startLine.SetPosition(1, mid);

        endLine.SetPosition(0, mid);
        endLine.SetPosition(1, to);
    }

    Vector3 MidPoint(Vector3 v1, Vector3 v2)
    {
        return (v1 + v2) / 2.0f;
    }
}
