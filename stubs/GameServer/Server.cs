// Stand-in for the game's server: sign-in, saved game data, exercise reports and asset files over HTTP, on 127.0.0.1 only.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer;

/// <summary>POST /api/signin, GET and PUT /api/data?access-token=T, POST /api/exercises/start|finish|reload?access-token=T, GET /api/assets/&lt;file&gt;; on background threads.</summary>
public class Server(string dataFile, string assetsFolder)
{
    private readonly AccountStore store = new(Path.GetFullPath(dataFile));
    private readonly string assets = Path.TrimEndingDirectorySeparator(Path.GetFullPath(assetsFolder));
    private HttpListener listener;

    public int Port { get; private set; }

    /// <summary>Re-reads the data file and listens; port 0 picks a free port.</summary>
    public void Start(int port)
    {
        store.Load();
        if (port == 0) { var p = new TcpListener(IPAddress.Loopback, 0); p.Start(); port = ((IPEndPoint)p.LocalEndpoint).Port; p.Stop(); }
        var l = listener = new HttpListener();
        l.Prefixes.Add($"http://127.0.0.1:{port}/");
        l.Start();
        Port = port;
        new Thread(() => { while (l.IsListening) try { var c = l.GetContext(); ThreadPool.QueueUserWorkItem(_ => Handle(c)); } catch (Exception) { } }) { IsBackground = true }.Start();
    }

    public void Stop() => listener?.Close();

    internal static JsonObject ParseObject(string text) => JsonNode.Parse(text) as JsonObject ?? throw new HttpError(400, "The body must be a JSON object.");

    private void Handle(HttpListenerContext c)
    {
        var res = c.Response;
        byte[] body;
        try
        {
            res.ContentType = "application/json";
            try { body = Route(c.Request, res); }
            catch (Exception e)
            {
                var err = e as HttpError ?? new HttpError(e is JsonException or InvalidOperationException or ArgumentException ? 400 : 500, e.Message);
                res.StatusCode = err.Status;
                body = JsonSerializer.SerializeToUtf8Bytes(new { name = err.Name, message = err.Message });
            }
            res.Close(body, false);
        }
        catch (Exception) { }
    }

    private byte[] Route(HttpListenerRequest req, HttpListenerResponse res)
    {
        string m = req.HttpMethod, path = Uri.UnescapeDataString(req.Url.AbsolutePath), token = req.QueryString["access-token"],
            text = m is "POST" or "PUT" ? new StreamReader(req.InputStream).ReadToEnd() : null;
        if (m == "GET" && path.StartsWith("/api/assets/"))
        {
            string full = Path.GetFullPath(Path.Join(assets, path[12..]));
            if (!full.StartsWith(assets + Path.DirectorySeparatorChar) || !File.Exists(full))
                throw new HttpError(404, "No such asset: " + path[12..]);
            res.ContentType = "application/octet-stream";
            return File.ReadAllBytes(full);
        }
        if (m == "POST" && path == "/api/signin")
        {
            var o = ParseObject(text);
            string Field(string name) => (string)o[name] ?? throw new HttpError(400, "The body needs username and password.");
            text = store.SignIn(Field("username"), Field("password"));
        }
        else if (m == "GET" && path == "/api/data") text = store.Get(token);
        else if (m == "PUT" && path == "/api/data")
        {
            store.Put(token, text);
            text = "{\"saved\":true}";
        }
        else if (m == "POST" && path.StartsWith("/api/exercises/") && path[15..] is "start" or "finish" or "reload")
        {
            store.AddExercise(token, path[15..], text);
            text = "{\"saved\":true}";
        }
        else throw new HttpError(404, $"No route for {m} {path}.");
        return System.Text.Encoding.UTF8.GetBytes(text);
    }
}

/// <summary>An error answer: its status, and the ErrorResponse name the client shows (by default the status's own name).</summary>
internal class HttpError(int status, string message, string name = null) : Exception(message)
{
    public int Status => status;
    public string Name => name ?? status switch { 400 => "BadRequest", 401 => "Unauthorized", 404 => "NotFound", _ => "InternalServerError" };
}
