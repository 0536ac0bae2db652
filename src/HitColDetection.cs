/*
 * When a Box hits this collider faster than 3 units per second, the agent's health takes 20
 * damage. If currentHealth, read after the damage, is still at least 20, the agent switches to
 * Stunned.
 */
using UnityEngine;

public class HitColDetection : MonoBehaviour
{
    public AiAgent agent;
    public AiHealth health;
    public void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.CompareTag("Box"))
        {
            if (col.relativeVelocity.magnitude > 3)
            {
                health.TakeDamage(20);
                if (health.currentHealth >= 20)
                {
                    agent.stateMachine.ChangeState(AiStateId.Stunned);
                }
            }
        }
    }
}
