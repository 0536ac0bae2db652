/*
 * Drives a Rigidbody player from the legacy Input axes. Update checks ground contact, sets sprint
 * state, caps horizontal speed and reads movement and jump keys, while FixedUpdate applies
 * movement forces only while PlayerLogic.playerAlive is true. Sprinting depends on a
 * StaminaController on the same object: its playerFuel gates the sprint, and its Sprinting method
 * is called on each physics step the player sprints. Drag, speed caps and forces switch between
 * ground and air values based on the CheckSphere result. A jump clears vertical velocity, applies
 * an impulse, and re-enables itself after jumpCooldown seconds through Invoke.
 */
using UnityEngine;
using TMPro;


public class CharacterControllerALPHA : MonoBehaviour
{
    public PlayerLogic pLogic;
    [HideInInspector] public StaminaController staminaController;

    public Transform groundCheck;
    public float groundDistance = 0.8f;
    public LayerMask isGround;
    private bool grounded;

    public Transform orientation;

    public float movementSpeed;
    public float groundDrag;
    float horizontalInput, verticalInput;
    Vector3 moveDir;
    public Rigidbody player;

    public float sprintSpeed;
    public bool isSprinting;
    public KeyCode sprintKey = KeyCode.LeftShift;

    public float jumpForce;
    public float jumpCooldown;
    public float airMultyplier;
    public bool jumpEnabled;
    public KeyCode jumpKey = KeyCode.Space;

    void Start()
    {
        player = GetComponent<Rigidbody>();
        // Freezing rotation keeps collisions and forces from tipping or spinning the player body.
        player.freezeRotation = true;

        //Call the script named Stamina
        staminaController = GetComponent<StaminaController>();

        jumpEnabled = true;
        isSprinting = false;
    }

    /// <summary>
    /// Replaces sprintSpeed, which both the sprint force in Movement and the sprint cap in
    /// SpeedControl use.
    /// </summary>
    public void SetRunSpeed(float speed)
    {
        sprintSpeed = speed;
    }

    void FixedUpdate()
    {
        // A dead player gets no movement forces, but ground check, drag and speed capping in
        // Update still run.
        if (PlayerLogic.playerAlive == true)
        {
            Movement();
        }       
    }

    void Update()
    {
        GroundCheck();
        Sprint();

        SpeedControl();

        PlayerInput();
    }

    void PlayerInput()
    {
        horizontalInput = Input.GetAxisRaw("Horizontal");
        verticalInput = Input.GetAxisRaw("Vertical");

        //calculate the direction you wish to move at
        moveDir = orientation.forward * verticalInput + orientation.right * horizontalInput;

        // GetKey stays true while the key is held, so jumpEnabled is cleared before Jump to stop
        // another impulse on the next grounded frame.
        if (Input.GetKey(jumpKey) && jumpEnabled == true && grounded == true)
        {
            jumpEnabled = false;
            Jump();
            
            // Holding the jump key jumps again as soon as JumpRes runs and the player is grounded.
            Invoke(nameof(JumpRes), jumpCooldown);
        }
    }

