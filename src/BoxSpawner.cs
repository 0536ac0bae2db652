/*
 * Runs the delivery rounds. Once startBool is set, a round starts the delivery timer and spawns
 * boxCount boxes one by one on random tables tagged Table. A round completes when ScoreManager's
 * delivery count reaches its maximum. It fails when the timer hits zero while in progress, which
 * fines the player and destroys the remaining boxes. Either outcome starts the cooldown, and the
 * next round begins once spawning has finished and the cooldown is over. All coroutines stop when
 * the player dies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class BoxSpawner : MonoBehaviour
{
    [Header("Instance")]
    public static BoxSpawner Instance;

    [Header("Objective text")]
    [SerializeField] private TextMeshProUGUI objectiveText;

    [Header("Spawn Interval")]
    [SerializeField] private float boxSpawnInterval = 5;

    [Header("Boxprefab")]
    public GameObject boxPrefab;

    [Header("Spawn location array")]
    public GameObject[] table;

    private Vector3 spawnLocation;
    private int rndSpawn;
    [SerializeField] private float deliveryDelay;

    [Header("Ui elements")]
    [SerializeField] private GameObject deliveryText;
    [SerializeField] private GameObject timerText;

    [Header("Box count")]
    [SerializeField] private int boxCount;

    [Header("Delivery Options")]
    [SerializeField] private float minDeliveryLength;
    [SerializeField] private float maxDeliveryLength;
    [SerializeField] private Cooldown deliveryCooldown;

    // Game process booleans
    public static bool startBool = false;
    /// <summary>
    /// Guards the first round so it starts only once per level; being static, it is shared by all
    /// instances, so Start sets it back when a level starts.
    /// </summary>
    public static bool firstRound = true;
    /// <summary>
    /// spawningComplete turns true only after a round's last box spawns. inProgress runs from round
    /// start until completion or failure. Together they gate the next round in Update.
    /// </summary>
    bool spawningComplete = false;
    bool inProgress = false;
    private GameObject[] boxes;

    private void Start() {
        firstRound = true;

        // Scaled once here, so every round's timer range is the inspector range times the
        // difficulty multiplier: 60..90 seconds at 1.5 becomes 90..135.
        minDeliveryLength *= Difficulty.timeMultiplier;
        maxDeliveryLength *= Difficulty.timeMultiplier;

        table = GameObject.FindGameObjectsWithTag("Table");
        rndSpawn = Random.Range(0, table.Length);
        boxCount = Difficulty.boxPerWave;
        ScoreManager.maxDelivery = boxCount;

        StartCoroutine(SpawnLocation(boxSpawnInterval));
    }

    // Update is called once per frame
    void Update()
    {
        // DeliveryCompleted sets deliveryNum back to 0, so this match fires once per round.
        if(ScoreManager.deliveryNum == ScoreManager.maxDelivery) {
            Debug.Log($"{ScoreManager.deliveryNum} == {ScoreManager.maxDelivery}");
            DeliveryCompleted();
        }

        // StartCoroutine runs SpawnBox up to its first yield at once, which clears
        // spawningComplete, so only one round starts per frame.
        if(spawningComplete == true && inProgress == false) {
            if(deliveryCooldown.coolingDown) {return;}
            StartCoroutine(SpawnBox(boxSpawnInterval, boxPrefab));
        }

        if(startBool == true && firstRound) {
            objectiveText.text = "Objective: W O R K.";
            Debug.Log(boxPrefab);
            StartCoroutine(SpawnBox(boxSpawnInterval, boxPrefab));
            firstRound = false;
        }

        // Requires inProgress, so the timer running out between rounds does not fine the player.
        if(TimerManager.TimerInstance.time <= 0 && inProgress == true) {
            DeliveryFailed();
        }

        StopRoutines();
    }

    IEnumerator SpawnBox(float time, GameObject box) {
        // Float Random.Range includes both ends, so the round length lies within the scaled min
        // and max.
        TimerManager.TimerInstance.StartTimer(Random.Range(minDeliveryLength, maxDeliveryLength));
        
        spawningComplete = false;
        // Resetting before spawning keeps Update's completion check from firing on the previous
        // round's count.
        ScoreManager.deliveryNum = 0;
        ScoreManager.ScoreInstance.AddDeliveryNum(ScoreManager.deliveryNum);

        inProgress = true;

        for (int i = 0; i < boxCount; i++)
        {
            deliveryText.SetActive(true);
            timerText.SetActive(true);

            // Each box picks its own table, so several boxes can land on the same one.
            rndSpawn = Random.Range(0, table.Length);

            spawnLocation = new Vector3(table[rndSpawn].transform.position.x, table[rndSpawn].transform.position.y, table[rndSpawn].transform.position.z); // Spawns box on a table.

            Instantiate(box, spawnLocation, Quaternion.identity);

            yield return new WaitForSeconds(time); // Waits between spawning each box
        }

        spawningComplete = true;
    }

    IEnumerator SpawnLocation(float time) {
        yield return new WaitForSeconds(time);
        rndSpawn = Random.Range(0, table.Length);

        StartCoroutine(SpawnLocation(boxSpawnInterval));
    }

    private void DeliveryCompleted() {
        TimerManager.TimerInstance.StopTimer();
        deliveryCooldown.StartCooldown();

        inProgress = false;

        deliveryText.SetActive(false);
        timerText.SetActive(false);

        ScoreManager.deliveryNum = 0;

        ScoreManager.ScoreInstance.currentObjectiveNum.text = $"{ScoreManager.deliveryNum}/{ScoreManager.maxDelivery}";

        Debug.Log("Delivery complete!");
    }

    private void DeliveryFailed() {
        TimerManager.TimerInstance.StopTimer();

        deliveryText.SetActive(false);
        timerText.SetActive(false);
        inProgress = false;

        // The fine is 50 to 349 credits, because the integer Random.Range excludes its upper
        // bound.
        int rndPenalty = -Random.Range(50, 350);
        ScoreManager.ScoreInstance.AddCred(rndPenalty);

        PickUp.pickedUp = false;

        // Destroys leftover boxes
        boxes = GameObject.FindGameObjectsWithTag("Box");

        for (int i = 0; i < boxes.Length; i++) {
            // Only objects tagged Box that also carry BoxProperties are removed.
            if(boxes[i].GetComponent<BoxProperties>() != null) { // Only destroys the logistic boxes and not other boxes.
                Destroy(boxes[i]);
            }
        }

        deliveryCooldown.StartCooldown();

        Debug.Log("Delivery Failed!");
    }

    private void StopRoutines() {
        if(PlayerLogic.playerAlive == false) {
            Debug.Log("Player died!");
            // This also ends the SpawnLocation loop, and nothing here restarts it.
            StopAllCoroutines();
        }
    }
}
