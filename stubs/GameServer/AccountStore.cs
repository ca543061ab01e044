// Stand-in for the game's server: accounts, tokens and saved game data in a plain JSON file (plain-text passwords: a local development stand-in).
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace GameServer;

/// <summary>A list of {email, password, devMode, subscriptions, token, data, exercises}; one lock; each change rewrites the file.</summary>
internal class AccountStore(string file)
{
    private readonly object gate = new();
    private JsonArray accounts = new();

    public void Load() { lock (gate) accounts = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsArray() : new(); }

    /// <summary>Checks the credentials and replaces the token with a fresh one; bad credentials answer 400 "Login failed" (401 Unauthorized is for tokens).</summary>
    public string SignIn(string email, string password)
    {
        lock (gate)
        {
            var a = Find(x => string.Equals((string)x["email"], email, StringComparison.OrdinalIgnoreCase))
                ?? throw new HttpError(400, "No account uses this e-mail address.", "Login failed");
            if ((string)a["password"] != password) throw new HttpError(400, "Wrong password.", "Login failed");
            a["token"] = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(16));
            Save();
            return Answer(a);
        }
    }

    public string Get(string token) { lock (gate) return Answer(ByToken(token)); }

    public void Put(string token, string body) { lock (gate) { ByToken(token)["data"] = Server.ParseObject(body); Save(); } }

    /// <summary>Appends {id, event, rating (finish only), time} to the account's "exercises" list.</summary>
    public void AddExercise(string token, string exerciseEvent, string body)
    {
        lock (gate)
        {
            var a = ByToken(token);
            var o = Server.ParseObject(body);
            var entry = new JsonObject { ["id"] = (string)o["exerciseID"], ["event"] = exerciseEvent, ["time"] = DateTime.UtcNow.ToString("o") };
            if (exerciseEvent == "finish") entry["rating"] = (int?)o["rating"] ?? 0;
            (a["exercises"] ??= new JsonArray()).AsArray().Add(entry);
            Save();
        }
    }

    private JsonObject Find(Func<JsonObject, bool> match) => accounts.OfType<JsonObject>().FirstOrDefault(match);

    private JsonObject ByToken(string token) => string.IsNullOrEmpty(token)
        ? throw new HttpError(401, "Missing access token. Please sign in.")
        : Find(x => (string)x["token"] == token) ?? throw new HttpError(401, "Unknown or expired access token. Please sign in again.");

    /// <summary>The LoginResponse the client parses.</summary>
    private static string Answer(JsonObject a) => new JsonObject
    {
        ["access_token"] = (string)a["token"],
        ["devMode"] = (bool?)a["devMode"] ?? false,
        ["data"] = new JsonObject { ["json"] = a["data"]?.DeepClone(), ["subscriptions"] = a["subscriptions"]?.DeepClone() ?? new JsonArray() },
    }.ToJsonString();

    private void Save()
    {
        File.WriteAllText(file + ".tmp", accounts.ToJsonString(new() { WriteIndented = true }));
        File.Move(file + ".tmp", file, true);
    }
}
