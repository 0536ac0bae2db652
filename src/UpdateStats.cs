using System.Collections;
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
        StartCoroutine(UpdateThenRefresh());

        IEnumerator UpdateThenRefresh()
        {
            // update the stats for the user logged in
            yield return StartCoroutine(RestAPI.Instance.UpdateStats(Login.loggedinName, ScoreManager.highScore1, ScoreManager.highScore2));

            // then refresh the stats to be used
            yield return StartCoroutine(RestAPI.Instance.GetUserData(RestAPI.getDataURL, Login.loggedinName));
        }
    }
}
