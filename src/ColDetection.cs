/*
 * Takes 20 from the player's PlayerLogic health when this trigger touches the PlayerCollider
 * object, but only while the assigned agent is in the Attack state and its sensor reports the
 * player in reach.
 */
using UnityEngine;

public class ColDetection : MonoBehaviour
{
    public AiAgent agent;
    public GameObject phealth;
    // Start is called before the first frame update
    void Start()
    {
        phealth = GameObject.FindGameObjectWithTag("PlayerCollider");
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("PlayerCollider"))
        {
            if (agent.stateMachine.currentState == AiStateId.Attack && agent.sensor.canAttackPlayer)
            {
                phealth.GetComponent<PlayerLogic>().curPlayerHp -= 20;
            }
        }
    }
}
