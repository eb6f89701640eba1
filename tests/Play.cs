// Starts the program as its start command does, on PlayerPrefs and settings files of the test's
// own, and drives it with the host's typed commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    public static StringWriter Out;
    static string prefs, settings;

    // saved: PlayerPrefs as "key=value key=value"; the tutorial is passed unless a test says so.
    public static void Start(string saved = "tutor=22", string config = "Ads=0 cheats=1 reward1=100")
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        prefs = Path.Combine(dir, "prefs.txt");
        settings = Path.Combine(dir, "settings.txt");
        File.WriteAllText(prefs, saved.Replace(' ', '\n'));
        File.WriteAllText(settings, config.Replace(' ', '\n'));
        Restart();
    }

    public static void Restart()
    {
        Out = new StringWriter();
        Console.SetOut(Out);
        Host.Start(prefs, settings, 1);
    }

    public static void Game(string saved = "tutor=22", string config = "Ads=0 cheats=1 reward1=100")
    {
        Start(saved, config);
        Do("click Menu PlayLevel");
    }

    // Starts a run whose first jump has just reached the first bar.
    public static void Run(string saved = "tutor=22", string config = "Ads=0 cheats=1 reward1=100")
    {
        Game(saved, config);
        Do("click ShopControll PlayGame", "wait 0.4", "tap", "wait 1.3");
    }

    public static void Do(params string[] commands)
    {
        foreach (var c in commands) Host.Run(c);
    }

    public static GameObject Find(string name) => Host.Find(name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    public static int Pref(string key) => PlayerPrefs.GetInt(key);

    public static ShopControll Shop => ShopControll.Instance;

    public static GameObject Player => GameControll.Instance.player;

    // A fresh copy of one of the location's prefabs where the player (or its hands) is, as if the
    // player flew into it; then a few frames.
    public static GameObject Meet(Func<Location, GameObject> prefab, bool hands = false)
    {
        var at = hands ? Player.transform.GetChild(1) : Player.transform;
        var copy = UnityEngine.Object.Instantiate(prefab(Get<Location>("Location")), at.position, Quaternion.Euler(0, 0, 0));
        Do("wait 0.05");
        return copy;
    }

    public static GameObject Grab(int bar) => Meet(l => l.brusPref[bar], true);

    // The lines of the log in the order given, each after the one before.
    public static void InOrder(params string[] lines)
    {
        var log = Out.ToString();
        int at = 0;
        foreach (var line in lines)
        {
            at = log.IndexOf(line, at, StringComparison.Ordinal);
            Assert.True(at >= 0, "missing, or out of order: " + line);
        }
    }
}
