// Stand-ins for the outside services that the scripts call: the ad wrapper (Advertisement, and
// the same class under the names AdsControll, AdsManager and the scrambled name that
// GameControll.GameStart uses), analytics (AnalyticsWizard) and remote settings (LoadFields,
// GameSettings, Delay.DelayConfig). Ads and analytics only print what they are asked; the
// settings are read from a plain key=value file (game/settings.txt beside the start).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class Advertisement
{
    static Advertisement instance;
    public static Advertisement Instance => instance ??= new Advertisement();

    public void Show(string placement) => Console.WriteLine("[ads] show " + placement);

    public void SetGameSceneFlag(bool game) => Console.WriteLine("[ads] game scene flag " + game);
}

public class AdsControll : Advertisement { }

public class AdsManager : Advertisement { }

public class osKjpLtQC3459icW5151MBZ8363ttDipBhxmRqO : Advertisement { }

public class AnalyticsWizard
{
    static AnalyticsWizard instance;
    public static AnalyticsWizard Instance => instance ??= new AnalyticsWizard();

    static void Event(string name, params object[] values) => Console.WriteLine($"[analytics] {name} {string.Join(" ", values)}");

    public void StartLevel(int location, int level) => Event("StartLevel", location, level);
    public void LoseLevel(int level) => Event("LoseLevel", level);
    public void CompleteTutorial(int step) => Event("CompleteTutorial", step);
    public void BuyLocation(int location) => Event("BuyLocation", location);
    public void BuyItem(int kind, int item) => Event("BuyItem", kind, item);
    public void BuyUpgrade(int kind, int item, float progress) => Event("BuyUpgrade", kind, item, progress.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
    public void NoMoney() => Event("NoMoney");
}

public static class GameSettings
{
    public static bool Ads, cheats;
}

public static class LoadFields
{
    internal static bool loaded;
    internal static Dictionary<string, string> fields = new Dictionary<string, string>();
    static readonly List<Action<bool>> listeners = new List<Action<bool>>();

    // A listener added after loading is called at once.
    public static void AddOnLoadListener(Action<bool> listener)
    {
        if (loaded) listener(true);
        else listeners.Add(listener);
    }

    public static void RemoveOnLoadListener(Action<bool> listener) => listeners.Remove(listener);

    internal static void Load(string path)
    {
        fields = File.ReadAllLines(path).Select(l => l.Split('=')).Where(p => p.Length == 2)
            .ToDictionary(p => p[0].Trim(), p => p[1].Trim());
        GameSettings.Ads = On("Ads");
        GameSettings.cheats = On("cheats");
        loaded = true;
        foreach (var listener in listeners.ToList()) listener(true);
    }

    static bool On(string key) => fields.TryGetValue(key, out var v) && (v == "1" || v.ToLower() == "true");
}

namespace Delay
{
    public static class DelayConfig
    {
        public static float GetDelay(string key, bool option) =>
            LoadFields.fields.TryGetValue(key, out var v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : 0;
    }
}
