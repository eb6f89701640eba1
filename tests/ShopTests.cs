/*
 * Tests of the in-game shop: difficulties, stadiums, characters, boosters, one-off packs and the
 * menu cheats. Each test starts a game with key=value settings through Play.Game, drives it with
 * command strings through Play.Do, and then checks components, stored values through Play.Pref,
 * the shop state through Play.Shop, and the logged output through Play.Out. "wait N" steps give
 * timed unlocks time to finish before the next assertions run.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Opens the shop and then switches to the tab with index tab, so that shop panel is showing
    /// when a test starts.
    /// </summary>
    static void OpenTab(int tab) => Play.Do("click ShopControll ShopOn", "click ShopControll ChanjePanelShop " + tab);

    [Fact]
    public void DifficultiesShowTheirScoresUnlockByDistanceAndOnlyOpenOnesAreChosen()
    {
        Play.Game("tutor=22 allDistance=30 record1=7");
        var one = Play.Get<Slojnost>("Difficulty1");
        Assert.Equal("Best score: 7 m", one.bestScore.text);
        Assert.Equal("Pass through 30 meters to unlock", Play.Get<Slojnost>("Difficulty2").quest.text);
        // Difficulty 2 has not been unlocked yet, so choosing it leaves the current choice at 0.
        Play.Do("click ShopControll ChanjeSlojnost 2");
        Assert.Equal(0, Play.Shop.slojnostInt);

        // Difficulty 1 only reads as open once this wait has passed.
        Play.Do("wait 2");
        Assert.True(one.open);
        Assert.False(one.close.activeSelf);
        Play.Do("click ShopControll ChanjeSlojnost 1");
        Assert.Equal(1, Play.Pref("slojInt"));
        Assert.True(one.GetComponent<Outline>().enabled);
        Assert.False(Play.Get<Outline>("Difficulty0").enabled);

        // Difficulty 2 has to be opened and waited on before choosing it works and Level2 is
        // stored as 1.
        Play.Do("click Difficulty2 OpenFerst", "wait 2", "click ShopControll ChanjeSlojnost 2");
        Assert.Equal(2, Play.Shop.slojnostInt);
        Assert.Equal(1, Play.Pref("Level2"));
    }

    [Fact]
    public void ShopOpensSwitchesTabsAndGoesBack()
    {
        Play.Game();
        Play.Do("click ShopControll ShopOn");
        Assert.Null(Play.Find("Difficulty"));
        Assert.NotNull(Play.Find("Stadiums"));
        Play.Do("click ShopControll ChanjePanelShop 2");
        Assert.NotNull(Play.Find("Boosters"));
        Assert.Null(Play.Find("Stadiums"));
        // The selected tab is tinted to a red of 200/255, about 0.784, checked to 3 decimal
        // places, while the other tabs keep a red of 1.
        Assert.Equal(200 / 255f, Play.Get<Image>("BoostersTab").color.r, 3);
        Assert.Equal(1, Play.Get<Image>("StadiumsTab").color.r);
        Play.Do("click ShopControll BackToSlojnist");
        Assert.NotNull(Play.Find("Difficulty"));
        Assert.False(Play.Shop.panels[1].activeSelf);
    }

    [Fact]
    public void BoostersCountUpToThreeLevelsAtTheirPrices()
    {
        Play.Game("tutor=22 money=900");
        OpenTab(2);
        var booster = Play.Get<BuyBuster>("Booster3");
        Play.Do("click Booster3 Buy");
        Assert.Equal("Double jumps +2 next", booster.textBuster.text);
        Assert.Equal("250", booster.Cena.text);
        // Four clicks are made in all, but the assertions show only three are charged (100, 250,
        // 500) and the level stops at 3, so 900 - 850 leaves 50.
        Play.Do("click Booster3 Buy", "click Booster3 Buy", "click Booster3 Buy");
        Assert.Equal(900 - 100 - 250 - 500, Play.Shop.money);
        // The count is 2 from this booster's first level plus 3 from the next.
        Assert.Equal(2 + 3, Play.Shop.busterInt[3]);
        Assert.Equal(5, Play.Pref("buster3"));
        Assert.Equal(3, Play.Pref("Buster3"));
        Assert.Equal("Double jumps +3 max", booster.textBuster.text);
        // At the top level the price holder is hidden and every level image shows the bought
        // sprite.
        Assert.False(booster.Cena.transform.parent.gameObject.activeSelf);
        Assert.All(booster.buyImage, i => Assert.Equal("bought", i.sprite.name));
    }

    [Fact]
    public void TooFewCoinsOpenTheNoMoneyPanelAndChargeNothing()
    {
        Play.Game("tutor=22 money=90");
        OpenTab(2);
        Play.Do("click Booster0 Buy");
        Assert.NotNull(Play.Find("NoMoney"));
        Play.Do("click ShopControll NoMoneyOff");
        Assert.Null(Play.Find("NoMoney"));
        // A failed purchase of a one-off item keeps the item on screen.
        Play.Do("click StarterPack Bay");
        Assert.NotNull(Play.Find("NoMoney"));
        Assert.NotNull(Play.Find("StarterPack"));
        Play.Do("click ShopControll NoMoneyOff", "click ShopControll ChanjePanelShop 1", "click Character1 Buy");
        Assert.NotNull(Play.Find("NoMoney"));
        Assert.Equal(90, Play.Shop.money);
        Assert.Equal(0, Play.Pref("Buster0") + Play.Pref("bayStarterPack") + Play.Pref("player1"));
        // Splitting the output on the marker and subtracting 1 counts its occurrences, one for
        // each of the three failed purchases.
        Assert.Equal(3, Play.Out.ToString().Split("[analytics] NoMoney").Length - 1);
    }

    [Fact]
    public void OnlyAnOpenStadiumIsChosen()
    {
        Play.Game("tutor=22 FerstLocation2=1");
        OpenTab(0);
        // Stadium 1 is not open, so the chosen stadium skin stays 0.
        Play.Do("click Stadium1 Change");
        Assert.Equal(0, Play.Shop.levelSkinInt);
        Play.Do("click Stadium2 Change");
        Assert.Equal(2, Play.Pref("levelSkin"));
        Assert.Equal("stadium2", Play.Shop.Back[0].sprite.name);
        Assert.True(Play.Get<Outline>("Stadium2").enabled);
        Assert.False(Play.Get<Outline>("Stadium0").enabled);
    }

    [Fact]
    public void CharactersAreBoughtOnceThenChosenAndUnlockedOnesChosen()
    {
        Play.Game("tutor=22 money=600 FerstCharacter3=1");
        OpenTab(1);
        // Buying character 1 costs 500 (600 - 500 = 100), and buying alone does not choose it.
        Play.Do("click Character1 Buy");
        Assert.Equal(100, Play.Shop.money);
        Assert.Equal(1, Play.Pref("player1"));
        Assert.Equal(0, Play.Shop.playerSkinInt);
        // A second click on a bought character chooses it and charges nothing.
        Play.Do("click Character1 Buy");
        Assert.Equal(1, Play.Shop.playerSkinInt);
        Assert.Equal(100, Play.Shop.money);
        // Character 4 is locked, so the choice stays at character 1.
        Play.Do("click Character4 ChangeCharacters");
        Assert.Equal(1, Play.Shop.playerSkinInt);
        Play.Do("click Character3 ChangeCharacters");
        Assert.Equal(3, Play.Pref("playerSkin"));
        Assert.True(Play.Get<Outline>("Character3").enabled);
    }

    [Fact]
    public void EnteringTheShopUnlocksStadiumsThenCharactersWhoseDistanceIsReached()
    {
        // With 50 meters in total, stadiums 1 and 2 and character 3 unlock, while stadium 3 and
        // character 4 stay locked.
        Play.Game("tutor=22 allDistance=50");
        Play.Do("click ShopControll ShopOn");
        Assert.NotNull(Play.Find("Unlocking"));
        // Stadiums unlock during the first wait; the characters panel and character 3 follow after
        // the second.
        Play.Do("wait 4");
        Assert.Equal(1, Play.Pref("Location1"));
        Assert.Equal(1, Play.Pref("FerstLocation2"));
        Assert.Equal(0, Play.Pref("Location3"));
        Assert.NotNull(Play.Find("Characters"));
        Play.Do("wait 2");
        Assert.Equal(1, Play.Pref("Character3"));
        Assert.Equal(0, Play.Pref("Character4"));
        Assert.Null(Play.Find("Unlocking"));
        Assert.True(Play.Get<BuyLocation>("Character3").open);

        // Stadium 3 opens through a direct OpenFerst call even though its distance was not
        // reached.
        Play.Do("click ShopControll ChanjePanelShop 0", "click Stadium3 OpenFerst 1", "wait 2");
        Assert.True(Play.Get<BuyLocation>("Stadium3").open);
        Assert.Equal(1, Play.Pref("Location3"));
    }

    [Fact]
    public void AOneOffElementIsBoughtOnceAndGoneOnTheNextLoad()
    {
        Play.Game("tutor=22 money=500");
        OpenTab(2);
        Play.Do("click StarterPack Bay");
        // The starter pack costs 300 (500 - 300 = 200).
        Assert.Equal(200, Play.Shop.money);
        Assert.Equal(1, Play.Pref("bayStarterPack"));
        Assert.Null(Play.Find("StarterPack"));
        // After a replay the stored bayStarterPack flag keeps the pack from coming back, while the
        // boosters still load.
        Play.Do("click GMenu Replay");
        OpenTab(2);
        Assert.NotNull(Play.Find("Booster0"));
        Assert.Null(Play.Find("StarterPack"));
    }

    [Fact]
    public void CheatsAndRewardsGiveCoinsOpenRecordsClearAndOpenPanels()
    {
        Play.Game(config: "reward1=120");
        Play.Do("click GMenu GetMOney", "click GMenu GetReward");
        // The coins cheat adds 50000 and the reward adds the configured 120.
        Assert.Equal(50120, Play.Pref("money"));
        Play.Do("click GMenu Lose", "click GMenu Win");
        Assert.NotNull(Play.Find("Lose"));
        Assert.NotNull(Play.Find("Win"));
        Play.Do("click ShopControll OpenAllLevel");
        Assert.Equal("Best score: 1000 m", Play.Get<Slojnost>("Difficulty2").bestScore.text);
        // Clearing resets money to 0 and sets the best score back to 0.
        Play.Do("click GMenu Cleare");
        Assert.Equal(0, Play.Shop.money);
        Assert.Equal("Best score: 0 m", Play.Get<Slojnost>("Difficulty2").bestScore.text);
    }
}
