/*
 * Empty abstract MonoBehaviour that declares no members of its own.
 */
using UnityEngine;

public abstract class PooledObjectChild : MonoBehaviour
{
}
