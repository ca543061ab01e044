// The start: builds the login screen as its scene holds it, from the game's real classes with their fields wired.
using System.Collections.Generic;
using ralriro.belterio.login;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class LoginScene
{
    /// <summary>
    /// Each name becomes one level button's title and its server ID, in this order.
    /// </summary>
    static readonly string[] levels = { "Tutorial", "M1", "M2", "M3", "M4", "M5", "M6" };

    /// <summary>Creates the scene's objects; they wake when the scene root is activated at the end.</summary>
    public static LoginScreenManager Build()
    {
        // The EventSystem gives EventSystem.current, which Program uses to build pointer events
        // for clicks.
        new GameObject("EventSystem", typeof(EventSystem));
        new GameObject("ServerControl", typeof(ServerControl));
        new GameObject("GameStartupManager", typeof(GameStartupManager));
        var prefabs = new GameObject("Prefabs");
        // The Prefabs root stays inactive, so the level button template under it never shows or
        // wakes itself, and DontDestroyOnLoad keeps it across scene loads.
        prefabs.SetActive(false);
        Object.DontDestroyOnLoad(prefabs);

        var canvas = new GameObject("Canvas", typeof(Canvas));
        // The canvas stays inactive while it is built, so no component under it wakes before Set
        // has filled its fields by name.
        canvas.SetActive(false);
        var form = Make<AuthorizationForm>("LoginForm", canvas);
        form.Set("usernameField", Field("Email", form)).Set("passwordField", Field("Password", form))
            .Set("signInButton", MakeButton("SignIn", form)).Set("signUpButton", MakeButton("SignUp", form)).Set("exitButton", MakeButton("Exit", form))
            .Set("rememberMeToggle", Make<Toggle>("RememberMe", form)).Set("resetProgressToggle", Make<Toggle>("ResetProgress", form, false));

        // The naming, error and level panels start hidden, so only the login form shows at first.
        var naming = Make<CharacterNamingPanel>("NamingPanel", canvas, false);
        naming.Set("nameField", Field("CharacterName", naming)).Set("confirmButton", MakeButton("Confirm", naming));

        var error = Make<LogInErrorPanel>("ErrorPanel", canvas, false);
        // The error panel's basePanel is the panel's own object.
        error.Set("basePanel", error.gameObject).Set("header", Text("Header", error)).Set("main", Text("Message", error)).Set("okButton", MakeButton("OK", error));

        var levelButton = Make<LevelButtonUI>("LevelButton", prefabs);
        levelButton.Set("title", Text("Title", levelButton)).Set("image", Make<Image>("Image", levelButton));
        var play = MakeButton("Button", levelButton);
        // buttonText is the label MakeButton put under the play button; the true argument finds it
        // even while inactive.
        levelButton.Set("button", play).Set("buttonText", play.GetComponentInChildren<TextMeshProUGUI>(true));
        var menu = Make<LevelMenuUI>("LevelMenu", canvas, false);
        var elements = new List<LevelMenuUI.ButtonElements>();
        foreach (var level in levels) elements.Add(new LevelMenuUI.ButtonElements { Title = level, ServerID = level });
        menu.Set("levelButtonPrefab", levelButton).Set("contentLayout", Make<RectTransform>("Levels", menu).gameObject).Set("buttonElements", elements);

        // The loader is its own inactive canvas outside the login canvas, so activating the login
        // canvas leaves it hidden.
        var loader = new GameObject("LevelLoader", typeof(Canvas));
        loader.SetActive(false);
        Text("Loading...", loader.GetComponent<Canvas>());
        // The manager sits on the canvas root, so it wakes in the same activation as its panels.
        var manager = canvas.AddComponent<LoginScreenManager>();
        manager.Set("loginForm", form).Set("characterNamingPanel", naming).Set("loginErrorPanel", error)
            .Set("levelMenuPanel", menu).Set("levelLoader", loader);
        // One activation wakes the whole login canvas, with every field already wired.
        canvas.SetActive(true);
        return manager;
    }

    static T Make<T>(string name, Component parent, bool active = true) where T : Component => Make<T>(name, parent.gameObject, active);

    static T Make<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        // False keeps the new object's local values instead of its world placement.
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        // The component is added after the active state is set, so under an inactive parent it
        // does not wake yet.
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The object is named after its text, so a lookup by either finds the same label.
    /// </summary>
    static TextMeshProUGUI Text(string text, Component parent)
    {
        var label = Make<TextMeshProUGUI>(text, parent);
        label.text = text;
        return label;
    }

    static TMP_InputField Field(string name, Component parent)
    {
        var field = Make<TMP_InputField>(name, parent);
        Text(name, field);
        return field;
    }

    static Button MakeButton(string name, Component parent)
    {
        var image = Make<Image>(name, parent);
        // Wires the Image as the button's target graphic through its field name.
        var button = image.gameObject.AddComponent<Button>().Set("m_TargetGraphic", image);
        Text(name, button);
        return button;
    }
}
