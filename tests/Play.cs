using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the example on a reset engine and a new data folder, and plays it with the
/// player's commands. The game's code must throw nothing.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly string Folder = Directory.CreateTempSubdirectory("scheibe").FullName;
    readonly StringWriter m_Log = new StringWriter();
    readonly TextWriter m_Out = Console.Out;
    readonly CultureInfo m_Culture = CultureInfo.CurrentCulture;

    protected Play()
    {
        Console.SetOut(m_Log);
        Game.Start(Folder);
    }

    public void Dispose()
    {
        Console.SetOut(m_Out);
        CultureInfo.CurrentCulture = m_Culture;
        Directory.Delete(Folder, true);
        Assert.Empty(Engine.Errors);
    }

    protected string Log { get { return m_Log.ToString(); } }

    protected void Restart()
    {
        Game.Start(Folder);
    }

    protected bool Do(params string[] commands)
    {
        bool running = true;
        foreach (string c in commands)
        {
            running = Game.Run(c);
        }
        return running;
    }

    protected static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    protected static string Text(string path)
    {
        return Find(path).GetComponent<Text>().text;
    }

    protected static string Sprite(string path)
    {
        return Find(path).GetComponent<Image>().sprite.name;
    }

    protected static int Dots
    {
        get { return StatsHandler.Instance.GetInt(StatsHandler.KEYS.DOTS, 0); }
        set { StatsHandler.Instance.SetInt(StatsHandler.KEYS.DOTS, value); }
    }

    protected static int Spheres { get { return GameObject.FindGameObjectsWithTag("Scheibe").Length; } }

    protected static Transform Player { get { return GameObject.FindGameObjectWithTag("Player").transform; } }

    protected static gameManager Manager { get { return GameObject.FindGameObjectWithTag("GameController").GetComponent<gameManager>(); } }

    /// <summary>
    /// Plays the tutorial's first jump and waits on the first sphere until it falls out of the screen.
    /// </summary>
    protected void PlayAndDie(string mode = "Menu OnPlayClick")
    {
        Do(mode, "tap", "wait 1", "wait 15");
        Assert.True(Find("DeathScreen") != null);
    }
}
