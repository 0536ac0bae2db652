using UnityEngine;

public class UpdateStats : MonoBehaviour
{
    
    /// <summary>
    /// called by the Start Button, updates
    /// all the stats you have achieved between games
    /// and refreshes the local stats being used
    /// </summary>
    public void UpdateStatsClick()
    {
        // update the stats for the user logged in
        StartCoroutine(RestAPI.Instance.UpdateStats(Login.loggedinName, ScoreManager.highScore1, ScoreManager.highScore2));

        // refresh the stats to be used
        StartCoroutine(RestAPI.Instance.GetUserData(RestAPI.getDataURL, Login.loggedinName));
    }
}
