/*
 * Slows enemies entering this trigger to a fifth of AiAgent.baseSpeed and sets their IsCrawling
 * animator flag, skipping any whose Animator object name contains crawlerZombie.
 */
using UnityEngine;

public class Crawl : MonoBehaviour
{
    private void OnTriggerEnter(Collider other) {
        if(other.gameObject.CompareTag("Enemy")) {
            StartCrawl(other.GetComponentInParent<Animator>(), other.GetComponentInParent<AiAgent>(), other.GetComponentInParent<UnityEngine.AI.NavMeshAgent>());
        }
    }

    private void StartCrawl(Animator eAnim, AiAgent eAgent, UnityEngine.AI.NavMeshAgent eNavAgent) {
        if(!eAnim.name.Contains("crawlerZombie")) {
        eAnim.SetBool("IsCrawling", true);
        eNavAgent.speed = AiAgent.baseSpeed * 0.2f;
        }
    }
}
