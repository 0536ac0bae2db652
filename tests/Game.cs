// Drives the example's scenes with the commands a user types, with the web API stand-in started
// in-process on a free port.
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    static ApiServer.Server server;
    static int port;
    static readonly HttpClient http = new HttpClient();

    // Menu scenes run paced, since their requests and delays take real time.
    public static void Load(string scene, bool paced = false)
    {
        if (server == null)
        {
            // The test thread blocks a pool thread while frames run, so keep others ready for HTTP.
            System.Threading.ThreadPool.SetMinThreads(8, 8);
            port = FreePort();
            server = new ApiServer.Server(port);
            server.Start();
            // The first exchange warms HTTP up, so the tests' short waits hold from the first test on.
            var warmUp = UnityEngine.Networking.UnityWebRequest.Post($"http://localhost:{port}/BAG-API/index.php?data", new WWWForm()).SendWebRequest();
            while (!warmUp.isDone) System.Threading.Thread.Sleep(10);
        }
        // Set on every load, since a test may point one at a late or a closed server.
        string api = $"http://localhost:{port}/BAG-API/index.php?";
        RestAPI.scoreURL = RestAPI.updateScoreURL = api + "score";
        RestAPI.getUsersURL = api + "user";
        RestAPI.getDataURL = api + "data";
        RestAPI.loginURL = api + "login";
        RestAPI.registerURL = api + "register";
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

    static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int free = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return free;
    }

    // An address where no server listens, so a request to it fails with a connection error.
    public static string Closed() => $"http://localhost:{FreePort()}/";

    // Forwards each request to url and hands its answer back 0.6 s late, as a slow web API would.
    public static string Late(string url)
    {
        string address = $"http://localhost:{FreePort()}/";
        var listener = new HttpListener();
        listener.Prefixes.Add(address);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                string form = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                await Task.Delay(600);
                var answer = await http.PostAsync(url, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded"));
                await context.Response.OutputStream.WriteAsync(await answer.Content.ReadAsByteArrayAsync());
                context.Response.Close();
            }
        });
        return address;
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands) Program.Run(command);
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static string Text(string name) => Find(name)?.GetComponent<TMP_Text>().text;
    public static T Get<T>() where T : Object => Object.FindObjectOfType<T>();
}
