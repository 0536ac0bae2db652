using UnityEngine;

public class InputMgr : MonoBehaviour
{
    public static InputMgr Instance { get { return instance; } }
    private static InputMgr instance;
    //New unity Input System from Unity throught the packaage Manager 
    //Slowly adjest from builtin input system to new robust input system
    private PlayerControls playerControls;

    private void Awake()
    {
        //Only take the instance if none is set yet or it is already this one
        if(instance == null || instance == this)
        {
            //here is the singleton pattern
            instance = this;
        }
        //constructing the playercontrols class that was created from the InputActions in unity, in its simpliest form is calling the constructor.
        playerControls = new PlayerControls();
    }

    private void OnEnable()
    {
        playerControls.Enable();
    }
    private void OnDisable()
    {
        playerControls.Disable();
    }
    public Vector2 GetPlayerMovement()
    {
        //OnGround is the name of the actionMap the OnGround.Movements is the name of the action map and the actions we specifiy .ReadValue is check for the newest value of our inputdevice
        return playerControls.OnGround.Movement.ReadValue<Vector2>();
    }
    public Vector2 GetMouseDelta()
    {
        //OnGround is the name of the actionMap the OnGround.Look is the name of the Look action .ReadValue is check for the newest value of our inputdevice
        return playerControls.OnGround.Look.ReadValue<Vector2>();
    }

    public bool PlayerInteracted()
    {
        return playerControls.OnGround.Interact.WasPressedThisFrame();
    }
    public bool PlayerDrop()
    {
        return playerControls.OnGround.Drop.WasPressedThisFrame();
    }
    public bool PlayerThrow()
    {
        return playerControls.OnGround.Throw.WasPressedThisFrame();

    }
    public bool PlayerSprinting()
    {
        return playerControls.OnGround.Sprint.IsPressed();
    }
    public bool PlayerJumped()
    {
        return playerControls.OnGround.Jump.IsPressed();
    }
    public bool GamePaused()
    {
        return playerControls.OnGround.PauseGame.triggered;

    }
}
