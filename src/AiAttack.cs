/*
 * Attack state: each frame it turns the agent toward the player on the horizontal plane. It fires
 * the attack animation while the sensor reports the player in reach, and otherwise hands off to
 * Chase if the player is still visible or to Search if not. Animators whose name contains
 * "crawlerZombie" use the CanAttack bool and trigger instead of the Attack trigger.
 */
using UnityEngine;

public class AiAttack : AiState
{
    float lastAttack;
    bool attackReady;
    public AiStateId GetId()
    {
        return AiStateId.Attack;
    }

    public void Enter(AiAgent agent)
    {
        Debug.Log($"{AiStateId.Attack}");
        if (agent.enemyAnimator.name.Contains("crawlerZombie"))
        {
            agent.enemyAnimator.SetBool("CanAttack", true);
        }
    }

    public void Update(AiAgent agent)
    {
        Vector3 headToPlayerDir = agent.player.position - agent.transform.position;
        // Zeroing y keeps the turn to yaw only, so the agent does not tilt toward a player above
        // or below it.
        headToPlayerDir.y = 0f;
        // Quaternion.Lerp clamps t to 1, and 800 * deltaTime is about 13.3 at 60 fps, so in
        // practice the agent snaps to face the player each frame.
        agent.transform.rotation = Quaternion.Lerp(agent.transform.rotation, Quaternion.LookRotation(headToPlayerDir), 800 * Time.deltaTime);
        if (agent.sensor.canAttackPlayer)
        {
            Attack(agent);
        }
        else if (!agent.sensor.canAttackPlayer && agent.sensor.canSeeThePlayer)
        {
            agent.stateMachine.ChangeState(AiStateId.Chase);

        }
        else if (!agent.sensor.canAttackPlayer && !agent.sensor.canSeeThePlayer)
        {
            agent.stateMachine.ChangeState(AiStateId.Search);
        }
    }
    private void Attack(AiAgent agent)
    {
        if (!agent.enemyAnimator.name.Contains("crawlerZombie"))
        {
            // The trigger is set only when layer 0 is not already in the attack animation, so it
            // is not queued again every frame of the swing.
            if (!agent.enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("Zombie Attack"))
            {
                agent.enemyAnimator.SetTrigger("Attack");
            }
        }
        else if (agent.enemyAnimator.name.Contains("crawlerZombie"))
        {
            if (!agent.enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("Zombie Crawl Attack"))
            {
                agent.enemyAnimator.SetTrigger("CanAttack");
            }
        }
        
        // The hitbox and the stopped nav agent stay that way for the whole attack and are undone
        // in Exit.
        agent.attackHitbox.enabled = true;
        agent.navMeshAgent.isStopped = true;
    }
    public void Exit(AiAgent agent)
    {
        agent.attackHitbox.enabled = false;
        agent.navMeshAgent.isStopped = false;
        // Search reads this static position as the centre of its sweep, so leaving Attack records
        // where the player last was.
        AiChasePlayer.lastPlayerPos = agent.player.position;
        if (agent.enemyAnimator.name.Contains("crawlerZombie"))
        {
            agent.enemyAnimator.SetBool("CanAttack", false);
        }
    }
}
