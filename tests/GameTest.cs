using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using net.dorrino.jollyjellies;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as `dotnet run --project play` does, with no saved data, and keeps what it
/// prints.
/// </summary>
public abstract class GameTest
{
    private static SynchronizationContext _engine;
    private readonly StringWriter _output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(_output);
        Screen.width = 1080;
        Screen.height = 1920;
        if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
        Start();
    }

    protected string Output => _output.ToString();

    protected static GameSceneView View => GameSceneController.Get.SceneView;

    /// <summary>
    /// Starts again as a new process would, on the data saved so far.
    /// </summary>
    protected static void Restart()
    {
        Application.Quit();
        Start();
    }

    private static void Start()
    {
        typeof(PlayerService).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Host.Start();
        _engine = SynchronizationContext.Current;
    }

    /// <summary>
    /// Typed commands, separated by ';', on the engine's frame loop as in the start (xunit puts its
    /// own synchronization context in place for the test method).
    /// </summary>
    protected static void Type(string commands)
    {
        SynchronizationContext.SetSynchronizationContext(_engine);
        foreach (var command in commands.Split(';')) Host.Execute(command);
    }

    protected static GameObject Find(string name) =>
        Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(o => o.name == name);

    protected static T Find<T>(string name) where T : Component => Find(name).GetComponent<T>();

    protected int Count(string text) => Output.Split(text).Length - 1;
}
