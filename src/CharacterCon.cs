using UnityEngine;
using UnityEngine.UIElements;

public class CharacterCon : MonoBehaviour
{
    [Header("Player Rigid Body")]
    Rigidbody playerRb;

    [Header("Input manager and Camera")]
    InputMgr inputMgr;
    [SerializeField] Transform orientation;
    Vector3 moveDir;

    [Header("Player Move Values")]
    [SerializeField] float playerSpeed;
    [SerializeField] float walkSpeed, sprintSpeed, groundDrag;
    public static float upgradedSpeed;

    [Header("Player Jump Values")]
    [SerializeField] float jumpHeight, airMultiplier;
    public bool allowedToJump;

    [Header("Ground check values")]
    public Transform groundCheck;
    bool groundedPlayer; 
    [SerializeField] float groundDis; 
    [SerializeField] LayerMask isGround, isTrigger;


    [Header("Player MoveState Values")]
    public MoveState moveState;



    [Header("Animators")]
    [SerializeField] Animator boxHoldAnimator;

    void Start()
    {
        playerSpeed = 4;    //dont change later
        
        playerRb = GetComponent<Rigidbody>();  //get the player rigid body
        playerRb.freezeRotation = true; 
        
        allowedToJump = true; 

        inputMgr = InputMgr.Instance;

        walkSpeed = playerSpeed;

        upgradedSpeed = walkSpeed;

        sprintSpeed = walkSpeed * 2;    //multiply by 2 reduces the glicth on ramps
    }

    void Update()
    {
        MoveStateHandler();     //what state the player at
        Jumping();              //jump
        PlayerInput();          //get the player input, move vector 2 
        GroundCheck();          //ground check

        SpeedControl();

        BoxHoldAnimation();

    }

    void FixedUpdate()
    {
        PlayerMovement();
    }

    public void UpdateStats()
    {
        walkSpeed = upgradedSpeed;
        sprintSpeed = walkSpeed * 2f;
    }

    //Here contols the ground check
    void GroundCheck()
    {
        //canc check thr ground
        groundedPlayer = Physics.CheckSphere(groundCheck.position, groundDis, isGround);

        //if we are on the ground but aloud to jump is false
        if (groundedPlayer && allowedToJump == false)
        {
            //calls the resjump with a slight delay
            Invoke(nameof(JumpRes), 0.25f);
        }
    }

    public void PlayerInput()
    {
        //gets the Vector2 from the input manager
        Vector2 input = inputMgr.GetPlayerMovement();

        //conversting the input to a vector 3. updatim .y to 0 because thats what would cause the player move to slow down
        moveDir = new Vector3(input.x, 0, input.y);

        //multiply the move direction by the orientation of the camera, the is how we get the player to move towards the orientation
        moveDir = orientation.forward * moveDir.z + orientation.right * moveDir.x;
    }

    void MoveStateHandler()
    {
        //Here check if the player is on the ground and if they are sprinting
        if (groundedPlayer && inputMgr.PlayerSprinting())
        {
            moveState = MoveState.sprint;   //the player is sprinting so the move state is sprinting
            playerSpeed = sprintSpeed; //the vector 3 deltates by the sprint speed
            if (allowedToJump == true) //animator if allow to jump
            {
                boxHoldAnimator.speed = 2f; //if grounded and sprinting animator speed value is 2
            }
        }
        else if (groundedPlayer && !inputMgr.PlayerSprinting())
        {
            moveState = MoveState.walk;
            playerSpeed = walkSpeed;
            if (allowedToJump == true) //animator if allow to jump
            {
                boxHoldAnimator.speed = 1f;
            }
        }
        else
        {
            moveState = MoveState.midAir; //the player must be in the air and not sprinting if neither statement is true
            boxHoldAnimator.speed = 0f;
        }
    }

    void PlayerMovement()
    {
        if (groundedPlayer)
        {
            playerRb.drag = groundDrag;
            playerRb.AddForce(moveDir.normalized  * playerSpeed * 10, ForceMode.Force);
        }
        else if (!groundedPlayer)
        {
            playerRb.drag = 0;
            playerRb.AddForce(moveDir.normalized * playerSpeed * 10 * airMultiplier, ForceMode.Force);
        }
    }

    void SpeedControl()
    {
        Vector3 flatVel = new Vector3(playerRb.velocity.x, 0f, playerRb.velocity.z);

        if (flatVel.magnitude > playerSpeed && groundedPlayer)
        {
            Vector3 limitVel = flatVel.normalized * playerSpeed;
            playerRb.velocity = new Vector3(limitVel.x, playerRb.velocity.y, limitVel.z);
        }
        else if (flatVel.magnitude > playerSpeed && !groundedPlayer)
        {
            Vector3 limitVel = flatVel.normalized * playerSpeed;
            playerRb.velocity = new Vector3(limitVel.x, playerRb.velocity.y, limitVel.z);
        }
    }

    public void Jumping()
    {
        //this steps here, if allow to jump is true
        //if the player has pressed jump
        //and the player is grounded
        if(allowedToJump && inputMgr.PlayerJumped() && groundedPlayer)
        {
            boxHoldAnimator.speed = 0f; //if grounded and jumping animator speed value is 0
            allowedToJump = false;  //then set the allowed jump is false
            playerRb.velocity = new Vector3(playerRb.velocity.x, 0f, playerRb.velocity.z);
            playerRb.AddForce(Vector3.up * jumpHeight, ForceMode.Impulse);  //jump occurs here
        }
    }

    void JumpRes()
    {
        allowedToJump = true;
    }

    void BoxHoldAnimation()
    {
        float velocityParam = boxHoldAnimator.GetFloat("Velocity");

        if (playerRb.velocity.magnitude > 2)
        {
            if (velocityParam < 1)
            {
                velocityParam += Time.deltaTime * 2f;
            }
            boxHoldAnimator.SetFloat("Velocity", velocityParam);
        }
        else if (playerRb.velocity.magnitude < 2)
        {
            if (velocityParam > 0)
            {
                velocityParam -= Time.deltaTime * 3f;
            }
            boxHoldAnimator.SetFloat("Velocity", velocityParam);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(groundCheck.position, groundDis);
    }

    //Create an enum here for the mvoestats, its a way to store a list of options or states, we are choosing one
    public enum MoveState
    {
        walk,
        sprint,
        midAir
    }
}