    /// <summary>
    /// Force is moveDir normalized times speed times 10, and it is scaled by airMultyplier off the
    /// ground. For example, a movementSpeed of 7 on the ground pushes with 70 units of force each
    /// physics step. The walk branches also force the stamina system's sprinting flag off.
    /// </summary>
    void Movement() 
    {
        //Normal Movement
        if (grounded == true && isSprinting == false)
        {
            player.AddForce(moveDir.normalized * movementSpeed * 10f, ForceMode.Force);

            //forcefully turn off Is Sprinting for the Controller Bar & Stamina System
            staminaController.sprinting = false;
        }
        else if (grounded == false && isSprinting == false)
        {
            //air movement
            player.AddForce(moveDir.normalized * movementSpeed * 10f * airMultyplier, ForceMode.Force);

            //forcefully turn off Is Sprinting for the Controller Bar & Stamina System
            staminaController.sprinting = false;
        }

        //Sprinting Movement
        if (grounded == true && isSprinting == true)
        {
            // Fuel is checked again here because it can change between Sprint in Update and this
            // physics step. With no fuel left, this branch adds no force at all.
            if (staminaController.playerFuel > 0f)
            {
                staminaController.sprinting = true;
                staminaController.Sprinting();

                player.AddForce(moveDir.normalized * 10f * sprintSpeed, ForceMode.Force);
            }
        }

        if (grounded == false && isSprinting == true)
        {
            if (staminaController.playerFuel > 0f)
            {
                //forcefully turn on Is Sprinting for the Controller Bar & Stamina System
                staminaController.sprinting = true;
                staminaController.Sprinting();

                //air movement
                player.AddForce(moveDir.normalized * 10f * airMultyplier * sprintSpeed, ForceMode.Force);
            }
        }
    }

    void GroundCheck()
    {
        // Grounded means the sphere at groundCheck, with radius groundDistance, overlaps any
        // collider on the isGround layers.
        grounded = Physics.CheckSphere(groundCheck.position, groundDistance, isGround);

        // Ground drag slows the body when input stops, and zero air drag leaves jumps and falls
        // unslowed.
        if(grounded == true)
        {
            //Player touched to ground
            player.drag = groundDrag;
        }
        else
        {
            //Player touched to air
            player.drag = 0f;
        }
    }

    /// <summary>
    /// Clamps only horizontal velocity and keeps y, so jumps and falls are untouched. For example,
    /// velocity (6,3,8) has a flat magnitude of 10; with movementSpeed 5 it becomes (3,3,4). The
    /// ground and air branches apply the same limit, and isSprinting picks movementSpeed or
    /// sprintSpeed.
    /// </summary>
    void SpeedControl()
    {
        Vector3 flatVel = new Vector3(player.velocity.x, 0f, player.velocity.z);

        //cap the velocity
        if (flatVel.magnitude > movementSpeed && isSprinting == false && grounded == true)
        {
            //Ground Movement
            Vector3 limitedVel = flatVel.normalized * movementSpeed;
            player.velocity = new Vector3(limitedVel.x, player.velocity.y, limitedVel.z);
        }
        else if (flatVel.magnitude > movementSpeed && isSprinting == false && grounded == false)
        {
            //Air Movement
            Vector3 limitedVel = flatVel.normalized * movementSpeed;
            player.velocity = new Vector3(limitedVel.x, player.velocity.y, limitedVel.z);
        }

        //SprintSpeed Limit
        if (flatVel.magnitude > sprintSpeed && isSprinting == true && grounded == true)
        {
            //Ground Movement
            Vector3 limitedVel = flatVel.normalized * sprintSpeed;
            player.velocity = new Vector3(limitedVel.x, player.velocity.y, limitedVel.z);

        }
        else if (flatVel.magnitude > sprintSpeed && isSprinting == true && grounded == false)
        {
            //Air Movement
            Vector3 limitedVel = flatVel.normalized * sprintSpeed;
            player.velocity = new Vector3(limitedVel.x, player.velocity.y, limitedVel.z);
        }
    }

    void Jump()
    {
        // Zeroing vertical velocity first makes the impulse give the same jump whether the player
        // was rising or falling.
        player.velocity = new Vector3(player.velocity.x, 0f, player.velocity.z);
        player.AddForce(transform.up * jumpForce, ForceMode.Impulse);
    }

    void JumpRes()
    {
        jumpEnabled = true;
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(groundCheck.position, groundDistance);
    }


    void Sprint()
    {
        // Sprinting needs both the key held and fuel above zero, so empty stamina ends the sprint
        // on the next frame.
        if (Input.GetKey(sprintKey) && staminaController.playerFuel > 0f)
        {
            isSprinting = true;
        }
        else
        {
            isSprinting = false;
        }
    }
}
