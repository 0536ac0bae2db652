/*
 * Keeps score, currency, delivery count and per-map high scores in static fields, and the scene's
 * instance is reached through ScoreInstance for UI updates. AddPoint, AddCred and AddDeliveryNum
 * change the totals and redraw their text at once. SaveScore stores the run's score as the high
 * score of the map chosen through SetMapIndex when it beats the stored one. LoadScore waits for a
 * RestAPI user-data request before showing both high scores.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;


public class ScoreManager : MonoBehaviour
{
    public static int currency = 0;
    public static int score = 0;

    public static int mapIndex { get; set; }

    [Header("Score/Currency UI")]

    public TextMeshProUGUI currentScore;
    public TextMeshProUGUI currentCurrency;
    public TextMeshProUGUI currentObjectiveNum;
    /// <summary>
    /// Static and not reset in Start, so the delivery count carries over from one scene to the
    /// next.
    /// </summary>
    public static int deliveryNum = 0;
    public static int maxDelivery = 5;

    public static int storedCurrency;
    public static int prevScore;

    [Header("HighScore Texts in the Main Menu")]
    [SerializeField]
    TextMeshProUGUI highScore1Text;
    [SerializeField]
    TextMeshProUGUI highScore2Text;
    [SerializeField]
    TextMeshProUGUI highScore3Text;

    public static ScoreManager ScoreInstance;
    
    private void Awake()
    {
        ScoreInstance = this;
    }

    public static int highScore1 { get; set; }
    public static int highScore2 { get; set; }
    // Start is called before the first frame update
    private void Start()
    {
        // Map 1 is compared against this value taken at Start, while map 2 reloads its own high
        // score inside SaveScore.
        prevScore = highScore1;
        score = 0;
        // Scenes in the build list have index 0 or above, so these labels are filled here only in
        // a scene loaded outside that list; otherwise they change on the first Add call.
        if (SceneManager.GetActiveScene().buildIndex < 0)
        {
            currentScore.text = "Score: " + score.ToString();
            currentObjectiveNum.text = string.Format("{0}/{1}", deliveryNum, maxDelivery);
        }
    }
    public void SetMapIndex(int index)
    {
        mapIndex = index;
    }
    public void AddPoint(int scoreToAdd)
    {
        score += scoreToAdd;
        currentScore.text = "Score: " + score.ToString();
        
    }
    public void AddCred(int credToAdd)
    {
        currency += credToAdd;
        currentCurrency.text = currency.ToString() + "$";
    }
    public void AddDeliveryNum(int deliveryToAdd)
    {
        deliveryNum += deliveryToAdd;
        currentObjectiveNum.text = string.Format("{0}/{1}", deliveryNum, maxDelivery);
    }

    public void SaveScore()
    {
        switch (mapIndex)
        {
            case 1:
                // For example, with prevScore 500 and score 800, highScore1 becomes 800; an equal
                // score is not saved.
                if (prevScore < score)
                {
                    highScore1 = score;
                    Debug.Log($"Prev score: {highScore1}, Current score: {score}");
                }
                break;
            case 2:
                prevScore = highScore2;
                if (prevScore < score)
                {
                    highScore2 = score;
                    
                }
                // Any mapIndex other than 1 or 2 saves nothing.
                break;
        }
    }

    public void refreshCreditText()
    {
        currentCurrency.text = currency.ToString() + "$";
    }
    public void LoadScore()
    {
        StartCoroutine(LoadScoreTexts());

        // the texts are written once the user's data has come
        IEnumerator LoadScoreTexts()
        {
            // The texts are written only after the GetUserData coroutine finishes, so they show
            // whatever highScore1 and highScore2 hold at that point.
            yield return StartCoroutine(RestAPI.Instance.GetUserData(RestAPI.getDataURL, Login.loggedinName));
            highScore1Text.text = string.Format("HighScore: {0}", highScore1);
            highScore2Text.text = string.Format("HighScore: {0}", highScore2);
            Debug.Log(string.Format("{0} , {1}", highScore1, highScore2));
        }
    }
}
