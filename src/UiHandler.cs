/*
 * Toggles a pause menu from an Input System action. Opening freezes time, shows the pause menu,
 * disables the PickUp component and frees the cursor; closing reverses this and also hides the
 * options menu. PickUp reads the static isMenuOpen to ignore its actions while paused.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class UiHandler : MonoBehaviour
{
    [Header("Game Ui")]
    public GameObject PauseMenu;
    public GameObject OptionsMenu;
    public PickUp pickUp;
    public static bool isMenuOpen;

    [Header("Ui Action")]
    InputMgr inputMgr;
    [SerializeField] InputActionReference menuToggle;

    void Awake()
    {
        inputMgr = InputMgr.Instance;
    }

    void Start()
    {
        isMenuOpen = false;
        menuToggle.action.performed += MenuToggle;
    }

    void MenuToggle(InputAction.CallbackContext context)
    {
        if(isMenuOpen == false)
        {
            OpenMenu();
        }
        else
        {
            CloseMenu();
        }
    }

    public void OpenMenu()
    {
        Time.timeScale = 0f;
        isMenuOpen = true;
        PauseMenu.SetActive(true);
        // Disabling the component does not remove PickUp's action callbacks, which is why PickUp
        // also checks isMenuOpen.
        pickUp.enabled = false;
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void CloseMenu()
    {
        Time.timeScale = 1f;
        isMenuOpen = false;
        PauseMenu.SetActive(false);
        OptionsMenu.SetActive(false);
        pickUp.enabled = true;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    void OnDestroy()
    {
        // Unsubscribing stops the toggle action from calling into this object after it is
        // destroyed.
        menuToggle.action.performed -= MenuToggle;
    }
}
