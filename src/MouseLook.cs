/*
 * Mouse look using the legacy Input axes that locks and hides the cursor at Start. Each frame it
 * accumulates pitch and yaw and applies them to this camera, the yaw-only orientation, the player
 * body and the box hold point.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour
{
    public Transform playerBody;
    public Transform boxHold;
    public Transform orientation;
    public static float sensX, sensY;
    float xRotation, yRotation;

    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }
    
    void Update()
    {
        CameraLook();   //camera follow
    }

    //this is a new first person camera attempt again
    void CameraLook()
    {
        float mouseX = Input.GetAxisRaw("Mouse X") * Time.deltaTime * sensX;
        float mouseY = Input.GetAxisRaw("Mouse Y") * Time.deltaTime * sensY;

        yRotation += mouseX;
        xRotation -= mouseY; 
        // Pitch is clamped to plus or minus 90 degrees so the view stops at straight up or
        // straight down.
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);

        transform.rotation = Quaternion.Euler(xRotation, yRotation, 0f);
        orientation.rotation = Quaternion.Euler(0f, yRotation, 0f);

        playerBody.Rotate(Vector3.up * mouseX);
        boxHold.rotation = Quaternion.Euler(xRotation, yRotation, 0f);
    }
}
