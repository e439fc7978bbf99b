using System;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test gets a data folder of its own and a reset engine, with the Player's scenes; what the
// stand-ins print is kept in Output.
public abstract class GameTest : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "hidden-object-tests", Guid.NewGuid().ToString("N"));
    protected readonly StringWriter Output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(Output);
        Boot();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
        Directory.Delete(Data, true);
    }

    // A fresh start of the game on the same data folder.
    protected void Boot(bool start = false)
    {
        EngineHost.Reset(Data, 1);
        Scenes.Register();
        if (start) Start();
    }

    protected void Start()
    {
        EngineHost.Start();
        EngineHost.Frame();
    }

    protected static void Run(float seconds) => EngineHost.Run(seconds);

    protected static void Click(string name)
    {
        Assert.True(EngineHost.Click(name), "could not press " + name);
        EngineHost.Frame();
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected XmlDocument Save()
    {
        var xml = new XmlDocument();
        xml.Load(Path.Combine(Data, "data.xml"));
        return xml;
    }

    protected string Saved(string tag) => Save().GetElementsByTagName(tag)[0]?.InnerText;

    // Writes values into the save file, as an earlier session would have left them.
    protected void SetSaved(params (string tag, string value)[] values)
    {
        XmlDocument xml = Save();
        foreach (var (tag, value) in values) xml.GetElementsByTagName(tag)[0].InnerText = value;
        xml.Save(Path.Combine(Data, "data.xml"));
    }

    // Title, then the book, then level 1 (paper 0's right page) with the saved progress given.
    protected void EnterLevel1(int progress = 0)
    {
        Start();
        SetSaved(("Level_1", progress.ToString()));
        Click("StartButton");
        Run(1);
        Click("PlayRight");
        Run(1.5f);
        Assert.Equal("LevelScene01", Scene);
    }

    // Finds the visible listed item in slot 0 by pressing its hidden object, and waits for it to hide.
    protected static void FindFirst()
    {
        Click(Item_Button.instance.items[0].name);
        Run(1.1f);
    }

    protected int Count(string text) => Output.ToString().Split('\n').Count(l => l.Contains(text));
}
