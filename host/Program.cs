// The start: the host's part for the first scene. It builds the login screen, runs the frame loop and feeds typed lines to the UI.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    const string Help = "Commands: type <object> <text> | click <object> | toggle <object> | key <KeyCode> | quit";

    public static void Main()
    {
        LoginScene.Build();
        Engine.Settle();
        Console.WriteLine(Help);
        Show();
        for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit";)
            if (Execute(line)) Show();
            else Console.WriteLine(Help);
    }

    /// <summary>Carries out one typed command, then lets the game and its requests run; false if the command is not understood.</summary>
    public static bool Execute(string line)
    {
        var words = line.Trim().Split(' ', 3);
        var target = words.Length > 1 ? Find(words[1]) : null;
        switch (words[0])
        {
            case "type" when target && target.GetComponent<TMP_InputField>():
                target.GetComponent<TMP_InputField>().text = words.Length > 2 ? words[2] : "";
                break;
            case "click" when target && target.GetComponent<IPointerClickHandler>() != null:
            case "toggle" when target && target.GetComponent<IPointerClickHandler>() != null:
                target.GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData(EventSystem.current));
                break;
            case "key" when words.Length > 1 && Enum.TryParse(words[1], out KeyCode key):
                Input.SetKey(key, true);
                Engine.Frame();
                Input.SetKey(key, false);
                break;
            default:
                return false;
        }
        Engine.Settle();
        return true;
    }

    /// <summary>An active object by name, else the clickable object beside an active text that reads so (a level's title).</summary>
    static GameObject Find(string name)
    {
        var found = GameObject.Find(name);
        if (found) return found;
        var label = UnityEngine.Object.FindObjectsOfType<TMP_Text>().FirstOrDefault(t => t.text == name);
        for (var t = label ? label.transform : null; t != null; t = t.parent)
            if (t.GetComponentInChildren<IPointerClickHandler>() is Component clickable) return clickable.gameObject;
        return null;
    }

    /// <summary>Prints the active UI: each panel under the canvas with its texts, fields, buttons and toggles.</summary>
    static void Show()
    {
        Console.WriteLine("---- scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        foreach (var canvas in UnityEngine.Object.FindObjectsOfType<Canvas>())
            foreach (Transform panel in canvas.transform)
                if (panel.gameObject.activeInHierarchy)
                {
                    Console.WriteLine("[" + panel.name + "]");
                    foreach (var t in panel.GetComponentsInChildren<Transform>().Where(t => t != panel))
                        if (Describe(t.gameObject) is string text) Console.WriteLine("  " + t.name + ": " + text);
                }
    }

    static string Describe(GameObject go)
    {
        if (go.GetComponent<TMP_InputField>() is TMP_InputField field)
            return "[" + (go.name == "Password" ? new string('*', field.text.Length) : field.text) + "]";
        if (go.GetComponent<Toggle>() is Toggle toggle) return toggle.isOn ? "(x)" : "( )";
        if (go.GetComponent<Button>() is Button button)
            return "<" + (go.GetComponentInChildren<TMP_Text>()?.text ?? go.name) + (button.interactable ? ">" : ", disabled>");
        if (go.GetComponent<TMP_Text>() is TMP_Text label && !go.transform.parent.GetComponent<Selectable>() && !go.transform.parent.GetComponent<TMP_InputField>())
            return label.text;
        return null;
    }
}
