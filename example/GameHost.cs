using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The example host: it builds the menu and game scenes in code and plays the engine's part, turning
/// typed commands into button presses, triggers, collisions, key presses and time.
/// </summary>
public static class GameHost
{
    public const float FrameTime = 0.05f;

    static bool sceneLoaded;

    /// <summary>
    /// Starts the program on a fresh world: the data folder, the build type, then the menu scene.
    /// </summary>
    public static void Start(string dataFolder, bool debugBuild)
    {
        EngineLoop.Reset();
        Directory.CreateDirectory(dataFolder);
        Application.persistentDataPath = Path.GetFullPath(dataFolder);
        Debug.isDebugBuild = debugBuild;
        EngineLoop.BuildScene = name =>
        {
            sceneLoaded = true;
            if (name == "menu")
                MenuScene.Build();
            else if (name == "game")
                GameScene.Build();
            else
                Debug.LogError("No scene named " + name);
        };
        SceneManager.LoadScene("menu");
        EngineLoop.Frame(0f);
        EngineLoop.Frame(FrameTime);
        sceneLoaded = false;
    }

    /// <summary>
    /// Runs one command line and a frame after it; returns what the command prints.
    /// </summary>
    public static string Run(string line)
    {
        var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return "";
        string rest = line.Trim().Substring(parts[0].Length).Trim();
        string output = "";
        try
        {
            switch (parts[0])
            {
                case "click":
                    output = Click(rest);
                    break;
                case "enter":
                case "exit":
                    output = Trigger(parts, parts[0] == "enter");
                    break;
                case "hit":
                    output = Hit(parts);
                    break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true));
                    break;
                case "wait":
                    for (int frames = (int)Math.Round(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) / FrameTime); frames > 0; frames--)
                        EngineLoop.Frame(FrameTime);
                    break;
                case "show":
                    return Show();
                case "inspect":
                    return Inspect(rest);
                case "menu":
                    output = RunContextMenu(parts[1], rest.Substring(parts[1].Length).Trim());
                    break;
                case "event":
                    Find(parts[1]).SendMessage(parts[2], null);
                    break;
                default:
                    return "Unknown command: " + parts[0];
            }
        }
        catch (Exception e)
        {
            output = "Error: " + (e.InnerException ?? e).Message;
        }
        EngineLoop.Frame(FrameTime);
        // A scene loads at the end of a frame; one more frame runs its Starts.
        if (sceneLoaded)
        {
            sceneLoaded = false;
            EngineLoop.Frame(FrameTime);
        }
        return output;
    }

    /// <summary>
    /// The object at a path of names from a root of the loaded scenes, active or not.
    /// </summary>
    public static GameObject Find(string path)
    {
        var names = path.Split('/');
        var root = EngineLoop.Roots().LastOrDefault(go => Named(go.name, names[0]));
        if (root == null)
            throw new ArgumentException("No object at " + path);
        Transform t = root.transform;
        for (int i = 1; i < names.Length && t != null; i++)
        {
            Transform next = null;
            for (int c = 0; c < t.childCount; c++)
            {
                if (Named(t.GetChild(c).name, names[i]))
                    next = t.GetChild(c);
            }
            t = next;
        }
        if (t == null)
            throw new ArgumentException("No object at " + path);
        return t.gameObject;
    }

    /// <summary>
    /// A name matches as it is, or with the state that a Popup keeps in its name, as "Map [X] ".
    /// </summary>
    static bool Named(string name, string wanted)
    {
        return name == wanted || name.StartsWith(wanted + " [");
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    static string Click(string path)
    {
        var button = Find(path).GetComponent<Button>();
        if (button == null || !button.gameObject.activeInHierarchy || !button.enabled || !button.interactable)
            return "Not clickable: " + path;
        button.onClick.Invoke();
        return "";
    }

    static GameObject Player()
    {
        return GameManager.instance != null ? GameManager.instance.playerTransform.gameObject : null;
    }

    /// <summary>
    /// The player's car, or OTHER, drives into or out of the trigger at PATH, when both are active
    /// with an enabled collider.
    /// </summary>
    static string Trigger(string[] parts, bool enter)
    {
        var zone = Find(parts[1]);
        var other = parts.Length > 2 ? Find(parts[2]) : Player();
        if (!EngineLoop.Touch(zone.GetComponent<Collider>(), other.GetComponent<Collider>(), enter))
            return "No active trigger at " + parts[1] + " for " + other.name;
        if (enter)
            other.transform.position = zone.transform.position;
        return "";
    }

    /// <summary>
    /// A collision on PATH at a relative speed, with OTHER's collider; PATH's body is pushed back.
    /// </summary>
    static string Hit(string[] parts)
    {
        var target = Find(parts[1]);
        var speed = float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
        var other = parts.Length > 3 ? Find(parts[3]) : null;
        var relative = Vector3.forward * speed;
        var body = target.GetComponent<Rigidbody>();
        if (body != null && !body.isKinematic)
            body.velocity = body.velocity - relative;
        target.SendMessage("OnCollisionEnter", new Collision(other != null ? other.GetComponent<Collider>() : null, relative));
        if (other != null)
            other.SendMessage("OnCollisionEnter", new Collision(target.GetComponent<Collider>(), relative));
        return "";
    }

    /// <summary>
    /// The active texts and buttons on screen, by path.
    /// </summary>
    public static string Show()
    {
        var text = new StringBuilder();
        foreach (var root in EngineLoop.Roots().ToArray())
        {
            foreach (var component in root.GetComponentsInChildren<Component>())
            {
                string path = PathOf(component.transform);
                if (component is TextMesh mesh)
                    text.AppendLine(path + ": \"" + mesh.text + "\"");
                else if (component is Text label && label.enabled)
                    text.AppendLine(path + ": \"" + label.text.Replace("\n", "\\n") + "\"");
                else if (component is Button button && button.enabled)
                    text.AppendLine(path + ": [button" + (button.interactable ? "" : ", disabled") + "]");
            }
        }
        return text.ToString();
    }

    /// <summary>
    /// The components of one object and their field values, as the editor's inspector shows them.
    /// </summary>
    public static string Inspect(string path)
    {
        var go = Find(path);
        var text = new StringBuilder();
        text.AppendLine(go.name + " (active " + go.activeSelf + ", tag " + go.tag + ")");
        var t = go.transform;
        text.AppendLine("  Transform: position=" + t.position + " eulerAngles=" + t.eulerAngles + " localScale=" + t.localScale
            + (t is RectTransform rect ? " anchoredPosition=" + rect.anchoredPosition : ""));
        foreach (var component in go.GetComponents<Component>())
        {
            if (component is Transform)
                continue;
            text.AppendLine("  " + component.GetType().Name + (component is Behaviour b && !b.enabled ? " (disabled)" : "") + ":" + Fields(component));
        }
        if (t.childCount > 0)
            text.AppendLine("  children: " + string.Join(", ", Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).name)));
        return text.ToString();
    }

    /// <summary>
    /// The public and serialized fields of a component or asset, and the engine's settable properties.
    /// </summary>
    static string Fields(UnityEngine.Object target)
    {
        var text = new StringBuilder();
        for (var k = target.GetType(); k != typeof(Component) && k != typeof(Behaviour) && k != typeof(MonoBehaviour) && k != typeof(UnityEngine.Object); k = k.BaseType)
        {
            foreach (var field in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                    text.Append(" " + field.Name + "=" + Value(field.GetValue(target)));
            }
            foreach (var property in k.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                if (property.CanWrite && property.GetIndexParameters().Length == 0 && k.Assembly == typeof(Component).Assembly)
                    text.Append(" " + property.Name + "=" + Value(property.GetValue(target)));
            }
        }
        return text.ToString();
    }

    static string Value(object value)
    {
        if (value is Material material)
            return "{" + Fields(material).Trim() + "}";
        if (value is UnityEngine.Object o)
            return o == null ? "null" : o.name;
        if (value == null)
            return "null";
        if (value is string s)
            return "\"" + s + "\"";
        if (value is IDictionary map)
            return "{" + string.Join(", ", map.Keys.Cast<object>().Select(key => key + "=" + Value(map[key]))) + "}";
        if (value is IList list)
            return "[" + string.Join(", ", list.Cast<object>().Take(12).Select(Value)) + (list.Count > 12 ? ", ..." : "") + "]";
        if (value is float f)
            return f.ToString(System.Globalization.CultureInfo.InvariantCulture);
        return value.ToString();
    }

    /// <summary>
    /// Runs an editor context-menu command of PATH's components, by its menu name or method name.
    /// </summary>
    static string RunContextMenu(string path, string command)
    {
        foreach (var component in Find(path).GetComponents<MonoBehaviour>())
        {
            for (var k = component.GetType(); k != typeof(MonoBehaviour); k = k.BaseType)
            {
                foreach (var method in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var menu = method.GetCustomAttributesData().FirstOrDefault(a => a.AttributeType == typeof(ContextMenu));
                    if (menu != null && ((string)menu.ConstructorArguments[0].Value == command || method.Name == command))
                    {
                        method.Invoke(component, null);
                        return "";
                    }
                }
            }
        }
        return "No context menu " + command + " on " + path;
    }
}
