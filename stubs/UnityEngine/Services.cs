// Stand-in for the Unity engine (UnityEngine): Time, Input, Debug, Application, PlayerPrefs, JsonUtility.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine;

/// <summary>Frame time, moved on by EngineLoop.Frame.</summary>
public static class Time
{
    public static float deltaTime { get; private set; }
    public static float unscaledDeltaTime { get; private set; }
    public static float time { get; private set; }
    public static float timeScale { get; set; } = 1f;

    internal static void Advance(float dt)
    {
        unscaledDeltaTime = dt;
        deltaTime = dt * timeScale;
        time += deltaTime;
    }

    internal static void Reset()
    {
        deltaTime = unscaledDeltaTime = time = 0;
        timeScale = 1;
    }
}

/// <summary>Keys.</summary>
public enum KeyCode
{
    None = 0,
    Tab = 9,
    Return = 13,
    Escape = 27,
    Space = 32,
    Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
}

/// <summary>Keyboard input pressed by the host.</summary>
public static class Input
{
    internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

    /// <summary>True during the frame after the host pressed the key.</summary>
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);

    /// <summary>Host's: presses a key for the next frame.</summary>
    public static void PressKey(KeyCode key) => down.Add(key);
}

/// <summary>Logging to the console.</summary>
public static class Debug
{
    /// <summary>Host's setter; false by default.</summary>
    public static bool isDebugBuild { get; set; }

    static string Text(object o) => o == null ? "Null" : o.ToString();

    /// <summary>
    /// Messages go to standard output here, where Unity writes them to its own log; LogError only
    /// adds an "Error: " prefix.
    /// </summary>
    public static void Log(object message) => Console.Out.WriteLine(Text(message));
    public static void LogError(object message) => Console.Out.WriteLine("Error: " + Text(message));
    public static void LogFormat(string format, params object[] args) => Log(string.Format(CultureInfo.InvariantCulture, format, args));
    public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(CultureInfo.InvariantCulture, format, args));

    /// <summary>Prints the (inner) exception's message and where it was thrown.</summary>
    public static void LogException(Exception exception)
    {
        // Unlike Unity, which logs the exception as given with its full stack trace, this stub
        // unwraps reflection wrappers and prints only the message and the first stack line.
        while (exception is TargetInvocationException && exception.InnerException != null)
        {
            exception = exception.InnerException;
        }
        string where = (exception.StackTrace ?? "").Trim().Split('\n')[0].Trim();
        Console.Out.WriteLine("Exception: " + exception.Message + (where.Length > 0 ? Environment.NewLine + "  " + where : ""));
    }
}

/// <summary>Application paths and links.</summary>
public static class Application
{
    static string dataPath;

    /// <summary>Host's setter; the current directory by default.</summary>
    public static string persistentDataPath
    {
        // This can be set and falls back to the current directory here, unlike Unity, where the
        // property is read-only and points at a folder of the app.
        get => dataPath ?? Directory.GetCurrentDirectory();
        set => dataPath = value;
    }

    /// <summary>Host's setter.</summary>
    public static string identifier { get; set; } = "com.DefaultCompany.TruckGame";

    /// <summary>
    /// Only prints the address, where Unity opens it.
    /// </summary>
    public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);
}

/// <summary>Int settings kept in memory and in PlayerPrefs.json in the data folder.</summary>
public static class PlayerPrefs
{
    internal static Dictionary<string, int> cache;

    static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

    static Dictionary<string, int> Data => cache ??= File.Exists(FilePath)
        ? JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, int>()
        : new Dictionary<string, int>();

    public static bool HasKey(string key) => Data.ContainsKey(key);
    public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out int v) ? v : defaultValue;
    public static void SetInt(string key, int value) => Data[key] = value;

    public static void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data));
    }

    /// <summary>Clears every key and deletes the file at once.</summary>
    public static void DeleteAll()
    {
        cache = new Dictionary<string, int>();
        if (File.Exists(FilePath))
        {
            File.Delete(FilePath);
        }
    }
}

/// <summary>JSON of public and [SerializeField] fields (never properties), as Unity writes it.</summary>
public static class JsonUtility
{
    sealed class FieldsOnly : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type type) => type
            .GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
                && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !typeof(Object).IsAssignableFrom(f.FieldType))
            .Cast<MemberInfo>().ToList();

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty p = base.CreateProperty(member, memberSerialization);
            p.Readable = p.Writable = true;
            return p;
        }

        protected override JsonObjectContract CreateObjectContract(Type type)
        {
            JsonObjectContract c = base.CreateObjectContract(type);
            if (!type.IsValueType && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(type);
            }
            return c;
        }
    }

    static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

    public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
    public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
}
