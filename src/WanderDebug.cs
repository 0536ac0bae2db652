/*
 * Holds a public AiWander reference; its Update does nothing.
 */
using UnityEngine;

public class WanderDebug : MonoBehaviour
{
    public AiWander wander;

    void Update()
    {
    }
}
