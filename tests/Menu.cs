using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new menu scene run by the example's host, with its own save folder and what it prints.
/// </summary>
public class Menu : IDisposable
{
    readonly string data = Path.Combine(Path.GetTempPath(), "menu-test-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    public readonly Host host;

    public Menu(params string[] lines)
    {
        Engine.Clear();
        typeof(MyEnvironment).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        sceneManager.RemoveSceneParams("Loading");
        Application.levelAsked = null;
        testAndroid.hideAds();
        Directory.CreateDirectory(data);
        Console.SetOut(output);
        host = new Host(data);
        Run(lines);
    }

    /// <summary>The main page after the start, its ad closed.</summary>
    public static Menu Started(params string[] before)
    {
        Menu m = new Menu(before);
        m.Run("start", "frames 60");
        testAndroid.hideAds();
        return m;
    }

    public MainButton menu { get { return host.menu; } }
    public MyEnvironment env { get { return MyEnvironment.GetInstance(); } }
    public string Popped { get { return menu.pop_text.GetComponent<UILabel>().text; } }
    public string[] Models { get { return UnityEngine.Object.FindObjectsOfType<ShipShow>().Select(s => s.name).ToArray(); } }

    /// <summary>The Scene parameter of the Loading scene last asked for.</summary>
    public string Scene { get { return Application.levelAsked == "Loading" ? (string)((Hashtable)sceneManager.GetSceneParams("Loading"))["Scene"] : null; } }

    public static string[] Items(UITable table)
    {
        return Enumerable.Range(0, table.transform.GetChildCount()).Select(i => table.transform.GetChild(i).name).ToArray();
    }

    public void Run(params string[] lines)
    {
        foreach (string line in lines) host.Run(line);
    }

    /// <summary>Clicks each, a little more than the 0.1 s debounce after the last.</summary>
    public void Click(params string[] names)
    {
        foreach (string name in names) Run("frames 6", "click " + name);
    }

    /// <summary>What the lines print.</summary>
    public string Said(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        Run(lines);
        return output.ToString();
    }

    public void Dispose()
    {
        Engine.Clear();
        Console.SetOut(console);
        Directory.Delete(data, true);
    }
}
