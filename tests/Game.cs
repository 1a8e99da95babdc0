/*
 * Test harness that starts the game in a temp folder for each process, sends it text commands
 * through Session and returns what it printed. It also looks objects up by path. Game state is
 * static and shared, so tests run one at a time.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the example's game in a folder of its own and types commands into it.
public static class Game
{
    static readonly string Folder = Path.Combine(Path.GetTempPath(), "salon-tests-" + Environment.ProcessId);
    static StringWriter log;

    /// <summary>
    /// Resets the state left by an earlier test: deletes the saved prefs unless keepPrefs is set,
    /// clears the preload target and turns sound on. It then sends game output to a new log before
    /// Session.Begin.
    /// </summary>
    public static void Start(bool keepPrefs = false)
    {
        Directory.CreateDirectory(Folder);
        Directory.SetCurrentDirectory(Folder);
        if (!keepPrefs)
            File.Delete("PlayerPrefs.txt");
        PreloadScript.nextScene = null;
        SoundManager.soundOn = 1;
        log = new StringWriter();
        Host.Output = log;
        Session.Begin();
    }

    public static void Home(bool keepPrefs = false)
    {
        Start(keepPrefs);
        // By 4.2 s, start-up has passed Intro and Splash and reached HomeScreen.
        Do("wait 4.2");
    }

    public static void Select()
    {
        Home();
        Do("click Canvas LoadSelectMenu", "wait 2.7");
    }

    // Picks a salon (0 spa, 1 face paint, 2 dress-up) and a girl, and waits for the salon.
    public static void Salon(int salon, int skin = 1, bool keepPrefs = false)
    {
        Home(keepPrefs);
        Do("click Canvas LoadSelectMenu", "wait 2.7", "click Canvas SelectSalon " + salon, "click Canvas OpenSkinSleection",
            "wait 1.1", "click Canvas LoaddSalon " + skin, "wait 3.8");
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Session.Execute(command);
    }

    // What the game printed since the last call.
    public static string Said()
    {
        string text = log.ToString();
        // Clearing the log means each call returns only output printed since the last one.
        log.GetStringBuilder().Clear();
        return text;
    }

    public static string Scene { get { return Application.loadedLevelName; } }
    public static GameObject At(string path) { return Session.Find(path, false); }
    public static (float, float) XY(Vector3 v) { return (v.x, v.y); }
    public static T Get<T>(string path) where T : class { return At(path).GetComponent<T>(); }
    public static bool Active(string path) { return At(path).activeInHierarchy; }
    /// <summary>
    /// Null when the Image has no sprite.
    /// </summary>
    public static string Sprite(string path) { return Get<Image>(path).sprite?.name; }
    public static int Painted(string path) { return Get<AdvancedMobilePaint.AdvancedMobilePaint>(path).CountPaintedPixels(); }
}
