/*
 * Ends the game with a victory when the player collider enters this trigger while extraction is
 * open. A once-per-second loop, started on every enable, sets ableToExtract from the wave count or
 * the tutorial flag. A normal extraction saves the score, while a tutorial one clears the flag
 * instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExtractTrigger : MonoBehaviour
{
    public static bool tutorialExtract = false;
    private bool ableToExtract = false;

    private void OnEnable() {
        StartCoroutine(ExtractRoutine());
    }

    private void OnTriggerEnter(Collider col) {
        if(col.CompareTag("PlayerCollider") && ableToExtract == true && tutorialExtract == true) {
            tutorialExtract = false;
            FindObjectOfType<GameManager>().Victory();
        }

        else if(col.CompareTag("PlayerCollider") && ableToExtract == true) {
            FindObjectOfType<ScoreManager>().SaveScore();
            FindObjectOfType<GameManager>().Victory();
        }
    }

    private IEnumerator ExtractRoutine() {
        float spawnInterval = 1;
        // The wait object is created once and reused on every pass of the loop.
        var waitTime = new WaitForSeconds(spawnInterval);

        while(true) {
            yield return waitTime;
            ExtractAvailable();
        }
    }

    private void ExtractAvailable() {
        if(EnemySpawner.waveCount % 5 == 0 || tutorialExtract) {
            ableToExtract = true;
        }

        else if(EnemySpawner.waveCount % 5 != 0) {
            ableToExtract = false;
        }
    }
}
