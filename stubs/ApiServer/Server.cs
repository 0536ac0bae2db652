// Stand-in for the game's web API (BAG-API/index.php): users and their scores in memory, every
// answer 200. Run as a program (port 80, or the port given) or started in-process by the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace ApiServer
{
    public class Server
    {
        class User
        {
            public string name, pass;
            public int score1, score2;
        }

        readonly Dictionary<string, User> users = new Dictionary<string, User>();
        readonly HttpListener listener = new HttpListener();

        public Server(int port)
        {
            listener.Prefixes.Add($"http://localhost:{port}/BAG-API/");
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 80;
            new Server(port).Start();
            Console.WriteLine($"API listening on http://localhost:{port}/BAG-API/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    string body = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                    var form = body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
                        .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
                    byte[] answer = Encoding.UTF8.GetBytes(Answer(context.Request.Url.Query.TrimStart('?'), form));
                    context.Response.KeepAlive = false;
                    await context.Response.OutputStream.WriteAsync(answer);
                    context.Response.Close();
                }
            });
        }

        public void Stop() => listener.Close();

        string Answer(string action, Dictionary<string, string> form)
        {
            form.TryGetValue("loginName", out var name);
            form.TryGetValue("loginPass", out var pass);
            form.TryGetValue("userName", out var userName);
            lock (users)
            {
                switch (action)
                {
                    case "register":
                        if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pass)) return "4";
                        if (users.ContainsKey(name)) return "2";
                        users[name] = new User { name = name, pass = pass };
                        return "1";
                    case "login":
                        if (name == null || pass == null || !users.TryGetValue(name, out var user)) return "4";
                        return user.pass == pass ? "1" : "2";
                    case "user":
                        return Rows(users.Values.OrderByDescending(u => u.score1).ThenByDescending(u => u.score2));
                    case "data":
                        return Rows(users.Values.Where(u => u.name == userName));
                    case "score":
                        if (userName == null || !users.TryGetValue(userName, out var scorer)) return "4";
                        if (!form.TryGetValue("score1", out var s1) || !int.TryParse(s1, out int score1)) return "4";
                        if (!form.TryGetValue("score2", out var s2) || !int.TryParse(s2, out int score2)) return "4";
                        scorer.score1 = score1;
                        scorer.score2 = score2;
                        return "1";
                    default:
                        return "4";
                }
            }
        }

        static string Rows(IEnumerable<User> rows) =>
            JsonSerializer.Serialize(rows.Select(u => new Dictionary<string, object> { ["name"] = u.name, ["score1"] = u.score1, ["score2"] = u.score2 }));
    }
}
