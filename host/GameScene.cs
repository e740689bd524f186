using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the Unity player's part: builds the objects the game's scene holds (Scene.json), runs
/// frames and feeds the player's input. The host program and the tests start the game here.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Starts the game over on the save folder dataDir, as a fresh launch of the app; with robot,
    /// the runner also holds RobotSetup, the bot that plays the runs.
    /// </summary>
    public static void Start(string dataDir, bool robot = false)
    {
        EngineLoop.Reset();
        ResetStatics();
        Application.persistentDataPath = dataDir;
        JsonNode scene = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Scene.json")));
        if (robot)
        {
            foreach (JsonNode o in scene["objects"].AsArray())
            {
                if ((string)o["name"] == "Player")
                {
                    o["components"].AsArray().Add(new JsonObject { ["type"] = "RobotSetup" });
                }
            }
        }
        EngineLoop.LoadScene(scene.ToJsonString());
    }

    /// <summary>A new launch starts with no static state left from the one before, as a new process would.</summary>
    static void ResetStatics()
    {
        Assembly game = typeof(UIManager).Assembly;
        foreach (Type t in game.GetTypes())
        {
            if (t.ContainsGenericParameters)
            {
                continue;
            }
            for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
            {
                if (b.IsGenericType && !b.ContainsGenericParameters)
                {
                    ClearStatics(b);
                }
            }
            if (t.Namespace == null)
            {
                ClearStatics(t);
            }
        }
    }

    static void ClearStatics(Type t)
    {
        foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (f.IsLiteral || f.IsInitOnly)
            {
                continue;
            }
            Type ft = f.FieldType;
            if (typeof(UnityEngine.Object).IsAssignableFrom(ft) || typeof(Delegate).IsAssignableFrom(ft) || ft == t.GetGenericArguments().FirstOrNull())
            {
                f.SetValue(null, null);
            }
        }
    }

    static Type FirstOrNull(this Type[] types)
    {
        return types.Length > 0 ? types[0] : null;
    }

    public static void RunFrames(int count)
    {
        EngineLoop.RunFrames(count);
    }

    /// <summary>
    /// Clicks the active object of that name or path ("NAME#2": the second of that name, in
    /// hierarchy order); false when there is none.
    /// </summary>
    public static bool Click(string nameOrPath)
    {
        GameObject target = Find(nameOrPath);
        if (target == null || !EventSystem.Click(target))
        {
            return false;
        }
        EngineLoop.RunFrame();
        return true;
    }

    static GameObject Find(string nameOrPath)
    {
        int hash = nameOrPath.LastIndexOf('#');
        if (hash < 0 || !int.TryParse(nameOrPath.Substring(hash + 1), out int index))
        {
            return GameObject.Find(nameOrPath);
        }
        string path = nameOrPath.Substring(0, hash);
        string name = path.Substring(path.LastIndexOf('/') + 1);
        List<GameObject> matches = new List<GameObject>();
        foreach (Transform canvas in UIManager.Instance.canvasList)
        {
            Collect(canvas, path, name, matches);
        }
        return index >= 1 && index <= matches.Count ? matches[index - 1] : null;
    }

    static void Collect(Transform t, string path, string name, List<GameObject> matches)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        if (t.name == name && (path == name || HierarchyPath(t).EndsWith("/" + path)))
        {
            matches.Add(t.gameObject);
        }
        foreach (Transform child in t)
        {
            Collect(child, path, name, matches);
        }
    }

    static string HierarchyPath(Transform t)
    {
        return t.parent == null ? t.name : HierarchyPath(t.parent) + "/" + t.name;
    }

    public static bool Key(string key)
    {
        if (!Enum.TryParse(key, true, out KeyCode code))
        {
            return false;
        }
        Input.PressKey(code);
        EngineLoop.RunFrame();
        return true;
    }

    /// <summary>A finger drawn 400 pixels across the screen's centre, over three frames.</summary>
    public static bool Swipe(string direction)
    {
        Vector2 delta;
        switch (direction)
        {
            case "left": delta = new Vector2(-400f, 0f); break;
            case "right": delta = new Vector2(400f, 0f); break;
            case "up": delta = new Vector2(0f, 400f); break;
            case "down": delta = new Vector2(0f, -400f); break;
            default: return false;
        }
        Vector2 start = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
        Vector2 end = new Vector2(start.x + delta.x, start.y + delta.y);
        GameObject under = TopPanel();
        Input.QueuePointer(start, true);
        EngineLoop.RunFrame();
        if (under != null)
        {
            EventSystem.Press(under);
        }
        Input.QueuePointer(end, true);
        EngineLoop.RunFrame();
        Input.QueuePointer(end, false);
        EngineLoop.RunFrame();
        EventSystem.Release();
        return true;
    }

    /// <summary>
    /// The UI under the finger: the last active panel of the top-most canvas that shows one; the
    /// counts bar (PropertyDisplayPanel) lies along the top edge, never under the screen's centre.
    /// </summary>
    static GameObject TopPanel()
    {
        if (UIManager.Instance == null)
        {
            return null;
        }
        UIManager.CanvasType[] topDown = { UIManager.CanvasType.WaitForCanvas, UIManager.CanvasType.LoadingCanvas, UIManager.CanvasType.FifthCanvas, UIManager.CanvasType.FourthCanvas, UIManager.CanvasType.ThirdCanvas, UIManager.CanvasType.SecondCanvas, UIManager.CanvasType.FirstCanvas };
        foreach (UIManager.CanvasType type in topDown)
        {
            Transform canvas = UIManager.Instance.canvasList[(int)type];
            for (int i = canvas.childCount - 1; i >= 0; i--)
            {
                GameObject panel = canvas.GetChild(i).gameObject;
                if (panel.activeInHierarchy && panel.GetComponent<PanelBase>() != null && panel.GetComponent<PropertyDisplayPanel>() == null)
                {
                    return panel;
                }
            }
        }
        return null;
    }

    public static bool Type(string name, string text)
    {
        GameObject target = Find(name);
        InputField field = target != null ? target.GetComponent<InputField>() : null;
        if (field == null)
        {
            return false;
        }
        field.text = text;
        return true;
    }

    /// <summary>
    /// The active panels of each canvas, with the text of their active Text components and the
    /// buttons and toggles in them, indented by hierarchy.
    /// </summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        if (UIManager.Instance == null)
        {
            return sb.ToString();
        }
        foreach (Transform canvas in UIManager.Instance.canvasList)
        {
            foreach (Transform panel in canvas)
            {
                if (!panel.gameObject.activeInHierarchy)
                {
                    continue;
                }
                StringBuilder inner = new StringBuilder();
                foreach (Transform child in panel)
                {
                    Describe(child, 1, inner);
                }
                if (inner.Length > 0 || panel.GetComponent<PanelBase>() != null)
                {
                    sb.AppendLine(panel.name);
                    sb.Append(inner);
                }
            }
        }
        return sb.ToString();
    }

    static bool Describe(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return false;
        }
        string indent = new string(' ', depth * 2);
        Text text = t.GetComponent<Text>();
        Toggle toggle = t.GetComponent<Toggle>();
        string line = null;
        if (text != null && text.enabled && text.text.Length > 0)
        {
            line = indent + t.name + ": " + text.text.Replace("\n", " ");
        }
        else if (toggle != null)
        {
            line = indent + "[" + t.name + "] " + (toggle.isOn ? "on" : "off");
        }
        else if (t.GetComponent<Button>() != null)
        {
            line = indent + "[" + t.name + "]";
        }
        StringBuilder inner = new StringBuilder();
        bool any = false;
        foreach (Transform child in t)
        {
            any |= Describe(child, depth + 1, inner);
        }
        if (line == null && !any)
        {
            return false;
        }
        sb.AppendLine(line ?? indent + t.name);
        sb.Append(inner);
        return true;
    }
}
