/*
 * Clears the static tutorial extract flag when the scene starts, then sets it once the player
 * collider enters this trigger.
 */
using UnityEngine;

public class TutorialExtractSetter : MonoBehaviour
{
    private void Start() {
        ExtractTrigger.tutorialExtract = false;
    }

    private void OnTriggerEnter(Collider col) {
        if(col.gameObject.CompareTag("PlayerCollider")) {
            ExtractTrigger.tutorialExtract = true;
        }
    }
}
