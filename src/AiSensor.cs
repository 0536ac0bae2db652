/*
 * Senses the player for an enemy by running two checks every 0.2 seconds on separate coroutines:
 * sight uses visionRadius and visionAngle, and attack reach uses attackRadius and attackAngle.
 * Each check finds colliders on targetMask inside a sphere, tests the first one against a cone
 * around the forward direction, then casts a ray toward it on obsticleMask. The results go into
 * the public flags, which can lag behind the real situation by up to one interval.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AiSensor : MonoBehaviour
{
    [Header("Vision range")]
    public float visionRadius;
    [Range(0.0f, 360.0f)] 
    public float visionAngle;
    [Header("Attack range")]
    public float attackRadius;
    [Range(0.0f, 360.0f)]
    public float attackAngle;
    [Header("Target dependecies")]
    public GameObject player;
    public LayerMask targetMask;

    [Header("Obsticle dependecies")]
    public LayerMask obsticleMask;

    [Header("Attack/See target")]
    public bool canSeeThePlayer;
    public bool canAttackPlayer;
    public bool canDashAtPlayer;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("CenterOfMass");
        // Both loops keep running until the object is disabled or destroyed.
        StartCoroutine(VisionRoutine());
        StartCoroutine(AttackVisionRoutine());
    }

    private System.Collections.IEnumerator VisionRoutine()
    {
        float delay = 0.2f; //Update delay
        // One WaitForSeconds is built once and reused on every pass.
        WaitForSeconds wait = new WaitForSeconds(delay);

        while (true) //infinite dumb loop
        {
            yield return wait; //Delays next instructions
            VisionCheck();
        }
    }

    private void VisionCheck()
    {
        //the vision part
        Collider[] rangeChecks = Physics.OverlapSphere(transform.position, visionRadius, targetMask);

        if (rangeChecks.Length != 0)
        {
            // Only the first collider returned is tested, so with several targets in range the
            // result depends on which one physics lists first.
            Transform target = rangeChecks[0].transform;
            Vector3 directionToTarget = (target.position - transform.position).normalized;

            // The angle is compared with half the cone width: with visionAngle 90, a target 30
            // degrees off forward passes and one 50 degrees off fails.
            if(Vector3.Angle(transform.forward, directionToTarget) < visionAngle / 2) //Vision detection range (with angle)
            {
                float distanceToTarget = Vector3.Distance(transform.position, target.position);

                // The ray stops at the target's distance, so obstacles behind the target do not
                // block sight.
                if (!Physics.Raycast(transform.position, directionToTarget, distanceToTarget, obsticleMask)) //Places where the sensors cant see
                {
                    canSeeThePlayer = true;
                }
                else
                {
                    canSeeThePlayer = false; //Shields up
                }
            }
            else
            {
                canSeeThePlayer = false; //Shields up
            }
        }
        else if (canSeeThePlayer)
        {
            // Clears the flag when nothing is in range; the guard only skips writing a value that
            // is already false.
            canSeeThePlayer = false;
        }

        
    }

    private System.Collections.IEnumerator AttackVisionRoutine()
    {
        float attackDelay = 0.2f; //Update delay
        WaitForSeconds wait = new WaitForSeconds(attackDelay);

        while (true)
        {
            yield return wait; //Delays next instructions
            AttackVisionCheck();
        }
    }

    private void AttackVisionCheck() //hit player check
    {
        //the attack part
        
        Collider[] attackRange = Physics.OverlapSphere(transform.position, attackRadius, targetMask);
        if (attackRange.Length != 0)
        {
            Transform target = attackRange[0].transform;
            Vector3 directionToAttackTarget = (target.position - transform.position).normalized;

            // With attackAngle 360 the half-angle is 180, so every direction passes except one
            // exactly behind, since the comparison is strict.
            if (Vector3.Angle(transform.forward, directionToAttackTarget) < attackAngle / 2) //Vision detection range (with angle)
            {
                float distanceToTarget = Vector3.Distance(transform.position, target.position);

                if (!Physics.Raycast(transform.position, directionToAttackTarget, distanceToTarget, obsticleMask)) //Places where the sensors cant see
                {
                    canAttackPlayer = true;
                }
                else //Shields up
                {
                    canAttackPlayer = false;
                }
            }
            else
            {
                canAttackPlayer = false; //Shields up
            }
        }
        else if (canAttackPlayer)
        {
            canAttackPlayer = false;
        }
    }
}
