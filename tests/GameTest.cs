using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's world is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program on a fresh world and a fresh data folder, and drives it with the
/// host's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string data = Path.Combine(Path.GetTempPath(), "truckgame-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    /// <summary>
    /// The game's static fields as a new process has them, taken before any test runs.
    /// </summary>
    static readonly (FieldInfo, object)[] fresh = typeof(PlayerData).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition && !t.Name.Contains('<'))
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToArray();

    protected GameTest()
    {
        Start();
    }

    /// <summary>
    /// Starts the program again on the same data folder, with the game's static state as a new
    /// process has it.
    /// </summary>
    protected void Start(bool debug = false)
    {
        foreach (var (field, value) in fresh)
            field.SetValue(null, value);
        Console.SetOut(log);
        GameHost.Start(data, debug);
    }

    protected string Run(params string[] lines)
    {
        return string.Concat(lines.Select(GameHost.Run));
    }

    protected static string Text(string path)
    {
        return GameHost.Find(path).GetComponent<Text>().text;
    }

    protected static T Get<T>(string path) where T : Component
    {
        return GameHost.Find(path).GetComponent<T>();
    }

    protected static bool Active(string path)
    {
        return GameHost.Find(path).activeInHierarchy;
    }

    /// <summary>
    /// From the menu to the level buttons of a regime, and to a level's garage when given one.
    /// </summary>
    protected void Open(string regime, int level = 0)
    {
        Run("click Canvas/Message/Panel/Close", "click Canvas/Menu/" + regime, "click Canvas/Menu/Game");
        if (level > 0)
            Run("click Canvas/Levels/Level" + level);
    }

    /// <summary>
    /// From the menu to the game scene on a level of a regime (a debug build opens every level).
    /// </summary>
    protected void Play(string regime, int level)
    {
        Open(regime, level);
        Run("click Canvas/Garage/Buy");
    }

    /// <summary>
    /// A Story level in a debug build, which opens every level.
    /// </summary>
    protected void PlayDebug(int level)
    {
        Start(debug: true);
        Play("Story", level);
    }

    /// <summary>
    /// A Career level in a debug build, on a car bought with the cheat's gold; the garage commands
    /// pick the car.
    /// </summary>
    protected void PlayCareer(int level, params string[] garage)
    {
        Start(debug: true);
        Open("Career", level);
        Run("click Canvas/Garage/Cheat");
        Run(garage);
        Run("click Canvas/Garage/Buy", "click Canvas/Garage/Buy");
    }

    public void Dispose()
    {
        Console.SetOut(console);
        EngineLoop.Reset();
        Directory.Delete(data, true);
    }
}
