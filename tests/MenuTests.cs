/*
 * Checks the menu scene by starting the program on fresh PlayerPrefs and settings files, sending
 * it typed host commands through Play, and asserting which named objects exist or what the log
 * holds. The tests cover the loading panel, the cheats setting, the licence toggle, entering the
 * game scene, the Android plugin calls and progress kept across a restart.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LoadedSettingsCloseTheLoadingPanelAndShowCheatsOnlyWhenOn()
    {
        Play.Start(config: "cheats=1");
        Assert.Null(Play.Find("Loading"));
        Assert.NotNull(Play.Find("Cheats"));

        // Each Start writes its files in a new temporary directory, so this start sees only
        // cheats=0 and the default prefs, with nothing left from the first one.
        Play.Start(config: "cheats=0");
        Assert.Null(Play.Find("Loading"));
        Assert.Null(Play.Find("Cheats"));
        // Back in the menu, the settings are there already: the listener is called at once.
        Play.Do("click Menu PlayLevel", "click GMenu GoToMenu");
        Assert.NotNull(Play.Find("Main"));
        Assert.Null(Play.Find("Loading"));
    }

    [Fact]
    public void LicenceSwitchesBetweenTheMainPanelAndTheLicence()
    {
        Play.Start();
        Play.Do("click Menu License");
        Assert.NotNull(Play.Find("LicencePanel"));
        Assert.Null(Play.Find("Main"));
        Play.Do("click Menu License");
        Assert.NotNull(Play.Find("Main"));
        Assert.Null(Play.Find("LicencePanel"));
    }

    [Fact]
    public void PlayLoadsTheGameScene()
    {
        Play.Start();
        Play.Do("click Menu PlayLevel");
        Assert.Null(Play.Find("Menu"));
        Assert.NotNull(Play.Find("Difficulty"));
    }

    [Fact]
    public void NativePluginGetsTheActivityOnTheUiThreadOnAndroidOnly()
    {
        Play.Start();
        Assert.DoesNotContain("[android]", Play.Out.ToString());

        // The platform is restored in finally so that a failing Restart cannot leave Android set
        // for later tests, which run one at a time.
        Application.platform = RuntimePlatform.Android;
        try { Play.Restart(); }
        finally { Application.platform = RuntimePlatform.LinuxPlayer; }
        Play.InOrder("[android] com.unity3d.player.UnityPlayer.currentActivity", "[android] currentActivity.runOnUiThread(runnable)",
            ".run(currentActivity)");
    }

    [Fact]
    public void ProgressSurvivesARestartOfTheProgram()
    {
        Play.Run("tutor=22 money=600");
        Play.Do("wait 0.9", "tap", "wait 2.5", "tap", "wait 3");
        // Buy is clicked twice, but the expected money takes off 500 only once, so the second
        // click must not charge again.
        Play.Do("click GMenu GoToMenu", "click Menu PlayLevel", "click ShopControll ShopOn", "click ShopControll ChanjePanelShop 1",
            "click Character1 Buy", "click Character1 Buy");
        int record = Play.Pref("record0");
        Assert.True(record > 0);

        // Restart, unlike Start, reuses the same prefs and settings files, so these values must
        // come back from what the program saved.
        Play.Restart();
        Play.Do("click Menu PlayLevel", "click ShopControll ShopOn", "click ShopControll ChanjePanelShop 1");
        Assert.Equal(600 + 10 - 500, Play.Shop.money);
        Assert.Equal(record, Play.Shop.records[0]);
        Assert.Equal(1, Play.Shop.playerSkinInt);
        Assert.False(Play.Get<BuyPlayer>("Character1").Cena.gameObject.activeSelf);
    }
}
