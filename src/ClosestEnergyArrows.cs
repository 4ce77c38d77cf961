using UnityEngine;

public class ClosestEnergyArrows : MonoBehaviour
{


	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Shows or hides every arrow renderer at once; an empty arrows array is a no-op.
    /// </summary>
    public void SetVisible(bool visible)
    {
        for (int i = 0; i < arrows.Length; i++)
        {
            arrows[i].enabled = visible;
        }
    }

    /// <summary>
    /// Assigned in the Inspector; left null, SetVisible throws.
    /// </summary>
    public Renderer[] arrows;
}
