/*
 * Turns Look input into camera rotation inside the Cinemachine pipeline. At the Aim stage of a
 * virtual camera with a Follow target, it accumulates yaw and pitch, clamps pitch to clampAngle,
 * writes the camera orientation, and copies yaw alone to orientation and playerBody. Both static
 * speeds come from the saved Sens preference when one exists.
 */
using Cinemachine;
using UnityEngine;

public class CinemachinePovEx : CinemachineExtension
{
    private InputMgr inputMgr;

    [SerializeField] static public float horizontalSpeed = 10f;
    [SerializeField] static public float verticalSpeed = 10f;
    [Header("Camera Values")]
    [SerializeField] float clampAngle = 85f; 

    private Vector3 startingRot;

    [Header("Camera/Orientation/PlayerBody")]
    [SerializeField] Camera cam;
    [SerializeField] Transform orientation;
    [SerializeField] Transform playerBody;


    protected override void Awake()
    {
        inputMgr = InputMgr.Instance;
        base.Awake();
        // GetFloat returns 0 for a missing key, so 0 is read as no saved setting and the current
        // speed is stored instead.
        if(PlayerPrefs.GetFloat("Sens") == 0)
        {
            PlayerPrefs.SetFloat("Sens", horizontalSpeed);
        }
        else
        {
            horizontalSpeed = PlayerPrefs.GetFloat("Sens");
            verticalSpeed = PlayerPrefs.GetFloat("Sens");
        }
    }
    protected override void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
    {
        if (vcam.Follow)
        {
            if (stage == CinemachineCore.Stage.Aim)
            {
                Vector2 deltaInput = inputMgr.GetMouseDelta();  //read the input and updates the x and y rotations and clamps the rotation
                startingRot.x += deltaInput.x * verticalSpeed * Time.deltaTime;
                startingRot.y += deltaInput.y * horizontalSpeed * Time.deltaTime;
                // With clampAngle 85, an accumulated pitch of 100 becomes 85, so the view cannot
                // flip over.
                startingRot.y = Mathf.Clamp(startingRot.y, -clampAngle, clampAngle);
                state.RawOrientation = Quaternion.Euler(-startingRot.y, startingRot.x, 0f); //sets the value over an X OR Y axis so we only have x
                orientation.rotation = Quaternion.Euler(0, startingRot.x, 0f);
                playerBody.rotation = orientation.rotation;
            }
        }
    }
}
