/*
 * Drives runs in the game scene and checks GameControll, ShopControll and the objects they make.
 * Most tests start from Play.Run, with the player hanging on the first bar. They then advance with
 * "wait", "tap" and "swipe", and place prefab copies at the player with Play.Meet or Play.Grab to
 * reach each bar type, bonus, marker or fall. Expected numbers follow from the prefs and settings
 * each test passes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests
{
    static GameControll Run => GameControll.Instance;

    static string Text(string name) => Play.Get<Text>(name).text;

    [Fact]
    public void PlayBuildsTheChosenStadiumAndCharacterAndTheFirstTapJumpsToTheFirstBar()
    {
        // levelSkin=2 is expected to give every background the stadium2 sprite, and playerSkin=4
        // the character named Player4.
        Play.Game("tutor=22 levelSkin=2 playerSkin=4");
        Play.Do("click ShopControll PlayGame");
        Assert.Null(Play.Find("Lobby"));
        Assert.Equal("Player4", Play.Player.name);
        Assert.All(Play.Get<Location>("Location").fon, f => Assert.Equal("stadium2", f.sprite.name));
        var body = Play.Player.GetComponent<Rigidbody2D>();
        // The body is kinematic until the first tap makes it dynamic; 1.3 seconds later the player
        // hangs at the first bar.
        Assert.Equal(RigidbodyType2D.Kinematic, body.bodyType);
        Play.Do("wait 0.4", "tap");
        Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
        Play.Do("wait 1.3");
        Assert.False(Run.move);
        Assert.Equal(new Vector3(3, 2), Run.curBrus.transform.position);
    }

    [Fact]
    public void HandsGrabABarForFiveCoinsTurnWithItAndTapsJumpOffThenSpendDoubleJumps()
    {
        // slojInt=2 scales bar speed by 1.15, while the default prefs of other tests give 0.85, as
        // in 100 * 0.85 = 85. The first grab has already paid 5 coins.
        Play.Run("tutor=22 slojInt=2");
        Assert.Equal("+5", Play.Get<texUP>("TextUp").Money.text);
        Assert.Equal(5, Play.Shop.finalMoney);
        var bar = Run.curBrus.transform;
        Assert.Equal(100 * 1.15f, bar.GetComponent<Brus>().speed, 3);
        var from = Play.Player.transform.position;
        Play.Do("wait 0.5");
        var to = Play.Player.transform.position;
        Assert.Equal((from - bar.position).magnitude, (to - bar.position).magnitude, 3);
        Assert.True((to - from).magnitude > 1);

        Play.Do("tap");
        Assert.True(Run.move);
        Assert.Null(Play.Player.transform.parent);
        Play.Do("wait 0.3", "tap");
        // The airborne tap spends a double jump, taking maxJump from 2 to 1 and dimming the second
        // icon to alpha 150. Two more taps end at 0, not below.
        Assert.Equal(1, Run.maxJump);
        Assert.Equal(150, ((Color32)Run.jumpImage[1].color).a);
        Play.Do("tap", "tap");
        Assert.Equal(0, Run.maxJump);
    }

    [Fact]
    public void AFastBarKeepsItsSpeedForOneMoreGrab()
    {
        Play.Run();
        Play.Do("tap", "wait 0.3");
        // Fast bar 1 runs at 180 * 0.85 = 153; the next grab, of bar 0, keeps 153, and only the
        // one after that falls back to 100 * 0.85 = 85.
        Assert.Equal(180 * 0.85f, Play.Grab(1).GetComponent<Brus>().speed, 3);
        Play.Do("tap", "wait 0.3");
        Assert.Equal(180 * 0.85f, Play.Grab(0).GetComponent<Brus>().speed, 3);
        Play.Do("tap", "wait 0.3");
        Assert.Equal(100 * 0.85f, Play.Grab(0).GetComponent<Brus>().speed, 3);
    }

    [Fact]
    public void AnInvisibleBarFadesAndDropsOnlyThePlayerHangingFromItOnce()
    {
        Play.Run();
        Play.Do("tap", "wait 0.3");
        var invisible = Play.Grab(4);
        // Bar 4 fades out: the player still hangs after 4.9 seconds and is dropped 0.1 later. A
        // bar grabbed afterwards holds the player for a full second.
        Play.Do("wait 4.9");
        Assert.False(Run.move);
        Play.Do("wait 0.1");
        Assert.True(Run.move);
        Assert.True(invisible.GetComponent<SpriteRenderer>().color.a <= 0);
        Play.Grab(0);
        Play.Do("wait 1");
        Assert.False(Run.move);

        // Leaving the fading bar early and hanging from another one when the fade ends keeps the
        // player hanging, so only the player on the fading bar falls.
        Play.Do("tap", "wait 0.3");
        Play.Grab(4);
        Play.Do("wait 1", "tap", "wait 0.3");
        Play.Grab(0);
        Play.Do("wait 5");
        Assert.False(Run.move);
    }

    [Fact]
    public void BarsSpawnAheadWithABonusOnEverySecondAndBackgroundsMoveOn()
    {
        Play.Run();
        Play.Do("tap", "wait 0.3");
        Play.Player.transform.position = new Vector2(46, 3);
        Play.Do("wait 0.1");
        Assert.Equal("DISTANCE: 15", Text("Distance"));
        var location = Play.Find("Location").transform;
        var bars = Enumerable.Range(0, 6).Select(i => location.GetChild(4 + i)).ToList();
        Assert.All(bars, b => Assert.NotNull(b.GetComponent<Brus>()));
        for (int i = 1; i < 6; i++) Assert.InRange(bars[i].position.x - bars[i - 1].position.x, 11, 12);
        Assert.All(bars, b => Assert.InRange(b.position.y, 0, 3.8f));
        // Bars 1, 3 and 5 carry a Jump, Money or Superman child and the others carry none, which
        // gives a bonus on every second bar.
        Assert.Equal(new[] { false, true, false, true, false, true }, bars.Select(b => b.kids.Any(k => k.gameObject.tag == "Jump" ||
            k.gameObject.tag == "Money" || k.gameObject.tag == "Superman")));
        Assert.Equal(new[] { 42.75f, 57, 28.5f }, Enumerable.Range(0, 3).Select(i => location.GetChild(i).position.x));
    }

    [Fact]
    public void RingsHighUpSpawnABarBelowHalfTheTimeAndGoOnceThePlayerIsGone()
    {
        Play.Run();
        // Ten copies of bar prefab 3 sit at y = 3.5 and ten at y = 3.3. Only the high ones may
        // gain a third child, a bar at y = 0.5. The count is random, hence the range.
        var rings = Enumerable.Range(0, 20).Select(i => Object.Instantiate(Play.Get<Location>("Location").brusPref[3],
            new Vector2(10 + i, i % 2 == 0 ? 3.5f : 3.3f), Quaternion.Euler(0, 0, 0))).ToList();
        Play.Do("wait 0.05");
        Assert.All(rings.Where((r, i) => i % 2 == 1), r => Assert.Equal(2, r.transform.kids.Count));
        var spawned = rings.Where(r => r.transform.kids.Count == 3).ToList();
        Assert.InRange(spawned.Count, 2, 8);
        Assert.All(spawned, r => Assert.Equal(0.5f, r.transform.GetChild(2).position.y, 3));
        Play.Do("tap", "wait 3");
        Assert.All(rings, r => Assert.True(r == null));
    }

    [Fact]
    public void BonusesPayCoinsRestoreJumpsAndFourStarsStartAFlightThatSwipesSteer()
    {
        // With buster0=2 a coin bonus pays 15, and the jump bonus refills maxJump to 2. One star
        // bonus lights two of the four icons, and a second one starts the flight.
        Play.Run("tutor=22 buster0=2 buster1=1");
        Play.Do("tap", "wait 0.3", "tap");
        Play.Meet(l => l.bonus[0]);
        Assert.Equal("+15", Play.Get<texUP>("TextUp").Money.text);
        Play.Meet(l => l.bonus[1]);
        Assert.Equal(2, Run.maxJump);
        Assert.Equal(255, ((Color32)Run.jumpImage[1].color).a);
        Play.Meet(l => l.bonus[2]);
        Assert.Equal(new[] { "star on", "star on", "star off", "star off" }, Run.starImage.Select(i => i.sprite.name));
        Play.Meet(l => l.bonus[2]);
        Assert.True(Run.super);
        Assert.NotNull(Play.Find("StarFlight"));
        float y = Play.Player.transform.position.y;
        Play.Do("swipe up");
        Assert.True(Play.Player.transform.position.y > y + 1);
        // The flight lasts between 2.5 and 3 seconds and leaves a horizontal velocity of 8.
        Play.Do("wait 2.5");
        Assert.True(Run.super);
        Play.Do("wait 0.5");
        Assert.False(Run.super);
        Assert.Null(Play.Find("StarFlight"));
        Assert.Equal(8, Play.Player.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void JumpsComeBackOnlyUpToTheBoosterTopAndABarEndsAFlight()
    {
        // Even with buster1=3, maxJump refills only to 2. With buster2=2 one star bonus starts the
        // flight, and a bar grabbed during it ends the flight, resets the stars and stops the
        // player.
        Play.Run("tutor=22 buster2=2 buster1=3");
        Play.Do("tap", "wait 0.3", "tap");
        Play.Meet(l => l.bonus[1]);
        Assert.Equal(2, Run.maxJump);
        Play.Meet(l => l.bonus[2]);
        Assert.True(Run.super);
        Play.Grab(0);
        Assert.False(Run.super);
        Assert.False(Run.move);
        Assert.Equal(0, Run.countSuper);
        Assert.All(Run.starImage, i => Assert.Equal("star off", i.sprite.name));
        Assert.Equal(0, Play.Player.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void PassingTheRecordMarkerPaysTenAndShowsTheRecordPopup()
    {
        // record0=5 puts the marker at x = 15. Reaching it pays 10 on top of the first bar's 5 and
        // moves the marker to (-30, -30).
        Play.Run("tutor=22 record0=5");
        var marker = Run.recordPositoion.transform;
        Assert.Equal(15, marker.position.x);
        Play.Do("tap", "wait 0.3");
        Play.Player.transform.position = new Vector2(15, 0);
        Play.Do("wait 0.05");
        Assert.NotNull(Play.Find("RecordUp"));
        Assert.Equal("+10", Play.Get<texUP>("TextUp").Money.text);
        Assert.Equal(new Vector3(-30, -30), marker.position);
        Assert.Equal(5 + 10, Play.Shop.finalMoney);
    }

    [Fact]
    public void PassingADistanceThresholdShowsWhatItUnlocked()
    {
        // allDistance=20 passes the stadium threshold by the first bar, setting ferstOpen2 but not
        // ferstOpen0.
        Play.Run("tutor=22 allDistance=20");
        Assert.Equal("New stadium unlocked", Run.openText.text);
        Assert.NotNull(Play.Find("Unlocked"));
        Assert.Equal(1, Play.Pref("ferstOpen2"));
        Assert.Equal(0, Play.Pref("ferstOpen0"));
        Play.Do("wait 2");
        Assert.Null(Play.Find("Unlocked"));
    }

    [Fact]
    public void AFallSavesTheRecordAndWithoutAdsTalliesTheRunAtOnce()
    {
        Play.Run("tutor=22 money=40 allDistance=3");
        // With Ads=0 a fall skips the continue offer. The run paid 10, so money goes from 40 to
        // 50, and allDistance grows by the run's distance.
        Play.Do("wait 0.9", "tap", "wait 2.5", "tap", "wait 3");
        Assert.True(Play.Player == null);
        Assert.Null(Play.Find("Continue"));
        Assert.NotNull(Play.Find("Results"));
        Assert.True(Play.Pref("record0") > 0);
        Assert.Equal(3 + Run.dist, Play.Pref("allDistance"));
        Assert.Equal(50, Play.Pref("money"));
        Play.Do("wait 1");
        Assert.Equal("10", Text("RunCoins"));
        Assert.Equal("50", Text("TotalCoins"));
        Assert.Equal(50, Play.Shop.money);
    }

    [Fact]
    public void WithAdsTheContinueOfferCountsDownToTheResults()
    {
        // This config replaces the whole default, so only Ads is set. The offer is still shown 3
        // seconds after the tap and is gone 3.4 seconds later.
        Play.Run(config: "Ads=1");
        Play.Do("tap", "wait 3");
        Assert.NotNull(Play.Find("Continue"));
        Assert.Null(Play.Find("Results"));
        Play.Do("wait 3.4");
        Assert.Null(Play.Find("Continue"));
        Assert.NotNull(Play.Find("Results"));
    }

    [Fact]
    public void ContinueKeepsTheDistanceAndRestartStartsAfresh()
    {
        Play.Run(config: "Ads=1");
        Play.Do("wait 0.9", "tap", "wait 2.5", "tap", "wait 3");
        int dist = Run.dist;
        Assert.True(dist > 0);
        // Continuing keeps the distance, and the next jump must not add to it.
        Play.Do("click Continue Continue");
        Assert.Null(Play.Find("Continue"));
        Assert.Equal("DISTANCE: " + dist, Text("Distance"));
        Play.Do("wait 0.4", "tap", "wait 0.5");
        Assert.Equal(dist, Run.dist);

        Play.Do("wait 0.8", "tap");
        Play.Player.transform.position = new Vector2(9, -9);
        Play.Do("wait 3");
        Assert.Equal(dist, Play.Pref("record0"));
        // Restart from the results sets the distance, its text and finalMoney back to 0.
        Play.Do("click Continue Lose", "wait 1", "click ShopControll Restart");
        Assert.Null(Play.Find("Results"));
        Assert.Equal("DISTANCE: 0", Text("Distance"));
        Assert.Equal(0, Play.Shop.finalMoney);
        Play.Do("wait 0.4", "tap", "wait 0.5");
        Assert.Equal(0, Run.dist);
    }

    [Fact]
    public void PauseFreezesTheRunUntilResumedAndReplayOrMenuLeaveIt()
    {
        Play.Run();
        // While paused, a tap spends no double jump and the player stays put. After PauseOff,
        // pause stays set briefly before play resumes.
        Play.Do("tap", "click GMenu Pause");
        float y = Play.Player.transform.position.y;
        Play.Do("wait 1", "tap");
        Assert.Equal(y, Play.Player.transform.position.y);
        Assert.Equal(2, Run.maxJump);
        Assert.True(GMenu.Instance.pausePanel.activeSelf);
        Play.Do("click GMenu PauseOff");
        Assert.True(GMenu.Instance.pause);
        Play.Do("wait 0.2");
        Assert.False(GMenu.Instance.pause);
        Assert.NotEqual(y, Play.Player.transform.position.y);
        Play.Do("click GMenu Pause", "click GMenu Replay");
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(Play.Find("Lobby"));
        Play.Do("click GMenu GoToMenu");
        Assert.NotNull(Play.Find("Menu"));
    }

    [Fact]
    public void TheFirstRunShowsTheTapHintUntilATapAndTheSwipeHintAtTheFirstFlightUntilASwipe()
    {
        // Empty prefs start the tutorial. The first tap sets tutor to 2, and the first flight
        // shows the swipe hint with timeScale 0. A swipe then sets tutor to 23 and starts time
        // again.
        Play.Game("");
        Play.Do("click ShopControll PlayGame");
        Assert.NotNull(Play.Find("TapHint"));
        Play.Do("tap");
        Assert.Null(Play.Find("TapHint"));
        Assert.Equal(2, Play.Pref("tutor"));
        Play.Do("wait 0.4", "tap", "wait 0.3");
        for (int i = 0; i < 4; i++) Play.Meet(l => l.bonus[2]);
        Assert.NotNull(Play.Find("SwipeHint"));
        Assert.Equal(0, Time.timeScale);
        Play.Do("swipe up");
        Assert.Null(Play.Find("SwipeHint"));
        Assert.Equal(23, Play.Pref("tutor"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void AdsAndAnalyticsAreAskedAtEachStep()
    {
        // InOrder needs each entry after the previous one and allows other lines between them;
        // money=1000 covers both purchases.
        Play.Game("tutor=22 money=1000", "Ads=1");
        Play.Do("click ShopControll ShopOn", "click ShopControll ChanjePanelShop 2", "click Booster0 Buy",
            "click ShopControll ChanjePanelShop 1", "click Character1 Buy", "click ShopControll BackToSlojnist",
            "click ShopControll PlayGame", "wait 0.4", "tap", "wait 1.3", "click GMenu Pause", "click GMenu PauseOff", "wait 0.2",
            "tap", "wait 3", "wait 3.4");
        Play.InOrder("[ads] game scene flag False", "[ads] show upgrade", "[analytics] BuyUpgrade 2 0 0.33", "[ads] show shop",
            "[ads] game scene flag True", "[analytics] StartLevel -1 1", "[ads] show pause", "[analytics] LoseLevel 1",
            "[ads] show lose", "[ads] game scene flag False");
    }
}
