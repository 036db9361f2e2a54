// Stand-in for the game's ranking server (player_entry.php, player_data.php, ranking_data.php), a
// game's server: it listens on 127.0.0.1 and keeps the times that players post in memory.
// Times are hundredths of a second, lower is better, 99999 means no time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Web;

/// <summary>
/// Serves form posts on a free loopback port under one lock: player_entry gives a new 12-character
/// id, player_data stores four stage times and returns their ranks (0 for 99999), ranking_data
/// returns each stage's ten best, padded with 99999, and other paths get 404.
/// </summary>
public class RankingServer : IDisposable
{
    static readonly string[] Stages = { "stage1", "stage2", "stage3", "stageA" };
    readonly HttpListener listener = new();
    readonly Dictionary<string, int[]> players = new();
    public string Url { get; }

    public RankingServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        listener.Prefixes.Add(Url);
        listener.Start();
        listener.BeginGetContext(Serve, null);
    }

    void Serve(IAsyncResult result)
    {
        HttpListenerContext context;
        try { context = listener.EndGetContext(result); listener.BeginGetContext(Serve, null); }
        catch (Exception) { return; }
        var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
        string answer;
        lock (players) { answer = Answer(context.Request.Url.AbsolutePath, form); }
        if (answer == null) { context.Response.StatusCode = 404; }
        else { context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer)); }
        context.Response.Close();
    }

    string Answer(string path, System.Collections.Specialized.NameValueCollection form)
    {
        if (path.EndsWith("/player_entry.php"))
        {
            var id = Guid.NewGuid().ToString("N").Substring(0, 12);
            players[id] = new[] { 99999, 99999, 99999, 99999 };
            return Json("USERID", new[] { id });
        }
        if (path.EndsWith("/player_data.php"))
        {
            var times = players[form["id"]] = Stages.Select(s => int.Parse(form[s])).ToArray();
            return Json("RANK", times.Select((t, i) => t == 99999 ? 0 : 1 + players.Count(p => p.Key != form["id"] && p.Value[i] < t)));
        }
        if (path.EndsWith("/ranking_data.php"))
        {
            return Json("SCORE", Enumerable.Range(0, 4).SelectMany(i =>
                players.Values.Select(p => p[i]).Where(t => t != 99999).OrderBy(t => t).Concat(Enumerable.Repeat(99999, 10)).Take(10)));
        }
        return null;
    }

    static string Json<T>(string field, IEnumerable<T> values) =>
        JsonSerializer.Serialize(values.Select(v => new Dictionary<string, string> { [field] = v.ToString() }));

    public void Dispose() => listener.Close();
}
