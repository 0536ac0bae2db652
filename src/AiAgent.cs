/*
 * Sets up an enemy: Start finds the object tagged Player and this enemy's own components, then
 * builds a state machine around this agent. It registers one instance of each behaviour state and
 * enters the chosen initial state. After that, Update only hands each frame to the state machine,
 * so all per-frame behaviour runs inside the states.
 */
using UnityEngine;
using UnityEngine.AI;

public class AiAgent : MonoBehaviour
    {
        [Header("Enemys parts")]
        public NavMeshAgent navMeshAgent;
        public Rigidbody enemyRb;
        public BoxCollider attackHitbox;
        public Animator enemyAnimator;

        [Header("Enemy Speed")]
        public static float baseSpeed = 1f;
        public static float baseAccel = 10f;

        [Header("Statemachine and StateID")]
        public AiStateMachine stateMachine;
        public AiStateId initialState;

        [Header("AI dependecies")]
        public AiAgentConfig config;
        public CapsuleCollider enemyHitbox;
        public ColDetection collisonHits;

        [Header("Sensor and dependecies")]
        public AiSensor sensor;
        public Transform player;
        public LayerMask groundLayer;
        public LayerMask obsticle;

        [Header("Enemy animator values")]
        public float animAcc;
        public float animDec;
        public static float transition;

        void Start()
        {
            // An object tagged Player must exist when the enemy starts, or this lookup fails.
            player = GameObject.FindGameObjectWithTag("Player").transform;
            sensor = GetComponent<AiSensor>();
            enemyRb = GetComponent<Rigidbody>();
            // Takes the first BoxCollider found on this object or its children, so any other box
            // collider met earlier in the hierarchy would be used as the attack hitbox.
            attackHitbox = GetComponentInChildren<BoxCollider>();
            enemyAnimator = GetComponentInChildren<Animator>();
            navMeshAgent = GetComponent<NavMeshAgent>();
            stateMachine = new AiStateMachine(this);

            stateMachine.RegisterState(new AiChasePlayer());
            stateMachine.RegisterState(new AiStunned());
            stateMachine.RegisterState(new AiIdleState());
            stateMachine.RegisterState(new AiWander());
            stateMachine.RegisterState(new AiAttack());
            stateMachine.RegisterState(new AiSearch());
            // Every state is registered before this first change, so whichever id initialState
            // holds is already known to the machine.
            stateMachine.ChangeState(initialState);
        }

        void Update()
        {
            stateMachine.Update();
        }
    }
