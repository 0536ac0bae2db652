/*
 * Spawns zombie waves and counts them. When startBool first turns true, a wave spawns enemyCount
 * enemies, each at the currently chosen SpawnLoc. It then waits waveDelay, marks the wave done and
 * raises waveCount, and the next wave starts on the following frame. A separate coroutine rerolls
 * the spawn location every enemySpawnInterval, and the extract trigger is active only on every
 * fifth wave or in the tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [Header("Enemy spawner depedencys")]
    [SerializeField] private GameObject[] enemyPrefs;
    [SerializeField] private GameObject extractTrigger;
    [SerializeField] private LayerMask groundLayer;

    [Header("SpawnerPrefs")]
    [SerializeField] private float enemySpawnInterval = 5;
    [SerializeField] private float waveDelay = 45;

    GameObject[] spawner;
    private Vector3 spawnLocation;
    private int rndSpawn;
    private bool firstWave = true;
    private bool waveDone;
    [SerializeField] private int enemyCount;
    [SerializeField] private int maxRndEnemyCount;
    [SerializeField] private int minRndEnemyCount;

    /// <summary>
    /// Static and read by the pointer and extract scripts; Start sets it to 1.
    /// </summary>
    public static int waveCount;

    // Start is called before the first frame update
    void Start()
    {
        spawner = GameObject.FindGameObjectsWithTag("SpawnLoc");
        extractTrigger = GameObject.FindGameObjectWithTag("ExtractPoint");
        rndSpawn = Random.Range(0, spawner.Length);
        enemyCount = Difficulty.enemyPerWave;
        waveCount = 1;

        StartCoroutine(SpawnLocation(enemySpawnInterval));
    }

    // Update is called once per frame
    void Update()
    {
        if(BoxSpawner.startBool == true && firstWave == true) {
            StartCoroutine(SpawnEnemy(enemySpawnInterval, enemyPrefs));
            firstWave = false;
        }
        else if(waveDone == true) {
            // SpawnEnemy clears waveDone before its first yield, so one done flag starts one wave.
            StartCoroutine(SpawnEnemy(enemySpawnInterval, enemyPrefs));
        }

        ExtractAvailabel();

        StopRoutines();
    }

    IEnumerator SpawnEnemy(float time, GameObject[] enemy) {
        waveDone = false;

        for (int i = 0; i < enemyCount; i++)
        {
            spawnLocation = new Vector3(spawner[rndSpawn].transform.position.x, 0, spawner[rndSpawn].transform.position.z); // Spawns enemy at a spawn location.
            
            // Integer Random.Range excludes 3, so only indexes 0 to 2 are chosen, and enemyPrefs
            // needs at least three entries.
            int rndEnemy = Random.Range(0, 3);

            Instantiate(enemy[rndEnemy], spawnLocation, Quaternion.identity);


            yield return new WaitForSeconds(time); // Waits between spawning each enemy
        }

        // The first wave uses the difficulty's count; later waves draw from minRndEnemyCount up
        // to, but not including, maxRndEnemyCount.
        enemyCount = Random.Range(minRndEnemyCount, maxRndEnemyCount);

        yield return new WaitForSeconds(waveDelay);

        waveDone = true;
        waveCount++;
        Debug.Log(waveCount);
    }

    IEnumerator SpawnLocation(float time) {
        yield return new WaitForSeconds(time);
        rndSpawn = Random.Range(0, spawner.Length);

        StartCoroutine(SpawnLocation(enemySpawnInterval));
    }

    private void StopRoutines() {
        if(PlayerLogic.playerAlive == false) {
            StopAllCoroutines();
        }
    }

    /// <summary>
    /// SetActive(true) on an already active object does nothing, so ExtractTrigger's OnEnable
    /// restarts its loop only when the object goes from inactive to active.
    /// </summary>
    private void ExtractAvailabel() {
        if(waveCount % 5 == 0 || ExtractTrigger.tutorialExtract) {
            extractTrigger.SetActive(true);
        }
        else {
            extractTrigger.SetActive(false);
        }
    }
}
