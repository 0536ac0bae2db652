/*
 * Lets the player pick up, drop and throw objects through three Input System actions, whose
 * performed events are hooked in Start and unhooked in OnDestroy. A pickup casts a ray from the
 * main camera up to pickUpRange on the isBox layers. It is rejected when an isObsticle linecast
 * hits or the object is not tagged Box; otherwise the object is parented to boxHold, made
 * kinematic with a trigger collider, and its parts are cached. Drop and throw undo those changes
 * and clear the cached references and the static pickedUp and currentBox. Each action is ignored
 * while UiHandler.isMenuOpen is set.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class PickUp : MonoBehaviour
{
    [Header("Box object values")]
    [SerializeField] Rigidbody boxRigidbody;
    [SerializeField] GameObject boxGameObject;
    [SerializeField] Transform boxTransform;
    [SerializeField] Collider boxCollider;
    [Header("Pick up position")]
    public Transform boxHold;
    [Header("Pick up raycast")]
    public Transform playerEyes;
    [Header("Throw Orientation")]
    public Transform playerOrientation;
    [Header("Pick up values")]
    public float pickUpRange;
    public LayerMask isBox, isObsticle; 
    public static bool pickedUp; 
    bool inRange, isBlocked; 
    public RaycastHit hit; 
    Rigidbody theBoxHit;
    [Header("Throw values")]
    public static float throwStrength = 200f;
    [Header("Input manager and camera")]
    InputMgr inputMgr;
    public Camera playerCam;
    [SerializeField] InputActionReference pickUp, drop, itemThrow;
    public static float upgradedThrowStrength;
    public bool ableToThrow;
    [Header("A public variable for the box in hand")]
    public static GameObject currentBox;
    [Header("BoxRender Cam")]
    public GameObject boxUiCam;
    [Header("Animator")]
    [SerializeField] Animator boxHoldAnimator;
    [SerializeField] Animator playerHandsAnimator;

    void Start()
    {
        // The static values are reset to the base 200 on each Start, so an earlier upgrade is not
        // carried over.
        throwStrength = 200f;
        upgradedThrowStrength = throwStrength;
        inputMgr = InputMgr.Instance;
        playerCam = Camera.main;
        pickedUp = false;
        ableToThrow = false;
        boxUiCam.SetActive(false);
        pickUp.action.performed += BoxPickUp;
        drop.action.performed += BoxDrop;
        itemThrow.action.performed += BoxThrow;
    }
    
    /// <summary>
    /// Only raises throwStrength; an upgradedThrowStrength at or below the current value is
    /// ignored.
    /// </summary>
    public void UpdateStats()
    {
        if (upgradedThrowStrength > throwStrength)
        {
            throwStrength = upgradedThrowStrength;
        }        
    }

    void BoxPickUp(InputAction.CallbackContext obj)
    {
        // On a miss, hit holds a default value with a null rigidbody, so the linecast is skipped
        // and isBlocked keeps its value from the previous press.
        inRange = Physics.Raycast(playerCam.transform.position, playerCam.transform.forward, out hit, pickUpRange, isBox);
        if (hit.rigidbody != null)
        {
            // A line from the camera to the hit object's position that meets anything on the
            // isObsticle layers counts as blocked.
            isBlocked = Physics.Linecast(playerCam.transform.position, hit.transform.position, isObsticle);
        }

        if (inRange && !isBlocked)
        {
            if (!pickedUp && !UiHandler.isMenuOpen && hit.transform.gameObject.tag == "Box")
            {
                pickedUp = true;

                if (pickedUp == true)
                {
                    if (!UiHandler.isMenuOpen)
                    {
                        boxUiCam.SetActive(true);
                        theBoxHit = hit.collider.gameObject.GetComponent<Rigidbody>();
                        currentBox = hit.collider.gameObject;
                        // Parenting to boxHold makes the object follow the hold point. Kinematic
                        // stops physics from moving it, and the trigger collider stops it from
                        // pushing other colliders.
                        hit.transform.SetParent(boxHold);
                        hit.transform.position = boxHold.position;
                        hit.transform.rotation = boxHold.rotation;
                        theBoxHit.isKinematic = true;
                        hit.collider.isTrigger = true;
                        theBoxHit.interpolation = RigidbodyInterpolation.None;
                        boxGameObject = theBoxHit.gameObject;
                        boxTransform = theBoxHit.transform;
                        boxRigidbody = theBoxHit;
                        boxCollider = hit.collider;
                        boxGameObject.layer = 6;
                        ableToThrow = true;
                    }                
                }
            }
        }
    }

    void BoxDrop(InputAction.CallbackContext obj)
    {
        if (pickedUp == true)
        {
            if (!UiHandler.isMenuOpen)
            {
                // Reverses every pickup change and releases the object where it is, with
                // interpolation turned back on for smooth free movement.
                boxUiCam.SetActive(false);
                boxCollider.isTrigger = false;
                boxRigidbody.isKinematic = false;
                boxGameObject.layer = 11;
                boxRigidbody.transform.SetParent(null);
                boxRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
                // Clearing the cached references and flags lets the next pickup press start fresh.
                boxCollider = null;
                boxGameObject = null;
                currentBox = null;
                boxRigidbody = null;
                ableToThrow = false;
                pickedUp = false;
            }
        }
    }

    void BoxThrow(InputAction.CallbackContext obj)
    {
        if (ableToThrow == true && pickedUp == true)
        {
            if (!UiHandler.isMenuOpen)
            {
                boxRigidbody.isKinematic = false;
                boxCollider.isTrigger = false;
                boxGameObject.layer = 11;
                boxRigidbody.transform.SetParent(null);
                boxUiCam.SetActive(false);

                RaycastHit raycastHit;
                Vector3 dir = playerCam.transform.forward;
                // Aims at whatever the camera ray hits within 500 units, measured from this
                // object's position rather than the camera. With no hit, the throw goes straight
                // along the camera's forward. For example, a hit point of (0,0,10) from position
                // (0,0,0) gives dir (0,0,1).
                if(Physics.Raycast(playerCam.transform.position, playerCam.transform.forward, out raycastHit, 500))
                {
                    dir = (raycastHit.point - transform.position).normalized;
                }              

                boxRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
                // Impulse applies the full throwStrength at once; the resulting speed depends on
                // the body's mass.
                boxRigidbody.AddForce(dir * throwStrength, ForceMode.Impulse);
                boxCollider = null;
                boxGameObject = null;
                currentBox = null;
                boxRigidbody = null;
                pickedUp = false;
                ableToThrow = false;
            }
        }
    }

    /// <summary>
    /// Unsubscribing stops the input actions from calling into this component after it is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        pickUp.action.performed -= BoxPickUp;
        drop.action.performed -= BoxDrop;
        itemThrow.action.performed -= BoxThrow;
    }
}
