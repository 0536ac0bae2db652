/*
 * Keeps difficulty settings in static fields so they outlast scene loads. A button calls
 * SetDifficulty to toggle hardMode and update the description text, and Start in each scene turns
 * the flag into wave sizes and multipliers. Normal mode gives 3 enemies and 5 boxes per wave with
 * 1x time, score and credit multipliers; hard mode doubles every one of these.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Difficulty : MonoBehaviour
{
    [Header("Difficulty")]
    [SerializeField]
    TextMeshProUGUI difficultyText;
    /// <summary>
    /// Set in Awake, so the last Difficulty to wake in a scene is the one referenced.
    /// </summary>
    public static Difficulty DifInstance;

    public static bool hardMode;

    public static int boxPerWave;

    public static int enemyPerWave;

    public static int deliveryTime;

    public static int timeMultiplier;
    public static int scoreMultiplier;
    public static int creditMultiplier;
    public AiAgent enemy;

    void Awake()
    {
        DifInstance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        // The logged flag also reads false in any scene whose lowercased name contains "bag-game",
        // though the settings below do not look at the scene name.
        Debug.Log("Normal mode: " + (!hardMode && !SceneManager.GetActiveScene().name.ToLower().Contains("bag-game")));
        if (!hardMode) //Normal
        {
            enemyPerWave = 3;
            boxPerWave = 5;
            timeMultiplier = 1;
            scoreMultiplier = 1;
            creditMultiplier = 1;
            Debug.Log("Normal mode enemy szám: " + enemyPerWave);
        }
        else if (hardMode)
        {
            enemyPerWave = 6;
            boxPerWave = 10;
            timeMultiplier = 2;
            scoreMultiplier = 2;
            creditMultiplier = 2;
            Debug.Log("Hard mode enemy szám: " + enemyPerWave);
        }
    }

    /// <summary>
    /// Toggles the flag only; the multipliers are recomputed the next time a Difficulty Start runs.
    /// </summary>
    public void SetDifficulty()
    {
        if (hardMode)
        {
            hardMode = false;
            difficultyText.text = "The intended gameplay expierence, but it's still difficult! (1x multiplier on EVERYTHING)";
        }
        else if (!hardMode)
        {
            hardMode = true;
            difficultyText.text = "Twice the challenge twice the fun! (2x multiplier on EVERYTHING)";
        }
        Debug.Log("Hardmode is: " + hardMode);
    }
}
