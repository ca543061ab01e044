/*
 * Drives the login flow against a locally started test server, through scene commands given to Do.
 * SignIn starts the server once per test, builds the login scene only when its form is missing,
 * and fills in and submits the form. SignInAndName then names the character. Other tests cover
 * stored-login restore, auto sign-in, the level menu, links, saving after signals, request
 * callbacks, token saving, the name label and DTO byte conversion. SavedAccounts reads
 * accounts.json under dataPath so tests can check what was saved.
 */
using System.IO;
using System.Linq;
using ralriro.belterio.DTOs;
using ralriro.belterio.login;
using ralriro.belterio.managers;
using UnityEngine;
using Xunit;

public class LoginTests : World
{
    GameServer.Server server;

    string SavedAccounts => File.ReadAllText(Path.Combine(dataPath, "accounts.json"));

    void SignIn(string email, string password)
    {
        // ??= starts the server only on the first call, and later calls reuse it.
        server ??= StartServer();
        // A second sign-in in the same test reuses the form that is already built.
        if (!GameObject.Find("LoginForm")) LoginScene.Build();
        Engine.Settle();
        Do("toggle RememberMe");
        Do("type Email " + email);
        Do("type Password " + password);
        Do("click SignIn");
    }

    void SignInAndName(string name = "Robin")
    {
        SignIn("player@example.com", "password123");
        Do("type CharacterName " + name);
        Do("click Confirm");
    }

    [Fact] // J01
    public void BootRestoresTheStoredLoginAndTakesTheClientsServer()
    {
        StartServer();
        PlayerPrefs.SetString("access-token", "abc");
        PlayerPrefs.SetInt("userID", 7);
        // Of two ServerControl components, the first stays as the instance and the second is
        // removed. The stored user ID and token are read from PlayerPrefs.
        var first = Make<ServerControl>();
        Make<ServerControl>();
        Engine.Frame();
        Assert.Same(first, ServerControl.instance);
        Assert.Single(Object.FindObjectsOfType<ServerControl>());
        Assert.Equal((7, "abc"), (ServerControl.UserID, ServerControl.AccessToken));
        Assert.Equal(ServerControl.BaseDomain + "/api", ServerControl.BaseURL);
        Assert.StartsWith("http://127.0.0.1:", ServerControl.BaseDomain);
    }

    [Fact] // J02
    public void WrongPasswordShowsTheErrorPanelAndTheRightOneSignsIn()
    {
        SignIn("player@example.com", "wrongpass1");
        Assert.Equal(("Login failed", "Wrong password."), (TextOf("Header"), TextOf("Message")));
        Do("click OK");
        Assert.True(GameObject.Find("LoginForm"));
        Do("type Password password123");
        Do("click SignIn");
        Assert.False(string.IsNullOrEmpty(ServerControl.AccessToken));
        Assert.Equal("player@example.com", PlayerPrefs.GetString("CachedUsername"));
        Assert.True(GameObject.Find("NamingPanel"));
        // Both an HTML gateway page and an empty body show the "Server Error" header.
        foreach (var body in new[] { "<html><title>502 Bad Gateway</title></html>", "" })
        {
            ServerControl.handler.OnRequestFailed(body);
            Assert.Equal("Server Error", TextOf("Header"));
            Do("click OK");
        }
    }

    [Fact] // J03
    public void AutoSignInUsesTheStoredTokenAndEditingAFieldDropsIt()
    {
        SignInAndName();
        var token = ServerControl.AccessToken;
        // After a reset, the AutoSignInKey flag makes the next build reuse the stored token and go
        // straight to the level menu. The flag is cleared afterwards, so the following build shows
        // the form.
        Engine.Reset();
        PlayerPrefs.SetString(LoginHelper.AutoSignInKey, "TRUE");
        LoginScene.Build();
        Engine.Settle();
        Assert.Equal(token, ServerControl.AccessToken);
        Assert.True(GameObject.Find("LevelMenu"));
        Assert.False(PlayerPrefs.GetString(LoginHelper.AutoSignInKey) == "TRUE");
        Engine.Reset();
        LoginScene.Build();
        Engine.Settle();
        // Editing a field drops the stored token.
        Do("type Email other@example.com");
        Assert.Null(ServerControl.AccessToken);
    }

    [Fact] // J04
    public void NamingTheCharacterUploadsTheNameAndOpensTheLevelMenu()
    {
        SignInAndName("Robin");
        Assert.Contains("Robin", SavedAccounts);
        Assert.False(GameObject.Find("NamingPanel"));
        Assert.Equal(7, Object.FindObjectsOfType<LevelButtonUI>().Length);
    }

