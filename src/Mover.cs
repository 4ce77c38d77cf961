using UnityEngine;

/// <summary>
/// Scrolls the level: moves itself, and everything under it (the borders, the robot spawner, the
/// camera slot), to the right. The modules stay in the world.
/// </summary>
public class Mover : MonoBehaviour
{
    private static Mover instance;
    public static Mover Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Mover>();
            }
            return instance;
        }
    }

    public Transform leftBorder;
    public Transform rightBorder;
    public Transform backgroundLeftBorder;
    public Transform backgroundRightBorder;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void Move(float distance)
    {
        transform.position += new Vector3(distance, 0f, 0f);
    }
}
