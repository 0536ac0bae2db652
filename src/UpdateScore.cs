using UnityEngine;

public class UpdateScore : MonoBehaviour
{
    
    /// <summary>
    /// called by the button, updates the high score
    /// corresponding to the correct user
    /// </summary>
    public void UpdateScoreClick()
    {
        StartCoroutine(RestAPI.Instance.UpdateScore(Login.loggedinName, ScoreManager.highScore1, ScoreManager.highScore2));
    }

}
