/*
 * Each frame it tracks the unit direction from the box to the object tagged PlayerEyeLevel. When
 * an Enemy hits the box faster than 3 units per second, it replaces the box's velocity with the
 * collision's relative velocity plus that direction, which nudges the box toward the player.
 */
using UnityEngine;

public class BoxBounce : MonoBehaviour
{
    Transform player;
    Rigidbody boxRB;

    Vector3 bounceStrength;
    Vector3 playerDir;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("PlayerEyeLevel").transform;
        boxRB = GetComponent<Rigidbody>();
    }

    public void OnCollisionEnter(Collision col)
    {
        if(col.gameObject.CompareTag("Enemy"))
        {
            if (col.relativeVelocity.magnitude > 3)
            {
                boxRB.velocity = new Vector3(0, 0, 0);
                bounceStrength = col.relativeVelocity;
                // playerDir has length 1, so it adds a 1 unit per second push on top of the impact
                // velocity.
                boxRB.velocity = playerDir + bounceStrength;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        playerDir = (player.position - transform.position).normalized;
    }
}
