// The two scenes that the scripts expect, built in code as the engine would load them from scene
// files (shared/scene-notes.md): 0, the menu; 1, the game. Sprites and clips are blank named
// placeholders; prices, distances and speeds are plain choices that fit each other.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
    static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        if (parent != null) g.transform.parent = parent.transform;
        // Set after the parent, because assigning a parent keeps the world position; this way x
        // and y count from the parent.
        g.transform.localPosition = new Vector3(x, y);
        g.SetActive(active);
        return g;
    }

    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new() =>
        Make(name, parent, active).AddComponent<T>();

    static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        var t = Add<Text>(name, parent, active);
        t.text = text;
        return t;
    }

    /// <summary>
    /// The host reads the string as "click", the name of the target object, the method and an
    /// optional argument; "click Difficulty1 OpenFerst" goes to the object made as "Difficulty1",
    /// so renaming an object breaks the commands that name it.
    /// </summary>
    static GameObject Button(string name, GameObject parent, string click, bool active = true)
    {
        var g = Make(name, parent, active);
        Host.buttons[g] = click;
        return g;
    }

    /// <summary>
    /// A prefab is only cloned during play; Engine.Asset keeps it out of the scene, so it never
    /// wakes by itself.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        var g = Make(name, tag: tag);
        Engine.Asset(g);
        return g;
    }

    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// Names run from name0 up, e.g. Clips("sound", 6) gives sound0 to sound5.
    /// </summary>
    static AudioClip[] Clips(string name, int count) => Enumerable.Range(0, count).Select(i => new AudioClip { name = name + i }).ToArray();

    /// <summary>
    /// The outline starts off.
    /// </summary>
    static void Outlined(GameObject g) => g.AddComponent<Outline>().enabled = false;

    static GameObject MainCamera()
    {
        var cam = Make("Main Camera", tag: "MainCamera");
        // At z -10 the camera sits in front of the sprites, which lie at z 0.
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        return cam;
    }

    public static void Menu()
    {
        // Entries left from the previous scene would point at objects that no longer exist, so the
        // map starts empty.
        Host.buttons.Clear();
        MainCamera().AddComponent<TCManager>();
        var menu = Make("Menu").AddComponent<Menu>();
        menu.buttonClick = menu.gameObject.AddComponent<AudioSource>();
        menu.click = Clips("click", 1)[0];
        var canvas = Make("Canvas");
        // Menu fills slots 0 (main), 1 (licence) and 7 (loading); 2 to 6 stay null.
        menu.panels = new GameObject[8];
        var main = menu.panels[0] = Make("Main", canvas);
        Button("Play", main, "click Menu PlayLevel");
        Button("Licence", main, "click Menu License");
        menu.cht = Label("Cheats", main, "cheats on", false).gameObject;
        var licence = menu.panels[1] = Make("LicencePanel", canvas, false);
        Label("Text", licence, "Licences of the art and sounds");
        Button("Close", licence, "click Menu License");
        menu.panels[7] = Label("Loading", canvas, "Loading...").gameObject;
    }

    public static void Game()
    {
        Host.buttons.Clear();
        MainCamera();
        var audio = Make("Audio").AddComponent<AudioControll>();
        audio.source = new[] { audio.gameObject.AddComponent<AudioSource>(), audio.gameObject.AddComponent<AudioSource>() };
        audio.soundClip = Clips("sound", 6);
        audio.loseWin = Clips("loseWin", 7);
        var gmenu = Make("GMenu").AddComponent<GMenu>();
        gmenu.buttonClick = gmenu.gameObject.AddComponent<AudioSource>();
        gmenu.click = Clips("click", 1)[0];
        var shop = Make("ShopControll").AddComponent<ShopControll>();
        var game = Make("GameControll").AddComponent<GameControll>();
        var stadiums = Enumerable.Range(0, 4).Select(i => Art("stadium" + i)).ToArray();

        var canvas = Make("Canvas");
        shop.backSprite = stadiums;
        shop.Back = new[] { Add<Image>("Background", canvas), Add<Image>("Background2", canvas) };
        var p = shop.panels = new GameObject[8];
        // The lobby holds the coins, the difficulty choice and the shop; a run hides it.
        p[3] = Make("Lobby", canvas);
        shop.Money = Label("Coins", p[3]);

        // A child of the lobby, so hiding the lobby for a run hides it too.
        var choose = p[0] = Make("Difficulty", p[3]);
        shop.slojnostObj = new GameObject[3];
        shop.records = new int[3];
        for (int i = 0; i < 3; i++)
        {
            var s = Add<Slojnost>("Difficulty" + i, choose);
            var g = shop.slojnostObj[i] = s.gameObject;
            Outlined(g);
            Host.buttons[g] = "click ShopControll ChanjeSlojnost " + i;
            s.i = i;
            // Needed distances 0, 30 and 60; only difficulty 0 starts open, and only the locked
            // ones get an active Lock.
            s.nideRecord = 30 * i;
            s.open = i == 0;
            s.analitycs = new[] { i + 1 };
            s.bestScore = Label("Best", g);
            s.close = Make("Lock", g, i != 0);
            s.quest = Label("Quest", s.close);
            s.rewardButton = Button("Reward", s.close, $"click Difficulty{i} OpenFerst");
            s.anim = g.AddComponent<Animator>();
            s.anim.enabled = false;
        }
        Button("Play", choose, "click ShopControll PlayGame");
        Button("Shop", choose, "click ShopControll ShopOn");
        var cheats = Make("Cheats", choose, GameSettings.cheats);
        Button("Money", cheats, "click GMenu GetMOney");
        Button("OpenAll", cheats, "click ShopControll OpenAllLevel");
        Button("Clear", cheats, "click GMenu Cleare");

        // Left on: ShopControll.Awake hides it before it wakes.
        var store = p[1] = Make("Shop", p[3]);
        var open = store.AddComponent<FerstOpenControll>();
        string[] tabs = { "Stadiums", "Characters", "Boosters" };
        shop.buttonsImage = new Image[3];
        shop.shopPanel = new GameObject[3];
        for (int t = 0; t < 3; t++)
        {
            shop.buttonsImage[t] = Add<Image>(tabs[t] + "Tab", store);
            Host.buttons[shop.buttonsImage[t].gameObject] = "click ShopControll ChanjePanelShop " + t;
        }
        // Only the Stadiums tab starts shown.
        for (int t = 0; t < 3; t++) shop.shopPanel[t] = Make(tabs[t], store, t == 0);
        Button("Back", store, "click ShopControll BackToSlojnist");

        // Index 0 of each row is free and open from the start. Characters 0 to 2 are bought for
        // skinPrice, 3 to 5 open at a distance; the last stadium and the last character get
        // rewardBool.
        int[] stadiumDistance = { 0, 20, 40, 80 }, characterDistance = { 0, 0, 0, 50, 100, 150 }, skinPrice = { 0, 500, 1000 };
        shop.buttonLevel = new GameObject[4];
        for (int k = 0; k < 4; k++)
        {
            var g = shop.buttonLevel[k] = Unlockable("Stadium" + k, shop.shopPanel[0], "Location", k, stadiumDistance[k], k == 3);
            Host.buttons[g] = $"click Stadium{k} Change";
        }
        shop.buttonPlayer = new GameObject[6];
        for (int k = 0; k < 6; k++)
        {
            GameObject g;
            if (k < 3)
            {
                var b = Add<BuyPlayer>("Character" + k, shop.shopPanel[1]);
                b.nameInt = k;
                b.cena = skinPrice[k];
                b.Cena = Label("Price", b.gameObject);
                g = b.gameObject;
                Outlined(g);
                Host.buttons[g] = $"click Character{k} Buy";
            }
            else
            {
                g = Unlockable("Character" + k, shop.shopPanel[1], "Character", k, characterDistance[k], k == 5);
                Host.buttons[g] = $"click Character{k} ChangeCharacters";
            }
            shop.buttonPlayer[k] = g;
        }

        string[] boosters = { "Coins +", "Stars +", "Jumps back +", "Double jumps +", "Flight seconds +" };
        for (int k = 0; k < 5; k++)
        {
            var b = Add<BuyBuster>("Booster" + k, shop.shopPanel[2]);
            var g = b.gameObject;
            Host.buttons[g] = $"click Booster{k} Buy";
            b.nameString = "Buster";
            b.nameInt = k;
            // Three upgrade levels, one price each, matching the three buyImage marks.
            b.cena = new[] { 100, 250, 500 };
            // The coin booster steps by 5, the others by 1.
            b.value = k == 0 ? 5 : 1;
            b.text1 = b.text11 = boosters[k];
            b.text2 = " next";
            b.text22 = " max";
            b.textBuster = Label("Text", g);
            b.Cena = Label("Cost", Make("Price", g));
            b.buyImage = Enumerable.Range(0, 3).Select(i => Add<Image>("Level" + i, g)).ToArray();
            b.buyGreen = Art("bought");
            b.analitycs = new[] { 2, k };
        }
        var element = Add<bayElement>("StarterPack", shop.shopPanel[2]);
        element.name = "bay";
        element.cena = 300;
        element.Cena = Label("Price", element.gameObject);
        element.elements = new GameObject[0];
        Host.buttons[element.gameObject] = "click StarterPack Bay";

        open.stopImage = Label("Unlocking", store, "Unlocking...").gameObject;
        open.panels = new[] { shop.shopPanel[0], shop.shopPanel[1] };
        // Only the items that can be locked: stadiums 1 to 3 and characters 3 to 5, the ones
        // Unlockable gives an active Lock.
        open.objPanelsOne = shop.buttonLevel.Skip(1).ToArray();
        open.objPanelsTwo = shop.buttonPlayer.Skip(3).ToArray();
        open.objListOne = new List<GameObject>();
        open.objListTwo = new List<GameObject>();
        // One scrollbar for each of open.panels, in the same order.
        open.scrollBars = new[] { Add<Scrollbar>("Scroll", shop.shopPanel[0]), Add<Scrollbar>("Scroll", shop.shopPanel[1]) };

        var hud = p[2] = Make("Run", canvas, false);
        hud.AddComponent<IventControll>();
        game.Distance = Label("Distance", hud);
        game.jumpImage = Enumerable.Range(0, 5).Select(i => Add<Image>("Jump" + i, hud, false)).ToArray();
        game.startSprites = new[] { Art("star off"), Art("star on") };
        game.starImage = Enumerable.Range(0, 4).Select(i => Add<Image>("Star" + i, hud)).ToArray();
        // Every star starts on startSprites[0], "star off".
        foreach (var star in game.starImage) star.sprite = game.startSprites[0];
        game.superImage = Add<Image>("StarFlight", hud, false);
        game.superCircle = Add<Image>("Circle", game.superImage.gameObject);
        Button("Pause", hud, "click GMenu Pause");
        game.tutorialObject = new[] { Label("TapHint", hud, "Tap to jump", false).gameObject, Label("SwipeHint", hud, "Swipe up or down to steer", false).gameObject };
        game.openPanel = Make("Unlocked", hud, false);
        game.openText = Label("Text", game.openPanel);

        p[4] = Make("Results", canvas, false);
        shop.finalMoneys = new[] { Label("RunCoins", p[4]), Label("TotalCoins", p[4]) };
        Button("Restart", p[4], "click ShopControll Restart");
        Button("Menu", p[4], "click GMenu GoToMenu");
        // One continue panel: only AfterFall opens [7], and Restart and Continue close [5].
        p[5] = p[7] = Make("Continue", canvas, false);
        p[7].AddComponent<AfterFall>().circle = Add<Image>("Countdown", p[7]);
        Button("Yes", p[7], "click Continue Continue");
        Button("No", p[7], "click Continue Lose");
        p[6] = Make("NoMoney", canvas, false);
        Label("Text", p[6], "Not enough coins");
        Button("OK", p[6], "click ShopControll NoMoneyOff");
        Button("Reward", p[6], "click GMenu GetReward");
        // Slot 0 stays null; only the lose (1) and win (2) panels exist.
        gmenu.panel = new[] { null, Label("Lose", canvas, "You lose", false).gameObject, Label("Win", canvas, "You win", false).gameObject };
        var pause = gmenu.pausePanel = Make("Pause", canvas, false);
        Button("Resume", pause, "click GMenu PauseOff");
        Button("Replay", pause, "click GMenu Replay");
        Button("Menu", pause, "click GMenu GoToMenu");
        shop.textUp = Popup("TextUp", canvas, false);
        game.recUp = Popup("RecordUp", canvas, true);
        shop.animationSpeed = 0.02f;
        shop.animValue = 5;
        // Five entries, one per booster, as in bonusCount below.
        shop.busterInt = new int[5];

        game.bonusCount = new int[5];
        // One record per difficulty, like shop.records.
        game.record = new int[3];
        game.ferstOpen = new int[8];
        // The eight unlock distances in one row, each equal to a nideRecord set above:
        // difficulties 1 and 2 (30, 60), stadiums 1 to 3 (20, 40, 80), characters 3 to 5 (50, 100,
        // 150). ferstOpen has one slot for each.
        game.cenaOpen = new[] { 30, 60, 20, 40, 80, 50, 100, 150 };
        game.superSpeed = 8;
        game.superUp = 30;
        game.rotSpeed = -720;
        // A root object outside the canvas, tagged Finish; its box is 1 wide and 40 tall.
        game.recordPositoion = Make("RecordMarker", x: -30, y: -30, tag: "Finish");
        game.recordPositoion.AddComponent<BoxCollider2D>().size = new Vector2(1, 40);
        game.locationPref = Location(stadiums);
    }

    static GameObject Unlockable(string name, GameObject parent, string key, int index, int distance, bool reward)
    {
        var b = Add<BuyLocation>(name, parent);
        Outlined(b.gameObject);
        b.nameString = key;
        b.nameInt = index;
        b.nideRecord = distance;
        b.rewardBool = reward;
        b.open = index == 0;
        b.block = Make("Lock", b.gameObject, index != 0);
        b.quest = Label("Quest", b.block, "", false);
        // Passes 1 to OpenFerst, where the difficulty reward button passes nothing.
        b.rewardButton = Button("Reward", b.block, $"click {name} OpenFerst 1", false);
        b.anim = b.gameObject.AddComponent<Animator>();
        b.anim.enabled = false;
        // First value 0 for stadiums, 1 for characters; second the item index.
        b.analitycs = new[] { key == "Location" ? 0 : 1, index };
        return b.gameObject;
    }

    static GameObject Popup(string name, GameObject parent, bool record)
    {
        var g = Make(name, parent, false);
        var t = g.AddComponent<texUP>();
        t.Money = Label("Text", g, record ? "New record!" : "");
        t.speed = 1;
        t.rec = record;
        return g;
    }

    // Backgrounds 14.25 apart, the spawn below the first bar, and the prefabs that the run makes.
    static GameObject Location(Sprite[] stadiums)
    {
        var root = Prefab("Location");
        var l = root.AddComponent<Location>();
        // x = 0, 14.25 and 28.5.
        var backs = Enumerable.Range(0, 3).Select(i => Make("Background" + i, root, x: 14.25f * i)).ToArray();
        l.fon = backs.Select(b => b.AddComponent<SpriteRenderer>()).ToArray();
        l.drop = backs[0];
        l.old = backs[1];
        l.cur = backs[2];
        l.fonSprite = stadiums;
        l.spawn = Make("Spawn", root, x: -4.6f, y: -5.6f).transform;
        // One pivot, effect and spark prefab, shared by all six player prefabs.
        GameObject pivot = Prefab("Pivot"), effect = Prefab("Effect"), spark = Prefab("Spark");
        l.player = Enumerable.Range(0, 6).Select(k => Player(k, pivot, effect, spark)).ToArray();
        var normal = Bar("normal");
        // The ring bar is tagged "normal" as well, and its BrusControll lists only the plain bar.
        var ring = Bar("normal");
        var rings = ring.AddComponent<BrusControll>();
        rings.crug = Make("Ring", ring);
        rings.speed = 90;
        rings.brusPref = new[] { normal };
        // Order: normal, fast, low, ring, invisible.
        l.brusPref = new[] { normal, Bar("fast"), Bar("low"), ring, Bar("inviz") };
        // Built inside the location prefab at (3, 2), so Bar does not make it an asset of its own.
        l.curBrus = Bar("normal", root);
        l.curBrus.transform.localPosition = new Vector3(3, 2);
        l.bonus = new[] { Bonus("Money"), Bonus("Jump"), Bonus("Superman") };
        l.bonusCount = new int[5];
        return root;
    }

    static GameObject Bar(string tag, GameObject parent = null)
    {
        var g = Make("Bar", parent, tag: tag);
        // A bar with a parent belongs to that parent's prefab; only a free one becomes its own
        // asset.
        if (parent == null) Engine.Asset(g);
        g.AddComponent<Brus>().inviz = tag == "inviz";
        // Same radius as the hands' collider.
        g.AddComponent<CircleCollider2D>().radius = 0.6f;
        g.AddComponent<SpriteRenderer>().sprite = Art("bar");
        Make("Point", g);
        return g;
    }

    static GameObject Bonus(string tag)
    {
        var g = Prefab(tag, tag);
        g.AddComponent<CircleCollider2D>();
        g.AddComponent<BonusUp>();
        g.AddComponent<SpriteRenderer>().sprite = Art(tag);
        return g;
    }

    static GameObject Player(int skin, GameObject pivot, GameObject effect, GameObject spark)
    {
        var g = Prefab("Player" + skin, "Player");
        var p = g.AddComponent<Player>();
        p.obj = pivot;
        p.effect = effect;
        p.effect2 = spark;
        // Kinematic, so gravity does not pull the player.
        g.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        g.AddComponent<CircleCollider2D>();
        var body = Make("Body", g);
        body.AddComponent<Animator>();
        body.AddComponent<SpriteRenderer>().sprite = Art("skin" + skin);
        // Above the body, at (0.4, 2.5).
        var hands = Make("Hands", g, x: 0.4f, y: 2.5f);
        hands.AddComponent<Hands>().speed = new[] { 100f, 180f, 60f };
        hands.AddComponent<CircleCollider2D>().radius = 0.6f;
        return g;
    }
}
