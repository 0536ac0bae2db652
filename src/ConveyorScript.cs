/*
 * Pushes rigidbodies that stay in the trigger, only while they move slower than 3 units per
 * second. A Regular belt pushes them along its forward axis; a Stuck belt pushes them upward and
 * toward the player.
 */
using UnityEngine;

public class ConveyorScript : MonoBehaviour
{
    [SerializeField] int speed;
    [SerializeField] Transform player;
    [SerializeField] ConveyorType type;
    Vector3 playerDir;
    
    private enum ConveyorType {Stuck, Regular}

    void OnTriggerEnter(Collider other) {
        // Captured when any collider enters, and reused by the Stuck case until the next entry.
        playerDir = (player.position - transform.position).normalized;
    }

    void OnTriggerStay(Collider col) {
        if(col.attachedRigidbody.velocity.magnitude < 3) {
            switch (type)
            {
                case ConveyorType.Stuck:
                    col.attachedRigidbody.AddForce(playerDir + transform.up * speed, ForceMode.VelocityChange);
                    break;
                case ConveyorType.Regular:

                    col.attachedRigidbody.AddForce(transform.forward * speed, ForceMode.VelocityChange);
                    break;
            }
        }
    }
}
