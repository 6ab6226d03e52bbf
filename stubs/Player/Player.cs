// Stand-in for the Unity player (Unity engine): loads SceneSplash, ends the splash as its animation would, lets
// Kiwi_Scene go on to the title and the lobby, then runs typed commands one a line, with frames at the fixed step.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Settings
{
    /// <summary>The build's bundle id (player settings); the title scene compares it with Kiwi_Common's.</summary>
    public const string BundleIdentifier = "com.example.idlerpg";

    /// <summary>The achievement ids configured for the game on the game service (Kiwi_Platform maps its kinds to them).</summary>
    public static readonly string[] AchievementIds = { "a1", "a2", "a3", "a4", "a5", "a6", "a7", "a8", "a9", "a10", "a11", "a12", "a13", "a14", "a15", "a16", "a17", "a18", "a19", "a20" };
}

public static class Player
{
    const int FramesAfterCommand = 5;
    static TextWriter output = Console.Out;

    public static void Main(string[] args)
    {
        Boot(Console.Out);
        string line;
        while (!EngineLoop.quitRequested && (line = Console.In.ReadLine()) != null)
            Execute(line);
    }

    /// <summary>Plays from SceneSplash until the lobby is loaded (or 30 seconds pass), then one more second, so the
    /// lobby's fade and its first server answers are done.</summary>
    public static void Boot(TextWriter writer)
    {
        output = writer;
        Application.bundleIdentifier = Settings.BundleIdentifier;
        UM_GameServiceManager.AchievementIds = Settings.AchievementIds;
        SceneManager.builder = SceneLoader.Build;
        SceneManager.LoadScene("SceneSplash");
        Frames(2);
        UnityEngine.Object.FindObjectOfType<SceneSplash>().FinishSplash();
        for (int i = 0; i < 30 * 60 && !EngineLoop.quitRequested; i++)
        {
            EngineLoop.Step();
            if (Kiwi_Scene.Instance != null && Kiwi_Scene.Instance.currentScene == Kiwi_Scene.SceneName.SceneLobby && Kiwi_Scene.Instance.isLoaded) break;
        }
        Frames((int)Math.Round(1f / EngineLoop.frameStep));
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count && !EngineLoop.quitRequested; i++) EngineLoop.Step();
    }

    /// <summary>Runs one typed command, then a few frames.</summary>
    public static void Execute(string line)
    {
        string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return;
        switch (parts[0])
        {
            case "click":
                GameObject button = FindActive(parts.Length > 1 ? parts[1] : "", go => go.GetComponent<UIEventListener>() != null && go.GetComponent<UIEventListener>().onClick != null);
                if (button != null) button.SendMessage("OnClick");
                break;
            case "type":
                GameObject field = FindActive(parts.Length > 1 ? parts[1] : "", go => go.GetComponent<UIInput>() != null);
                if (field != null) field.GetComponent<UIInput>().value = parts.Length > 2 ? parts[2] : "";
                break;
            case "back":
                Input.PressKey(KeyCode.Escape);
                break;
            case "wait":
                float seconds;
                if (parts.Length > 1 && float.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                    Frames((int)Math.Round(seconds / EngineLoop.frameStep));
                else output.WriteLine("error: wait needs seconds");
                return;
            case "show":
                Show();
                return;
            case "quit":
                Application.Quit();
                return;
            default:
                output.WriteLine("error: unknown command '" + parts[0] + "'");
                return;
        }
        Frames(FramesAfterCommand);
    }

    /// <summary>Finds the one active object NAME (or PARENT/NAME) that fits; prints an error when none or several do.</summary>
    static GameObject FindActive(string path, Func<GameObject, bool> fits)
    {
        string[] names = path.Split('/');
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject root in EngineLoop.Roots)
            foreach (Transform t in root.GetComponentsInChildren<Transform>(false))
                if (t.name == names[names.Length - 1] && fits(t.gameObject) && Matches(t, names)) found.Add(t.gameObject);
        if (found.Count == 1) return found[0];
        output.WriteLine(found.Count == 0 ? "error: no active '" + path + "'" : "error: '" + path + "' is ambiguous: " + string.Join(", ", found.Select(PathOf)));
        return null;
    }

    static bool Matches(Transform t, string[] names)
    {
        for (int i = names.Length - 2; i >= 0; i--)
        {
            t = t.parent;
            while (t != null && t.name != names[i]) t = t.parent;
            if (t == null) return false;
        }
        return true;
    }

    static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    /// <summary>Prints each active object that shows something, with the objects above it, indented by depth.</summary>
    static void Show()
    {
        foreach (GameObject root in EngineLoop.Roots) ShowTree(root, 0);
    }

    static bool ShowTree(GameObject go, int depth)
    {
        if (!go.activeInHierarchy) return false;
        string what = Describe(go);
        StringWriter below = new StringWriter();
        TextWriter saved = output;
        output = below;
        bool any = false;
        for (int i = 0; i < go.transform.childCount; i++) any |= ShowTree(go.transform.GetChild(i).gameObject, depth + 1);
        output = saved;
        if (what == null && !any) return false;
        output.WriteLine(new string(' ', depth * 2) + go.name + (what == null ? "" : " " + what));
        output.Write(below.ToString());
        return true;
    }

    static string Describe(GameObject go)
    {
        List<string> parts = new List<string>();
        UILabel label = go.GetComponent<UILabel>();
        if (label != null) parts.Add("\"" + label.text + "\"");
        UI2DSprite sprite = go.GetComponent<UI2DSprite>();
        if (sprite != null && sprite.sprite2D != null) parts.Add("[sprite " + sprite.sprite2D.name + "]");
        UIInput input = go.GetComponent<UIInput>();
        if (input != null) parts.Add("[input \"" + input.value + "\"]");
        UISlider slider = go.GetComponent<UISlider>();
        if (slider != null) parts.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, "[slider {0:0.00}]", slider.value));
        UIToggle toggle = go.GetComponent<UIToggle>();
        if (toggle != null) parts.Add("[toggle " + (toggle.value ? "on" : "off") + "]");
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener != null && listener.onClick != null) parts.Add("[button]");
        if (go.transform.childCount == 0 && go.GetComponents<Component>().Length == 1) parts.Add("[shown]");
        return parts.Count == 0 ? null : string.Join(" ", parts);
    }
}
