/*
 * Chase state: on entry it clears the old path and raises nav speed by zombie type (fast zombies
 * base + 8, other non-crawlers base + 5, crawlers unchanged). Each frame it then steers toward the
 * player's current position while the sensor sees them. Update runs the sight check before the
 * reach check, so one frame can switch to Search and then straight on to Attack.
 */
using UnityEngine;

public class AiChasePlayer : AiState
{
    /// <summary>
    /// Static, so every agent shares one last-known position. Chase and Attack write it on Exit,
    /// and Search walks to it.
    /// </summary>
    public static Vector3 lastPlayerPos;
    public AiStateId GetId()
    {
        return AiStateId.Chase;
    }

    public void Enter(AiAgent agent)
    {
        Debug.Log($"{AiStateId.Chase}");
        agent.navMeshAgent.ResetPath();
        if (agent.enemyAnimator.name.Contains("crawlerZombie"))
        {
            agent.enemyAnimator.SetFloat("CrawlerTransition", 0.5f);
        }
        else if (agent.enemyAnimator.name.Contains("fastZombie"))
        {
            agent.enemyAnimator.SetFloat("ActionTransition", 1f);
            agent.navMeshAgent.speed = AiAgent.baseSpeed + 8;
        }
        else
        {
            agent.enemyAnimator.SetFloat("ActionTransition", 1f);
            agent.navMeshAgent.speed = AiAgent.baseSpeed + 5;
        }

    }

    public void Update(AiAgent agent)
    {
        ChaseToSearch(agent);
        // Runs even if ChaseToSearch has just changed state, so reach wins over losing sight
        // within the same frame.
        ChaseToAttack(agent);
    }
    private void ChaseToSearch(AiAgent agent)
    {
        if (agent.sensor.canSeeThePlayer)
        {
            agent.navMeshAgent.destination = agent.player.position;
            Vector3 headToPlayerDir = agent.player.position - agent.transform.position;
            headToPlayerDir.y = 0f;
            agent.transform.rotation = Quaternion.Lerp(agent.transform.rotation, Quaternion.LookRotation(headToPlayerDir), 800 * Time.deltaTime);
        }
        else if (!agent.sensor.canSeeThePlayer)
        {
            agent.stateMachine.ChangeState(AiStateId.Search);
        }
    }
    private void ChaseToAttack(AiAgent agent)
    {
        if (agent.sensor.canAttackPlayer)
        {
            agent.stateMachine.ChangeState(AiStateId.Attack);
        }
    }
    public void Exit(AiAgent agent)
    {
        // Undoes the speed boost from Enter, so a crawler also ends up at baseSpeed.
        agent.navMeshAgent.speed = AiAgent.baseSpeed;
        lastPlayerPos = agent.player.position;
    }
}