    [Fact] // J05
    public void LevelMenuChecksPrerequisitesAndSendsUnownedLevelsToSubscribe()
    {
        server = StartServer("M1");
        SignInAndName();
        Do("click M1");
        Assert.Equal("Tutorial First!", TextOf("Header"));
        Do("click OK");
        // A level that is not owned opens the server's subscribe page and closes the menu.
        Do("click M2");
        Assert.Equal(ServerControl.BaseDomain + "/subscribe", Application.lastOpenedURL);
        Assert.False(GameObject.Find("LevelMenu"));
    }

    [Fact] // J07
    public void LinksOpenTheServersPagesAndExitQuits()
    {
        StartServer();
        LoginScene.Build();
        Do("click SignUp");
        Assert.Equal(ServerControl.BaseDomain + "/signup", Application.lastOpenedURL);
        var link = Make<TMPLinkOpener>(active: false);
        link.GetComponent<TMPro.TMP_Text>().text = "See <link=\"docs/help\">Help</link>";
        link.gameObject.SetActive(true);
        // Clicking at x 30 hits the link text, which opens BaseDomain joined with the link ID.
        link.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null) { position = new Vector2(30, 0) });
        Assert.Equal(ServerControl.BaseDomain + "/docs/help", Application.lastOpenedURL);
        Do("click Exit");
        Assert.True(Application.quitRequested);
    }

    [Fact] // J08
    public void AfterSignInEverySignalSavesTheGameOneFrameLater()
    {
        SignInAndName();
        Do("click Tutorial");
        Assert.True(SaveLoadManager.data.gameSessionDatas.Exists(s => s.sessionName == "Tutorial"));
        SaveLoadManager.data.characterData.Keys.Add("saved-by-signal");
        // The save does not happen while the signal is being dispatched. It happens on a later
        // frame.
        SignalControl.GameSignal.Dispatch("teleported");
        Assert.DoesNotContain("saved-by-signal", SavedAccounts);
        Engine.Settle();
        Assert.Contains("saved-by-signal", SavedAccounts);
    }

    [Fact] // J09
    public void RequestsReportAnswersAndFailuresThroughTheHandler()
    {
        SignInAndName();
        string failed = null, answered = null;
        var handler = ServerControl.handler;
        handler.OnRequestFailed += body => failed = body;
        handler.OnAnswerReceived += body => answered = body;
        byte[] received = null;
        // The callback gets the raw bytes, which deserialise to a LoginResponse that holds the
        // character name. The handler's answer event sees the same body.
        ServerControl.instance.GETGameData(bytes => received = bytes);
        Engine.Settle();
        Assert.Equal("Robin", received.ToObject<LoginResponse>().data.json.characterData.PlayerName);
        Assert.Contains("Robin", answered);
        // A bad token makes the handler raise OnRequestFailed with a body that contains
        // Unauthorized.
        handler.GET(handler.URL("/data?access-token=nope"));
        Engine.Settle();
        Assert.Contains("Unauthorized", failed);
    }

    [Fact] // J11
    public void TokensAreKeptInTheCharacterDataAndSaved()
    {
        SignInAndName();
        Do("click Tutorial");
        ServerSimulator.tokenAmount += 3;
        SaveLoadManager.SaveGame();
        Engine.Settle();
        // The pattern allows an optional space after the colon in the saved JSON.
        Assert.Matches("\"TokenAmount\": ?3", SavedAccounts);
    }

    [Fact] // J41
    public void NameLabelShowsThePlayerNameOrHero()
    {
        var label = Make<TMPro.TextMeshProUGUI>();
        var panel = Make<PlayerNamePanel>(active: false).Set("usernameText", label);
        panel.gameObject.SetActive(true);
        Engine.Frame();
        // With no player name loaded, the label shows "Hero".
        Assert.Equal("Hero", label.text);
        SaveLoadManager.LoadGame(new GameData { characterData = { PlayerName = "Robin" } });
        Make<PlayerNamePanel>(active: false).Set("usernameText", label).gameObject.SetActive(true);
        Engine.Frame();
        Assert.Equal("Robin", label.text);
    }

    [Fact] // J100
    public void DtosTravelAsUtf8JsonAndArraysGrowByAppend()
    {
        var bytes = new LoginData("ana@example.com", "pässword").ToBytes();
        // Fields are serialised in the order username, password, and the non-ASCII character
        // survives the round trip.
        Assert.Equal("{\"username\":\"ana@example.com\",\"password\":\"pässword\"}", bytes.ToJson());
        Assert.Equal("pässword", bytes.ToObject<LoginData>().password);
        // Append returns an array with the item added at the end, and a null array counts as
        // empty.
        Assert.Equal(new[] { 1, 2 }, new[] { 1 }.Append(2));
        Assert.Equal(new[] { 3 }, ((int[])null).Append(3));
    }
}
