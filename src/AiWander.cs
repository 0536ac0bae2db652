/*
 * Wander state: it picks random NavMesh points within 12 units of the agent's own position and
 * walks to each in turn, lowering wanderTime by one per point reached. When wanderTime reaches
 * zero the agent returns to Idle. Seeing the player while collisonHits is true sends it to Chase.
 * Both exits reroll wanderTime and lookAtTimer for the next visit, and Exit restores nav speed and
 * animator playback speed.
 */
using UnityEngine;
using UnityEngine.AI;

public class AiWander : AiState
{
    private float whereToWalkRange = 12f;
    Vector3 whereToWalk;
    bool whereToWalkSet;
    /// <summary>
    /// Counts points reached, not seconds; for example, 2.3 becomes 1.3, 0.3, then -0.7, so three
    /// points are walked before Idle.
    /// </summary>
    private float wanderTime = Random.Range(1f, 5f);
    private float lookAtTimer = Random.Range(1f, 5f);

    public AiStateId GetId()
    {
        return AiStateId.Wander;
    }

    public void Enter(AiAgent agent)
    {
        Debug.Log($"{AiStateId.Wander}");
        lookAtTimer = Random.Range(1f, 5f);
        if (agent.enemyAnimator.name.Contains("crawlerZombie"))
        {
            agent.enemyAnimator.SetFloat("CrawlerTransition", 0.5f);
        }
        else
        {
            agent.enemyAnimator.SetFloat("ActionTransition", 0.55f);
        }
        
    }

    public void Update(AiAgent agent)
    {
        // Every branch walks the same way; only the first also turns to face the player, and
        // Transform.LookAt does not flatten height, so the agent may tilt.
        if (wanderTime >= 0 && agent.sensor.canSeeThePlayer)
        {
            Wander(agent);
            agent.transform.LookAt(agent.player);
        } 
        else if (wanderTime >= 0 && !agent.sensor.canSeeThePlayer)
        {
            Wander(agent);
        }
        else
        {
                Wander(agent);
        }

        if (wanderTime <= 0)
        {
            agent.stateMachine.ChangeState(AiStateId.Idle);
            // Reset here because Enter does not reroll wanderTime, and the value would otherwise
            // stay at or below zero on the next entry.
            wanderTime = Random.Range(1f, 5f);
            lookAtTimer = Random.Range(1f, 5f);
        }
        // Checked after the Idle test, so if both hold in one frame the agent ends in Chase.
        if (agent.collisonHits && agent.sensor.canSeeThePlayer)
        {
            agent.stateMachine.ChangeState(AiStateId.Chase);
            wanderTime = Random.Range(1f, 5f);
            lookAtTimer = Random.Range(1f, 5f);
        }
    }
    private void Wander(AiAgent agent)
    {
        if (!whereToWalkSet)
        {
            // Centred on the agent itself, so wandering drifts step by step, unlike Search, which
            // stays around the last player position.
            SearchForWhereToWalk(agent.transform.position, whereToWalkRange, out whereToWalk);
        }
        if (whereToWalkSet)
        {
            agent.navMeshAgent.SetDestination(whereToWalk);
        }

        if ((agent.transform.position - whereToWalk).magnitude <= 1.1f)
        {
            whereToWalkSet = false;
            wanderTime--;
        }
    }
    bool SearchForWhereToWalk(Vector3 center, float range, out Vector3 result)
    {
        Vector3 randomPoint = center + Random.insideUnitSphere * range; // random point in a sphere
        if (NavMesh.SamplePosition(randomPoint, out NavMeshHit hit, 1.0f, NavMesh.AllAreas))
        {
            result = hit.position;
            whereToWalkSet = true;
            return true;
        }
        else
        {
            result = Vector3.zero;
            whereToWalkSet = false;
            return false;
        }
    }

    public void Exit(AiAgent agent)
    {
        agent.navMeshAgent.speed = AiAgent.baseSpeed;
        agent.enemyAnimator.speed = 1;
    }
}
