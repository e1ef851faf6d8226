using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the host as a player would, from a fresh engine and an empty persistent data folder.
public class GameRun : IDisposable
{
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "kitty-tests-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public GameRun()
    {
        Directory.CreateDirectory(DataPath);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
        Environment.SetEnvironmentVariable("STANDIN_SERVER", null);
        Environment.SetEnvironmentVariable("FB_USER_ID", null);
        Console.SetOut(output);
    }

    public void Launch(int seed = 7) { Host.Start(seed); }

    ScoreServer server;
    public string ServerUrl;

    // The score server on a free loopback port, the game pointed at it and signed in as 1001.
    public void StartServer(string user = "1001")
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = new ScoreServer(port, "{\"data\":[{\"id\":\"2001\",\"name\":\"Mia\"},{\"id\":\"2002\",\"name\":\"Leo\"},{\"id\":\"2003\",\"name\":\"Ava\"}]}");
        server.Start();
        ServerUrl = "http://127.0.0.1:" + port;
        Environment.SetEnvironmentVariable("STANDIN_SERVER", ServerUrl);
        Environment.SetEnvironmentVariable("FB_USER_ID", user);
    }

    public void Submit(string id, int score)
    {
        using (HttpClient client = new HttpClient())
            client.PostAsync(ServerUrl + "/fbleaderboard/app/scores/submit", new FormUrlEncodedContent(new Dictionary<string, string> { { "fbid", id }, { "score", score.ToString() } })).Wait();
    }

    public string Board()
    {
        using (HttpClient client = new HttpClient()) return client.GetStringAsync(ServerUrl + "/fbleaderboard/app/scores_global?per_page=100&page=1").Result;
    }

    // Runs the commands and returns what they printed.
    public string Do(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string command in commands) Host.Run(command);
        return output.ToString().Substring(start);
    }

    public string Log { get { return output.ToString(); } }

    public T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

    public GameObject Object(string name) { return Engine.All(false).First(o => o.name == name); }

    // The key that climbs to the next step, read from the path as the screen shows it.
    public string KeyToNextStep(bool right = true)
    {
        Vector3 cursor = GameObject.Find("PlayerPos").transform.position;
        GameObject next = Find<CubePathGenerator>().mCubePath.Where(c => c != null && c.CompareTag("Cube") && c.transform.position.y > cursor.y + 0.1f)
            .OrderBy(c => c.transform.position.y).First();
        bool toTheRight = next.transform.position.x > cursor.x;
        return toTheRight == right ? "key RightArrow" : "key LeftArrow";
    }

    // Jumps to the wrong side and skips the video offer to the result.
    public string LoseRun()
    {
        return Do(KeyToNextStep(false), "wait 1", "click ShowResult");
    }

    public string Climb(int steps)
    {
        string printed = "";
        for (int i = 0; i < steps; i++) printed += Do(KeyToNextStep(), "wait 0.2");
        return printed;
    }

    // The key that jumps into an obstacle beside the next step, after climbing to one.
    public string ClimbToObstacle()
    {
        for (int i = 0; i < 80; i++)
        {
            Vector3 c = GameObject.Find("PlayerPos").transform.position;
            foreach (GameObject o in GameObject.FindGameObjectsWithTag("Obstacle"))
            {
                Vector3 p = o.transform.position;
                if (Mathf.Abs(p.y - 1 - (c.y + 0.647f)) < 0.01f && Mathf.Abs(Mathf.Abs(p.x - c.x) - 0.539f) < 0.01f)
                    return p.x > c.x ? "key RightArrow" : "key LeftArrow";
            }
            Climb(1);
        }
        return null;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (server != null) server.Stop();
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
        Assert.DoesNotContain("[exception]", Log);
    }
}
