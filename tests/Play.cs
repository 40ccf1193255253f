using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh play session of the whole scene, driven through the start's own commands.</summary>
public class Play : IDisposable
{
    public readonly GameHost host;
    public readonly StringWriter log = new StringWriter();

    /// <summary>Each session's saved data goes below this folder, removed when the tests end.</summary>
    static readonly string data_root = Path.Combine(Path.GetTempPath(), "duck-tests-" + Environment.ProcessId);

    static Play()
    {
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (Directory.Exists(data_root)) Directory.Delete(data_root, true); };
    }

    public Play(bool editor = false, bool debug_console = false, bool debug_play = false, string data = null)
    {
        Host.LogWriter = log;
        host = new GameHost(data ?? Path.Combine(data_root, Guid.NewGuid().ToString("N")));
        host.editor = editor;
        host.scene.debug_console = debug_console;
        host.scene.debug_play = debug_play;
        host.Start();
    }

    public string Do(string command) { return host.Execute(command); }

    /// <summary>The same saved data, a new start.</summary>
    public Play Restart()
    {
        host.Quit();
        return new Play(host.editor, host.scene.debug_console, host.scene.debug_play, host.data_path);
    }

    public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    public static game_director director { get { return Get<game_director>("core"); } }
    public static string label(string name) { return Get<UILabel>(name).text; }

    /// <summary>Past the title: play pressed once the input wait window has passed.</summary>
    public Play Playing()
    {
        Do("wait 1");
        Do("press Sprite_play");
        Do("wait 2");
        return this;
    }

    /// <summary>The screen point of a tap target, as the screen lists it.</summary>
    public static string TapAt(GameObject g)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(g.transform.position);
        return "tap " + p.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public void Dispose()
    {
        Assert.Empty(Host.Exceptions);
        host.Quit();
        Host.LogWriter = Console.Error;
    }
}
