/*
 * Idle state: the agent stands still with its hitbox off while a random 5 to 10 second timer, set
 * on Enter, counts down. When the timer runs out, it goes to Chase if it sees the player and to
 * Wander if not. Seeing the player while collisonHits is true switches to Chase at once.
 */
using UnityEngine;

public class AiIdleState : AiState
{
    public AiStateId GetId()
    {
        return AiStateId.Idle;
    }

    public void Enter(AiAgent agent)
    {
        Debug.Log($"{AiStateId.Idle}");
        agent.navMeshAgent.ResetPath();
        timeToWander = Random.Range(5f, 10f);
        lookAtTimer = Random.Range(1f, 5f);
        agent.attackHitbox.enabled = false;
        agent.enemyAnimator.enabled = true;
        if (agent.enemyAnimator.name.Contains("crawlerZombie"))
        {
            agent.enemyAnimator.SetBool("CanAttack", false);
        }
        else
        {
            agent.enemyAnimator.SetFloat("ActionTransition", 0);
        }
        
    }

    public void Update(AiAgent agent)
    {
        if (agent.sensor.canSeeThePlayer && agent.collisonHits)
        {
            agent.stateMachine.ChangeState(AiStateId.Chase);
        }

        timeToWander -= Time.deltaTime;
        // For values under 60 the modulo changes nothing, and flooring makes the switch happen
        // once under one second remains; for example, 0.4 floors to 0, which passes the <= 0 test
        // below.
        int curTime = Mathf.FloorToInt(timeToWander % 60);

        if (curTime <= 0 && agent.sensor.canSeeThePlayer)
        {
            agent.stateMachine.ChangeState(AiStateId.Chase);
        }
        else if (curTime <= 0 && !agent.sensor.canSeeThePlayer)
        {
            agent.stateMachine.ChangeState(AiStateId.Wander);
        }
    }

    public void Exit(AiAgent agent)
    {
    }
    /// <summary>
    /// Used only if Update runs before the first Enter, which overwrites it with the 5 to 10 range.
    /// </summary>
    private float timeToWander = Random.Range(10f, 30f);
    private float lookAtTimer = Random.Range(1f, 5f);

}
