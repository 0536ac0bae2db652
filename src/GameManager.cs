/*
 * Ends a run. Lose and Victory each show their screen, free the cursor, pause the game with
 * timeScale 0 and reset the static BoxSpawner flags and kill count so the next run starts fresh.
 * Lose also zeroes score and currency, while Victory first writes them into the result texts and
 * leaves them as they are.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public LevelManager levelMgr;
    public GameObject winScreen;
    public GameObject loseScreen;

    [Header("Result texts")]
    [SerializeField]
    TextMeshProUGUI finalScoreText;
    [SerializeField]
    TextMeshProUGUI finalEarningsText;

    [Header("Map")]
    [SerializeField]
    Maps map;
    public void Lose()
    {
        Debug.Log("You lost!");
        loseScreen.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        // With timeScale at 0, deltaTime-driven timers and AI stop; Start here and
        // LevelManager.BackToMenu set it back to 1.
        Time.timeScale = 0f;
        ScoreManager.currency = 0;
        ScoreManager.score = 0;
        BoxSpawner.startBool = false;
        BoxSpawner.firstRound = true;
        PlayerLogic.killCount = 0;
    }
    public void Victory()
    { 
        finalScoreText.text = string.Format("Score: {0}", ScoreManager.score);
        finalEarningsText.text = string.Format("Money earned: {0}", ScoreManager.currency);
        winScreen.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        Time.timeScale = 0f;
        BoxSpawner.startBool = false;
        BoxSpawner.firstRound = true;
        PlayerLogic.killCount = 0;
        ExtractTrigger.tutorialExtract = false;
    }
    private void Start()
    {
        int cur = SceneManager.GetActiveScene().buildIndex;
        Time.timeScale = 1;
        // Build index 0 is left with a free cursor; every later scene locks and hides it for play.
        if(cur > 0)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
    }
}
