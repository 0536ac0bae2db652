/*
 * Shows the first five rows of the leaderboard data held in RestAPI as UI entries and rebuilds
 * them on a cycle. A coroutine draws the rows, waits refreshTime seconds, fetches fresh data and
 * then sets a flag. Update sees the flag, deletes the old entries by tag and starts the coroutine
 * again.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class LeaderBoard : MonoBehaviour
{
    private float refreshTime = 30f;
    [SerializeField] private Transform container;
    [SerializeField] private Transform scoreEntry;

    bool refreshed;

    void Start()
    {
        StartCoroutine(RefreshLeaderBoard(refreshTime));
    }

    private void Update()
    {
        if (refreshed)
        {
            ClearScores();
            // put the new scores in the leaderboard, then wait for the next refresh
            StartCoroutine(RefreshLeaderBoard(refreshTime));
        }
    }

    private System.Collections.IEnumerator RefreshLeaderBoard(float time)
    {
        // StartCoroutine runs this part at once, so the flag is false again before Update returns
        // and only one new cycle starts.
        refreshed = false;
        LeaderBoardShowScores();
        yield return new WaitForSeconds(time);
        // get the leaderboard again
        yield return StartCoroutine(RestAPI.Instance.GetLeaderBoard(RestAPI.getUsersURL));
        Debug.Log("Refreshed!");
        refreshed = true;
    }

    private void LeaderBoardShowScores()
    {
        float templateHeight = 75f;
        // Reads indexes 0 to 4 of the data with no length check.
        for (int i = 0; i < 5; i++)
        {
            int rank = i + 1;
            string rankstring = rank.ToString() + ".";

            Transform ScoreEntryTransform = Instantiate(scoreEntry, container);
            RectTransform ScoreEntryRectTransform = ScoreEntryTransform.GetComponent<RectTransform>();
            // Each entry sits 75 units below the one before it, so rank 3 (i = 2) is placed at y =
            // -150.
            ScoreEntryRectTransform.anchoredPosition = new Vector2(0, -templateHeight * i);
            ScoreEntryTransform.Find("Placement").GetComponent<TMP_Text>().text = rankstring;
            ScoreEntryTransform.Find("Name").GetComponent<TMP_Text>().text = RestAPI.leaderBoardData[i]["name"];
            ScoreEntryTransform.Find("Score1").GetComponent<TMP_Text>().text = RestAPI.leaderBoardData[i]["score1"];
            ScoreEntryTransform.Find("Score2").GetComponent<TMP_Text>().text = RestAPI.leaderBoardData[i]["score2"];
        }
    }

    private void ClearScores()
    {
        // Old entries are found only by the ScoreEntry tag, so the scoreEntry template must carry
        // that tag for its copies to be removed.
        GameObject[] CurrentPlayers = GameObject.FindGameObjectsWithTag("ScoreEntry");
        foreach (GameObject player in CurrentPlayers)
        {
            Destroy(player);
        }
    }
    
}
