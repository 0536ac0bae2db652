using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using SimpleJSON;


public class RestAPI : MonoBehaviour
{
    public static RestAPI Instance;

    public static JSONNode leaderBoardData { get; set; }

    public static string scoreURL = "http://localhost/BAG-API/index.php?score";
    public static string getUsersURL = "http://localhost/BAG-API/index.php?user";
    public static string getDataURL = "http://localhost/BAG-API/index.php?data";
    public static string updateScoreURL = "http://localhost/BAG-API/index.php?score";
    public static string loginURL = "http://localhost/BAG-API/index.php?login";
    public static string registerURL = "http://localhost/BAG-API/index.php?register";


    public static float playerSpeed { get; set; }
    public static float playerStrength { get; set; }
    public static int playerHealth { get; set; }

    public static int loginCode { get; set; }
    public static int regisCode { get; set; }
    public static int scoreCode { get; set; }
    public static int updateCode { get; set; }

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        StartCoroutine(GetLeaderBoard(getUsersURL));
    }


    /// <summary>
    /// turn on the webserver to use this
    /// gets all the users and their scores
    /// </summary>
    /// <param name="uri"></param>
    /// <returns></returns>
    public IEnumerator GetLeaderBoard(string uri)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get(uri))
        {
            // Request and wait for the desired page.
            yield return webRequest.SendWebRequest();

            string[] pages = uri.Split('/');
            int page = pages.Length - 1;

            switch (webRequest.result)
            {
                case UnityWebRequest.Result.ConnectionError:
                case UnityWebRequest.Result.DataProcessingError:
                    Debug.LogError(pages[page] + ": Error: " + webRequest.error);
                    break;
                case UnityWebRequest.Result.ProtocolError:
                    Debug.LogError(pages[page] + ": HTTP Error: " + webRequest.error);
                    break;
                case UnityWebRequest.Result.Success:
                    leaderBoardData = JSON.Parse(webRequest.downloadHandler.text); // save the data
                    break;
            }
        }
    }

    /// <summary>
    /// get the user's high scores
    /// these values get saved in the ScoreManager
    /// </summary>
    /// <param name="uri"></param>
    /// <param name="loggedinusername"></param>
    /// <returns></returns>
    public IEnumerator GetUserData(string uri, string loggedinusername)
    {
        WWWForm form = new WWWForm();

        form.AddField("userName", loggedinusername);

        using (UnityWebRequest www = UnityWebRequest.Post(getDataURL, form))
        {
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.Log(www.error);
            }
            else
            {
                JSONNode data = JSON.Parse(www.downloadHandler.text); // save the data

                // this data will be accessed in the ScoreManager script
                ScoreManager.highScore1 = data[0]["score1"];
                ScoreManager.highScore2 = data[0]["score2"];

                Debug.Log(data);
            }
        }
    }

    /// <summary>
    /// update the user's stats (stats used in the game)
    /// </summary>
    /// <param name="username"></param>
    /// <param name="score1"></param>
    /// <param name="score2"></param>
    /// <returns></returns>
    public IEnumerator UpdateStats(string username, int score1, int score2)
    {
        WWWForm form = new WWWForm();

        form.AddField("userName", username);
        form.AddField("score1", score1);
        form.AddField("score2", score2);

        using (UnityWebRequest www = UnityWebRequest.Post(updateScoreURL, form))
        {
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                updateCode = int.TryParse(www.downloadHandler.text, out int code) ? code : 4; // save feedback code from PHP file, 4 when none came
                Debug.Log(updateCode);
            }
            else
            {
                updateCode = System.Convert.ToInt32(www.downloadHandler.text); // save feedback code from PHP file
                Debug.Log(updateCode);
            }
        }
    }

    /// <summary>
    /// login as a user
    /// </summary>
    /// <param name="username"></param>
    /// <param name="password"></param>
    /// <returns></returns>
    public IEnumerator LogIn(string username, string password)
    {
        WWWForm form = new WWWForm();

        form.AddField("loginName", username);
        form.AddField("loginPass", password);

        using (UnityWebRequest www = UnityWebRequest.Post(loginURL, form))
        {
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                loginCode = int.TryParse(www.downloadHandler.text, out int code) ? code : 4; // save feedback code from PHP file, 4 when none came
                Debug.LogError(www.error);
            }
            else
            {
                loginCode = System.Convert.ToInt32(www.downloadHandler.text); // save feedback code from PHP file
                Debug.Log(www.downloadHandler.text);
            }
        }

    }

    /// <summary>
    /// register as a user
    /// </summary>
    /// <param name="username"></param>
    /// <param name="password"></param>
    /// <returns></returns>
    public IEnumerator Register(string username, string password)
    {
        WWWForm form = new WWWForm();

        form.AddField("loginName", username);
        form.AddField("loginPass", password);

        using (UnityWebRequest www = UnityWebRequest.Post(registerURL, form))
        {
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                regisCode = int.TryParse(www.downloadHandler.text, out int code) ? code : 4; // save feedback code from PHP file, 4 when none came
                Debug.Log(regisCode);
            }
            else
            {
                regisCode = System.Convert.ToInt32(www.downloadHandler.text); // save feedback code from PHP file
                Debug.Log(regisCode);
            }
        }
    }

    /// <summary>
    /// update a user's scores
    /// </summary>
    /// <param name="username"></param>
    /// <param name="score1"></param>
    /// <param name="score2"></param>
    /// <returns></returns>
    public IEnumerator UpdateScore(string username, int score1, int score2)
    {
        WWWForm form = new WWWForm();

        form.AddField("userName", username);
        form.AddField("score1", score1);
        form.AddField("score2", score2);

        using (UnityWebRequest www = UnityWebRequest.Post(scoreURL, form))
        {
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                scoreCode = int.TryParse(www.downloadHandler.text, out int code) ? code : 4; // save feedback code from PHP file, 4 when none came
                Debug.Log(scoreCode);
            }
            else
            {
                scoreCode = System.Convert.ToInt32(www.downloadHandler.text); // save feedback code from PHP file
                Debug.Log(scoreCode);
            }
        }
    }
}
