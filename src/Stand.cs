/*
 * Undoes Crawl for normal enemies entering this trigger by restoring AiAgent.baseSpeed and
 * clearing IsCrawling. Every enemy, crawlerZombie included, gets its AiSensor enabled again.
 */
using UnityEngine;

public class Stand : MonoBehaviour
{
    private void OnTriggerEnter(Collider other) {
        if(other.gameObject.CompareTag("Enemy")) {
            StopCrawl(other.GetComponentInParent<Animator>(), other.GetComponentInParent<AiAgent>(), other.GetComponentInParent<UnityEngine.AI.NavMeshAgent>(), other.GetComponentInParent<AiSensor>());
        }
    }

    private void StopCrawl(Animator eAnim, AiAgent eAgent, UnityEngine.AI.NavMeshAgent eNavAgent, AiSensor eSensor) {
        if(!eAnim.name.Contains("crawlerZombie")) {
        eAnim.SetBool("IsCrawling", false);
        eNavAgent.speed = AiAgent.baseSpeed;
        eSensor.enabled = true;
        }

        else {
            eSensor.enabled = true;
        }
    }
}
