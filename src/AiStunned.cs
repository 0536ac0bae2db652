/*
 * Stunned state: it clears the nav path and waits two seconds measured with Time.deltaTime, then
 * clears the Stunned bool, sets ActionTransition to 0.55 and moves to Search. Non-crawler
 * animators get the Stunned bool set each frame until "Zombie Stun" is playing on layer 0.
 * Crawlers instead have CrawlerTransition zeroed on entry.
 */
using UnityEngine;

public class AiStunned : AiState
{
    float time;

    public AiStateId GetId()
    {
        return AiStateId.Stunned;
    }

    public void Enter(AiAgent agent)
    {
        Debug.Log(AiStateId.Stunned);
        agent.navMeshAgent.ResetPath();
        time = 2;
        if (agent.enemyAnimator.name.Contains("crawlerZombie"))
        {
            agent.enemyAnimator.SetFloat("CrawlerTransition", 0);
        }
    }

    public void Update(AiAgent agent)
    {
        time -= Time.deltaTime;
        // Runs before the time check, so on the final frame the bool can be set and then cleared
        // straight away.
        Stunned(agent);
        if (time <= 0)
        {
            agent.enemyAnimator.SetBool("Stunned", false);
            agent.enemyAnimator.SetFloat("ActionTransition", 0.55f);
            agent.stateMachine.ChangeState(AiStateId.Search);
        }
        
    }
    private void Stunned(AiAgent agent)
    {
        if (!agent.enemyAnimator.name.Contains("crawlerZombie"))
        {
            if (!agent.enemyAnimator.GetCurrentAnimatorStateInfo(0).IsName("Zombie Stun"))
            {
                agent.enemyAnimator.SetBool("Stunned", true);
            }
        }
    }
    
    public void Exit(AiAgent agent)
    {

    }
}
