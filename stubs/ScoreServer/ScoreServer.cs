// Stand-in for the game's score server and for the Graph API calls it makes (friends, pictures):
// an HttpListener on 127.0.0.1 keeping each player's best score in memory. The app segment of the
// score paths is ignored (one board).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Web;

public class ScoreServer
{
    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, long> best = new Dictionary<string, long>();
    readonly string friends;

    public ScoreServer(int port, string friendsJson)
    {
        friends = friendsJson;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    public static void Main(string[] args)
    {
        ScoreServer server = new ScoreServer(int.Parse(args[0]), File.ReadAllText(args[1]));
        server.Start();
        Console.WriteLine("score server on http://127.0.0.1:" + args[0] + "/");
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        listener.BeginGetContext(Serve, null);
    }

    public void Stop() { listener.Close(); }

    void Serve(IAsyncResult result)
    {
        HttpListenerContext context;
        try
        {
            context = listener.EndGetContext(result);
            listener.BeginGetContext(Serve, null);
        }
        catch (Exception)
        {
            return;
        }
        string path = context.Request.Url.AbsolutePath;
        string form = new StreamReader(context.Request.InputStream).ReadToEnd();
        var fields = HttpUtility.ParseQueryString(form);
        var query = HttpUtility.ParseQueryString(context.Request.Url.Query);
        byte[] body;
        string type = "application/json";
        lock (best)
        {
            if (path.EndsWith("/scores/submit"))
            {
                string id = fields["fbid"];
                long score = long.Parse(fields["score"]);
                if (!best.ContainsKey(id) || best[id] < score) best[id] = score;
                body = Json(new { fbid = id, score = best[id] });
            }
            else if (path.EndsWith("/scores"))
            {
                string[] ids = JsonSerializer.Deserialize<string[]>(fields["friends_fbids"]);
                body = Json(Ranked().Where(s => ids.Contains(s.Key)).Select(s => new { fbid = s.Key, score = s.Value }));
            }
            else if (path.EndsWith("/scores_global"))
            {
                int perPage = int.Parse(query["per_page"]), page = int.Parse(query["page"]);
                body = Json(Ranked().Skip((page - 1) * perPage).Take(perPage).Select(s => new { fbid = s.Key, score = s.Value }));
            }
            else if (path == "/me/friends")
            {
                // Every caller gets the same friends file, whatever the user or access token,
                // while the Graph API answers with the signed-in user's friends.
                body = Encoding.UTF8.GetBytes(friends);
            }
            else if (path.EndsWith("/picture"))
            {
                // Every picture path returns the same blank image, where the Graph API would
                // return that user's profile picture.
                body = Convert.FromBase64String(BlankPng);
                type = "image/png";
            }
            else
            {
                context.Response.StatusCode = 404;
                body = new byte[0];
            }
        }
        context.Response.ContentType = type;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    IEnumerable<KeyValuePair<string, long>> Ranked() { return best.OrderByDescending(s => s.Value).ThenBy(s => s.Key).ToList(); }

    static byte[] Json(object value) { return JsonSerializer.SerializeToUtf8Bytes(value); }

    // A 1x1 white PNG.
    const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC";
}
