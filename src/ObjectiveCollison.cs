/*
 * Delivery-zone trigger for boxes on layer 11. A box whose sectionNum contains this zone's
 * GameObject name counts as a match. The first matching box only sets BoxSpawner.startBool and is
 * destroyed without reward. Later matches add random score, credits, a delivery and extra timer
 * seconds, scaled by difficulty multipliers. After the start, a box in the wrong zone costs score
 * and credits but still counts as a delivery.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class ObjectiveCollison : MonoBehaviour
{
    [Header("Box properties")]
    GameObject boxObject;

    [SerializeField]
    LayerMask notBox;

    [Header("Box variables")]
    public bool boxInArea;


    private void Start()
    {
        // Reset on each scene start, so the first matching box of every run acts as the starter.
        BoxSpawner.startBool = false;
        Debug.Log(BoxSpawner.startBool);
    }
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Box"))
        {
            boxObject = col.gameObject;
            if(boxObject.GetComponent<BoxProperties>().sectionNum.Contains(gameObject.name) && boxObject.layer == 11 && !BoxSpawner.startBool)
            {
                BoxSpawner.startBool = true;
                Destroy(boxObject);
            }

            else if (boxObject.GetComponent<BoxProperties>().sectionNum.Contains(gameObject.name) && boxObject.layer == 11 && BoxSpawner.startBool)
            {
                // Integer Random.Range excludes the maximum, so this adds 100 to 749 points; with
                // hard mode's multiplier of 2 it adds 200 to 1498.
                ScoreManager.ScoreInstance.AddPoint(Random.Range(100, 750) * Difficulty.scoreMultiplier);
                ScoreManager.ScoreInstance.AddCred(Random.Range(100, 300) * Difficulty.creditMultiplier);
                ScoreManager.ScoreInstance.AddDeliveryNum(1);
                TimerManager.TimerInstance.AddTime(Random.Range(5f, 15f));
                Destroy(boxObject);
            }
            else if (boxObject.GetComponent<BoxProperties>().sectionNum.Contains(gameObject.name) == false && boxObject.layer == 11 && BoxSpawner.startBool)
            {
                // The amounts added here are negative and are not scaled by the difficulty
                // multipliers.
                ScoreManager.ScoreInstance.AddPoint(Random.Range(-100, -750));
                ScoreManager.ScoreInstance.AddCred(Random.Range(-100, -300));
                ScoreManager.ScoreInstance.AddDeliveryNum(1);
                Destroy(boxObject);
            }
            else if(boxObject.name != "box" && boxObject.layer == 11 && BoxSpawner.startBool)
            {
                ScoreManager.ScoreInstance.AddPoint(Random.Range(-100, -750));
                ScoreManager.ScoreInstance.AddCred(Random.Range(-100, -300));
                Destroy(boxObject);
            }
        }
        // Runs for any collider entering, not only boxes.
        if (PickUp.pickedUp == true)
        {
            boxInArea = false;
        }
    }
}
