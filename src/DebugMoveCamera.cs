using UnityEngine;

/// <summary>
/// ez itt ilyen aparaszt eszkoz ugyan ugy hozzreakjuk egy emptyhoz
/// es bekell allitani a min es max
/// 
/// segitsegevel tudjuk felfedezni az animacio cuccokat
/// </summary>
public class DebugMoveCamera : MonoBehaviour
{

    public float min = 0f;
    public float max = 120;

    Vector3 speedVector = Vector3.zero;
    Vector3 position = Vector3.zero;

    public void Awake()
    {
        position = transform.position;
        Application.targetFrameRate=60;
    }

    public void LateUpdate()
    {
        float moveSpeed = 20;

        speedVector.x = moveSpeed;

        // Moves 20 units per second along x.
        position += speedVector * Time.smoothDeltaTime;

        if (position.x >= max)
        {
            // Wraps and keeps the overshoot: with max 120 and min 0, x 121 becomes 1.
            position.x = min + (position.x - max);
        }
        transform.position = position;
    }
}
