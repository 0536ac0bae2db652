/*
 * Copies the target's world position onto this object every frame and leaves its rotation as it
 * is.
 */
using UnityEngine;

public class CamPos : MonoBehaviour
{
    public Transform cameraPosition;

    void Update()
    {
        transform.position = cameraPosition.position;
    }
}
