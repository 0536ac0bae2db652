/*
 * Search state: it widens vision to 360 degrees and heads to the last known player position. It
 * then picks random NavMesh points within 8 units of that spot, lowering searchNum each time one
 * is reached within 1.1 units. Once searchNum drops to zero without a sighting it goes to Idle,
 * and seeing the player at any point sends it to Chase. Exit restores a 130-degree vision angle
 * and base speed.
 */
using UnityEngine;
using UnityEngine.AI;

public class AiSearch : AiState
{
    private float whereToWalkRange = 8f;
    Vector3 whereToWalk;
    bool whereToWalkSet;
    private float searchNum = Random.Range(1f, 5f);

    public AiStateId GetId()
    {
        return AiStateId.Search;
    }

    public void Enter(AiAgent agent)
    {
        Debug.Log($"{AiStateId.Search}");
        agent.sensor.visionAngle = 360;
        // Rerolled on every entry, so each search lasts a different number of points; for example,
        // 2.7 falls to 1.7, 0.7, then -0.3, so three points are reached before Idle.
        searchNum = Random.Range(1f, 5f);
        if (agent.enemyAnimator.name.Contains("crawlerZombie"))
        {
            agent.enemyAnimator.SetFloat("CrawlerTransition", 0.5f);
        }
        else if (agent.enemyAnimator.name.Contains("fastZombie"))
        {
            agent.enemyAnimator.SetFloat("ActionTransition", 0.55f);
        }
        else
        {
            agent.enemyAnimator.SetFloat("ActionTransition", 0.55f);
        }
        agent.navMeshAgent.SetDestination(AiChasePlayer.lastPlayerPos);
    }

    public void Update(AiAgent agent)
    {
        // If collisonHits is false while searches remain and the player is unseen, no branch runs
        // and the agent keeps its current path.
        if (!agent.sensor.canSeeThePlayer && searchNum >= 0 && agent.collisonHits)
        {
            Search(agent);
        }
        else if(!agent.sensor.canSeeThePlayer && searchNum <= 0)
        {
            agent.stateMachine.ChangeState(AiStateId.Idle);
        }
        else if (agent.sensor.canSeeThePlayer)
        {
            agent.stateMachine.ChangeState(AiStateId.Chase);
        }
    }
    private void Search(AiAgent agent)
    {
        // When sampling fails, whereToWalkSet stays false and another random point is tried on the
        // next frame.
        if (!whereToWalkSet)
        {
            SearchForWhereToWalk(AiChasePlayer.lastPlayerPos, whereToWalkRange, out whereToWalk);
        }
        if (whereToWalkSet)
        {
            agent.navMeshAgent.SetDestination(whereToWalk);
        }

        // Reaching within 1.1 units counts as arriving; it clears the flag so the next call picks
        // a fresh point.
        if ((agent.transform.position - whereToWalk).magnitude <= 1.1f)
        {
            whereToWalkSet = false;
            searchNum--;
        }
    }
    bool SearchForWhereToWalk(Vector3 center, float range, out Vector3 result)
    {
        // The sphere offset can also be vertical, and SamplePosition snaps the point to the
        // nearest NavMesh within 1 unit or fails.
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
        agent.sensor.visionAngle = 130;
        agent.navMeshAgent.speed = AiAgent.baseSpeed;
    }
}
