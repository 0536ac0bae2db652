// Drives the example's scenes with the commands a user types, with the web API stand-in started
// in-process on a free port.
using System.Linq;
using System.Net;
using System.Net.Sockets;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    static ApiServer.Server server;

    // Menu scenes run paced, since their requests and delays take real time.
    public static void Load(string scene, bool paced = false)
    {
        if (server == null)
        {
            // The test thread blocks a pool thread while frames run, so keep others ready for HTTP.
            System.Threading.ThreadPool.SetMinThreads(8, 8);
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new ApiServer.Server(port);
            server.Start();
            string api = $"http://localhost:{port}/BAG-API/index.php?";
            RestAPI.scoreURL = RestAPI.updateScoreURL = api + "score";
            RestAPI.getUsersURL = api + "user";
            RestAPI.getDataURL = api + "data";
            RestAPI.loginURL = api + "login";
            RestAPI.registerURL = api + "register";
            // The first exchange warms HTTP up, so the game's 300 ms waits hold from the first test on.
            var warmUp = UnityEngine.Networking.UnityWebRequest.Post(RestAPI.getDataURL, new WWWForm()).SendWebRequest();
            while (!warmUp.isDone) System.Threading.Thread.Sleep(10);
        }
        Program.paced = paced;
        Engine.quit = false;
        Engine.keys.Clear();
        Time.timeScale = 1;
        Login.didLogin = false;
        Difficulty.hardMode = false;
        PlayerPrefs.SetFloat("Sens", 0);
        CinemachinePovEx.horizontalSpeed = CinemachinePovEx.verticalSpeed = 10;
        Program.Load(scene);
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands) Program.Run(command);
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static string Text(string name) => Find(name)?.GetComponent<TMP_Text>().text;
    public static T Get<T>() where T : Object => Object.FindObjectOfType<T>();
}
