/*
 * Runs one play session of a bar-swinging runner. It reads saved progress and shop boosters,
 * spawns a location prefab whose Location script creates the player and hands it back, then turns
 * taps into a first jump, jumps off held bars and a limited number of double jumps. Hands calls
 * BrusOn when the player touches a bar. AddCount collects stars until four of them start a timed
 * flight steered by vertical swipes, and LateUpdate moves the camera and tracks distance and
 * unlocks. The flags coordinate everything: play waits for the first tap, game marks a running
 * run, move means airborne rather than held on a bar, and super means flight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameControll : MonoBehaviour
{

    /// <summary>
    /// Set in Awake; Hands, Location and other scripts reach the controller through it, and a
    /// second instance would overwrite it.
    /// </summary>
    public static GameControll Instance;
    public bool end;
    GameObject cam;
    /// <summary>
    /// Difficulty index taken from the shop; it selects the slot in record.
    /// </summary>
    int slojnost;    //сложность = слой                     
    /// <summary>
    /// Booster levels copied from the shop in GameStart: index 1 adds stars per pickup, 2 adds
    /// charges restored by RestoreJump, 3 caps double jumps and 4 adds flight seconds.
    /// </summary>
    public int[] bonusCount;

    //GamePlay
    public Text Distance;
    /// <summary>
    /// One distance unit is three world units of x, plus oldDist carried over from earlier falls.
    /// </summary>
    public int dist;
    /// <summary>
    /// Zeroed by GameStart, set on a fall and kept by GameContinue, so a continued run keeps
    /// counting.
    /// </summary>
    int oldDist;
    GameObject curLok;
    public GameObject locationPref, player;
    public Animator anim;
    public Image[] jumpImage;
    /// <summary>
    /// Also the index of the first dimmed icon: DoubleJump dims jumpImage[maxJump] after
    /// decrementing, and RestoreJump relights it before incrementing.
    /// </summary>
    public int maxJump; //Сколько можно сделать двойных прыжков                      
    public bool move, play, game;
    /// <summary>
    /// Number of coming bar grabs that keep the speed set by SetSpeed instead of the bar's own
    /// speed.
    /// </summary>
    public int count;
    public float speed;
    public float jumpForce;
    public bool rotPlayer;
    public float rotSpeed;
    /// <summary>
    /// Latch so the "down" trigger fires once per dip below -4; it re-arms only after the player
    /// climbs back to -2 or higher.
    /// </summary>
    bool down;

    //Brus
    public GameObject curBrus;
    /// <summary>
    /// Offset of the player past curBrus that scales the jump-off impulse in BrusJump.
    /// </summary>
    public float xx;
    /// <summary>
    /// Best distance per difficulty, saved under "record" plus the index.
    /// </summary>
    public int[] record;

    public GameObject recUp, recordPositoion;

    //Supermen
    [Header("SupermenConttroll")]
    public Image[] starImage;
    public Sprite[] startSprites;
    /// <summary>
    /// Stars gathered toward flight, clamped at 4.
    /// </summary>
    public int countSuper;
    public Image superCircle;
    public bool super;
    public float superSpeed, superUp;
    /// <summary>
    /// Last touch position, moved on every swipe event so steering is incremental.
    /// </summary>
    Vector3 startPos;
    public Image superImage;
    /// <summary>
    /// Flight seconds left, starting at 3 plus booster 4.
    /// </summary>
    float timerSuper;

    float superCircleFloat;

    //Tutorial
    [Header("Tutorial")]
    public GameObject[] tutorialObject;
    /// <summary>
    /// Saved step: 0 shows the first hint, 1 waits for a tap, 2 waits for the first flight, 3 waits
    /// for a swipe, and 23 matches no check, so no hint returns.
    /// </summary>
    public int tutor;

    //NewOpen

    int allDist;
    [Header("NewOpen")]
    public GameObject openPanel;
    public Text openText;
    /// <summary>
    /// 1 once an unlock has fired, saved under "ferstOpen" plus the index.
    /// </summary>
    public int[] ferstOpen;
    /// <summary>
    /// Combined distance each unlock needs, compared with multiples of 10.
    /// </summary>
    public int[] cenaOpen;
    /// <summary>
    /// The next unlock check fires when the combined distance reaches 10 * openCount.
    /// </summary>
    public int openCount;

    /// <summary>
    /// Skins 0, 1 and 4 fly upright; the others are turned -90 degrees, so each flight branch swaps
    /// local axes for them.
    /// </summary>
    int curSkin;

    private void Awake()
    {
        Instance = this;
        cam = GameObject.FindGameObjectWithTag("MainCamera");
        // Loaded before any run starts so Spawn can tell whether to show the first hint.
        tutor = PlayerPrefs.GetInt("tutor", 0);
    }

    public void GameStart()
    {
        osKjpLtQC3459icW5151MBZ8363ttDipBhxmRqO.Instance.SetGameSceneFlag(true);
        curSkin = PlayerPrefs.GetInt("playerSkin");
        AnalyticsWizard.Instance.StartLevel(-1, ShopControll.Instance.slojnostInt + 1);

        for (int i = 0; i < ferstOpen.Length; i++)
        {
            ferstOpen[i] = PlayerPrefs.GetInt("ferstOpen" + i, 0);
        }

        for (int i = 0; i < bonusCount.Length; i++)
        {
            // maxJump and the flight checks read boosters from bonusCount, so this copy must
            // precede them.
            bonusCount[i] = ShopControll.Instance.busterInt[i];
        }


        // jumpImage needs at least as many entries as booster 3; only that many icons are shown.
        maxJump = bonusCount[3];


        for (int i = 0; i < maxJump; i++)
        {
            jumpImage[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < record.Length; i++)
        {
            record[i] = PlayerPrefs.GetInt("record" + i, 0);
        }

        slojnost = ShopControll.Instance.slojnostInt;
        cam.transform.position = new Vector3(0, 0, -10);
        // Spawn destroys any old location and instantiates a new one whose Start creates the
        // player.
        Spawn();
        // First-jump input stays off until pusk sets play after 0.3 seconds.
        StartCoroutine("pusk");
        if (record[slojnost] > 0)
        {
            // A record of 20 puts the marker at x = 60, since one distance unit is three world
            // units.
            recordPositoion.transform.position = new Vector2(record[slojnost] * 3, 0);
        }
        Distance.text = "DISTANCE: 0";
        oldDist = 0;
        GMenu.Instance.pause = false;
        Time.timeScale = 1;
        rotPlayer = false;
        move = false;
        game = false;

        allDist = PlayerPrefs.GetInt("allDistance");
        openCount = PlayerPrefs.GetInt("openCount", 1);
        for (int i = 0; i < ferstOpen.Length; i++)
        {
            ferstOpen[i] = PlayerPrefs.GetInt("ferstOpen" + i, 0);
        }

    }

    /// <summary>
    /// Resumes after a fall with a new location and player but keeps oldDist, so falling at dist 40
    /// and then reaching x = 30 shows 40 + 30 / 3 = 50.
    /// </summary>
    public void GameContinue()
    {
        cam.transform.position = new Vector3(0, 0, -10);

        Spawn();
        StartCoroutine("pusk");

        GMenu.Instance.pause = false;
        Time.timeScale = 1;
        rotPlayer = false;
        move = false;
        game = false;

        allDist = PlayerPrefs.GetInt("allDistance");
        openCount = PlayerPrefs.GetInt("openCount", 1);
        for (int i = 0; i < ferstOpen.Length; i++)
        {
            ferstOpen[i] = PlayerPrefs.GetInt("ferstOpen" + i, 0);
        }
    }

    IEnumerator pusk()
    {
        yield return new WaitForSeconds(.3f);
        play = true;
    }

    void Update()
    {
        if (GMenu.Instance.pause == false)
        {
            if (play == true)
            {
                // Taps in the top 10 percent of the screen do not start the run, and the first
                // jump fires on release rather than press.
                if (Input.mousePosition.y < Screen.height * 0.9f)
                {
                    if (Input.GetMouseButtonUp(0))
                    {
                        game = true;
                        play = false;
                        FerstJump();
                    }
                }
            }


            if (game == true)
            {
                if (super == false)
                {
                    // Later taps count only below 80 percent of screen height; airborne taps spend
                    // a double jump, and taps while held on a bar jump off it.
                    if (Input.mousePosition.y < Screen.height * 0.8f)
                        if (Input.GetMouseButtonDown(0))
                        {
                            if (move == true)
                            {
                                if (maxJump > 0)
                                {
                                    DoubleJump();
                                }

                            }
                            else
                            {
                                BrusJump();
                            }
                        }

                    if (player.transform.position.y <= -4 && down == false)
                    {
                        anim.SetTrigger("down");
                        down = true;
                    }

                    if (player.transform.position.y >= -2 && down == true)
                    {
                        down = false;
                    }

                    // Below -10 the run ends: sound by skin, record update, oldDist saved for a
                    // continue, ShopControll told, player destroyed.
                    if (player.transform.position.y <= -10)
                    {
                        if (curSkin == 0 || curSkin == 1 || curSkin == 4)
                        {
                            AudioControll.Instance.LoseWin(4);
                        }
                        else
                        {
                            AudioControll.Instance.LoseWin(3);
                        }

                        game = false;
                        // The cast truncates x before the division, so x = 31.7 gives 31 / 3 = 10.
                        if ((int)player.transform.position.x / 3 > record[slojnost])
                        {
                            PlayerPrefs.SetInt("record" + slojnost, (int)player.transform.position.x / 3);
                            record[slojnost] = (int)player.transform.position.x / 3;
                        }
                        oldDist = dist;
                        ShopControll.Instance.AfterFall();
                        Destroy(player);
                    }
                }
                else if (super == true)
                {
                    // Skins 0, 1 and 4 move along local right. The others, turned -90 degrees by
                    // SupermanOn, move along local up, which then points world right.
                    if (curSkin == 0 || curSkin == 1 || curSkin == 4)
                    {
                        player.transform.Translate(Vector2.right * superSpeed * Time.deltaTime);
                    }

                    else
                    {
                        player.transform.Translate(Vector2.up * superSpeed * Time.deltaTime);
                    }

                    // The timer counts scaled time, so it stands still while the swipe hint freezes
                    // time.
                    timerSuper -= Time.deltaTime;
                    // Falls from 1 to 0; with booster 4 at 2 the timer starts at 5, so half a
                    // circle means 2.5 seconds left.
                    superCircle.fillAmount = timerSuper / (3 + bonusCount[4]);
                    if (timerSuper <= 0)
                    {
                        SupermanOff();
                    }
                    if (Input.touchCount > 0)
                    {
                        Touch touch = Input.touches[0];
                        switch (touch.phase)
                        {
                            case TouchPhase.Began:
                                startPos = touch.position;
                                break;

                            case TouchPhase.Moved:
                                // The first swipe while the flight hint is up finishes the
                                // tutorial.
                                if (tutor == 3)
                                {
                                    AnalyticsWizard.Instance.CompleteTutorial(2);
                                    TutorOff();
                                }
                                // Because startPos follows each event, deltaY is the change since
                                // the last move, and every event moves the player by superUp *
                                // deltaTime.
                                float deltaY = touch.position.y - startPos.y;
                                startPos = touch.position;
                                if (deltaY > 0)
                                {
                                    // Upward steering stops at y 7 and downward at y -2; for
                                    // turned skins local -right is world up.
                                    if (player.transform.position.y < 7)
                                    {
                                        if (curSkin == 0 || curSkin == 1 || curSkin == 4)
                                        {
                                            player.transform.Translate(Vector2.up * superUp * Time.deltaTime);
                                        }

                                        else
                                        {
                                            player.transform.Translate(Vector2.right * -superUp * Time.deltaTime);
                                        }


                                    }

                                }
                                if (deltaY < 0)
                                {
                                    if (player.transform.position.y > -2)
                                    {
                                        if (curSkin == 0 || curSkin == 1 || curSkin == 4)
                                        {
                                            player.transform.Translate(Vector2.up * -superUp * Time.deltaTime);
                                        }

                                        else
                                        {
                                            player.transform.Translate(Vector2.right * superUp * Time.deltaTime);
                                        }


                                    }


                                }
                                break;

                        }
                    }


                }
            }
        }
    }

    /// <summary>
    /// Shows hint 0 at step 0 or hint 1 at step 2, moves the step to its waiting value and freezes
    /// time until TutorOff.
    /// </summary>
    void TutorOn()
    {
        if (tutor == 0)
        {
            tutorialObject[0].SetActive(true);
        }
        else if (tutor == 2)
        {
            tutorialObject[1].SetActive(true);
        }
        tutor++;

        Time.timeScale = 0;
    }

    /// <summary>
    /// Step 1 advances to 2 and then waits for the first flight; any other step closes hint 1 and
    /// jumps by 20. The step is saved either way.
    /// </summary>
    void TutorOff()
    {
        if (tutor == 1)
        {
            AnalyticsWizard.Instance.CompleteTutorial(1);
            tutorialObject[0].SetActive(false);
            tutor++;
        }
        else
        {
            tutorialObject[1].SetActive(false);
            tutor += 20;
        }

        Time.timeScale = 1;
        PlayerPrefs.SetInt("tutor", tutor);
    }

    void LateUpdate()
    {
        if (move == true && game == true)
        {
            // Lerp at 0.5 halves the gap to a point 2 units ahead each frame; the next line pins y
            // at 0 and z at -10.
            cam.transform.position = Vector2.Lerp(cam.transform.position, new Vector2(player.transform.position.x + 2, 0), 0.5f);
            cam.transform.position = new Vector3(cam.transform.position.x, 0, -10);
            dist = (int)player.transform.position.x / 3 + oldDist;
            Distance.text = "DISTANCE: " + dist;
            // With allDist 95 and openCount 10, threshold 100 is met at dist 5; openCount then
            // becomes 11, so the next check waits for 110.
            if (dist + allDist >= 10 * openCount)
            {
                FerstOpenControll(10 * openCount);
            }
            if (rotPlayer == true)
            {
                player.transform.Rotate(Vector3.forward * rotSpeed * Time.deltaTime);
            }
        }

        // Input is still read at time scale 0, so a tap closes the frozen first hint.
        if (tutor == 1 && Input.GetMouseButtonDown(0))
        {
            TutorOff();
        }
    }

    /// <summary>
    /// The first hint appears only when a location spawns at tutorial step 0.
    /// </summary>
    void Spawn()
    {
        if (curLok != null)
        {
            Destroy(curLok);
        }
        curLok = Instantiate(locationPref, new Vector3(0, 0, 0), transform.rotation);

        if (tutor == 0)
        {
            TutorOn();
        }
    }

    /// <summary>
    /// Restores 1 + booster 2 charges up to the cap; with a cap of 3, one charge left and booster 2
    /// at 1, icons 1 and 2 light and maxJump becomes 3.
    /// </summary>
    public void RestoreJump()
    {
        for (int i = 0; i < (1 + bonusCount[2]); i++)
        {
            if (maxJump < bonusCount[3])
            {
                jumpImage[maxJump].color = new Color32(255, 255, 255, 255);
                maxJump++;
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Hands calls this before BrusOn for fast and low bars.
    /// </summary>
    public void SetSpeed(float spd, int cnt)
    {
        speed = spd;
        count = cnt;
    }

    public void BrusOn(GameObject obj, float spd)
    {
        AudioControll.Instance.SoundPlay(2);
        // Gravity is restored here because SuperStop leaves it at the zero set for flight.
        player.GetComponent<Rigidbody2D>().gravityScale = 1;
        if (super == true)
        {
            super = false;
            SuperStop();
        }
        // A fast bar sets count 2, so this grab leaves 1; the next normal bar uses 0 and still
        // spins fast; only the grab after that returns to its own speed.
        if (count <= 0)
        {
            speed = spd;
        }
        else
        {
            count--;
        }

        ShopControll.Instance.TextUp(5);
        move = false;
        // With physics off and the bar as parent, the player rides the bar until BrusJump or
        // BrusOff undo both.
        player.GetComponent<Rigidbody2D>().simulated = false;
        player.transform.parent = obj.transform;
        obj.GetComponent<Brus>().RotOn(speed);

    }

    /// <summary>
    /// Lets go without a jump impulse and resumes physics.
    /// </summary>
    public void BrusOff()
    {
        move = true;
        player.transform.parent = null;
        player.GetComponent<Rigidbody2D>().simulated = true;
        anim.SetTrigger("down");
    }

    /// <summary>
    /// The player starts kinematic or static until this first impulse of (6, 6).
    /// </summary>
    public void FerstJump()
    {
        move = true;
        player.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        player.GetComponent<Rigidbody2D>().AddForce(new Vector2(6, 6), ForceMode2D.Impulse);
        anim.SetTrigger("fersJump");
    }

    public void BrusJump()
    {
        AudioControll.Instance.SoundPlay(4);
        move = true;
        player.transform.parent = null;
        player.GetComponent<Rigidbody2D>().simulated = true;
        // A player 2.5 right of the bar gives xx = 1.5 and an impulse of (6, 9); a player behind
        // it gets -0.2, so (-0.8, 9).
        xx = player.transform.position.x - curBrus.transform.position.x - 1;
        if (xx < 0)
        {
            xx = -0.2f;
        }
        // Zeroing velocity first makes the impulse alone decide the jump.
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        player.GetComponent<Rigidbody2D>().AddForce(new Vector2(4 * xx, 9), ForceMode2D.Impulse);
        anim.SetTrigger("jump");
        StartCoroutine("rotatePlayer", .5f);
    }

    public void DoubleJump()
    {

        if (super == false)
        {
            maxJump--;
            // Dimmed to alpha 150 rather than hidden, so RestoreJump can relight it.
            jumpImage[maxJump].color = new Color32(255, 255, 255, 150);
            player.transform.rotation = Quaternion.Euler(0, 0, 0);
            anim.SetTrigger("jump");
            player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
            player.GetComponent<Rigidbody2D>().AddForce(new Vector2(4, 8), ForceMode2D.Impulse);
            StartCoroutine("rotatePlayer", .6f);
        }
    }

    public void Restart()
    {
        // Resets charges, stars and the speed carry, then destroys the location and player so the
        // next GameStart spawns fresh ones.
        maxJump = bonusCount[3];

        for (int i = 0; i < maxJump; i++)
        {
            jumpImage[i].color = new Color32(255, 255, 255, 255);
        }

        countSuper = 0;
        for (int i = 0; i < starImage.Length; i++)
        {
            starImage[i].sprite = startSprites[0];
        }

        count = 0;
        Distance.text = "DISTANCE: 0";
        // Parks the record marker at (-30, -30) away from the track until GameStart places it
        // again.
        recordPositoion.transform.position = new Vector2(-30, -30);
        Destroy(curLok);
        Destroy(player);
    }

    /// <summary>
    /// Unlike Restart, keeps stars and count and shows the distance carried into the continue.
    /// </summary>
    public void Continue()
    {
        maxJump = bonusCount[3];

        for (int i = 0; i < maxJump; i++)
        {
            jumpImage[i].color = new Color32(255, 255, 255, 255);
        }

        Distance.text = "DISTANCE: " + dist;

        Destroy(curLok);
        Destroy(player);
    }

    /// <summary>
    /// Spins after 0.2 seconds for the given time, then returns the animation to "fly".
    /// </summary>
    IEnumerator rotatePlayer(float time)
    {
        yield return new WaitForSeconds(0.2f);
        rotPlayer = true;
        yield return new WaitForSeconds(time);
        rotPlayer = false;
        anim.SetTrigger("fly");

    }

    public void Record()
    {
        recUp.SetActive(true);
        recUp.transform.position = new Vector3(player.transform.position.x, player.transform.position.y + 2, 0);
    }

    /// <summary>
    /// Stops any jump spin so the flight pose set below stays fixed.
    /// </summary>
    public void SupermanOn()
    {
        StopCoroutine("rotatePlayer");
        rotPlayer = false;
        anim.SetTrigger("fly");
        super = true;
        superImage.gameObject.SetActive(true);
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);

        if (curSkin == 0 || curSkin == 1 || curSkin == 4)
        {
            player.transform.rotation = Quaternion.Euler(0, 0, 0);
        }

        else
        {
            player.transform.rotation = Quaternion.Euler(0, 0, -90);
        }

        rotPlayer = false;
        anim.SetTrigger("superman");
        // With no gravity, only the Update translations move the player during flight.
        player.GetComponent<Rigidbody2D>().gravityScale = 0;
        // Reads the shop value directly; it equals bonusCount[4] after GameStart.
        timerSuper = 3 + ShopControll.Instance.busterInt[4];
        if (tutor == 2)
        {
            TutorOn();
        }
    }

    /// <summary>
    /// Timer end: restores gravity and pose, pushes forward with (8, 0) and clears the stars.
    /// </summary>
    public void SupermanOff()
    {
        super = false;
        anim.SetTrigger("superOff");
        superImage.gameObject.SetActive(false);
        player.GetComponent<Rigidbody2D>().gravityScale = 1;

        if (curSkin == 0 || curSkin == 1 || curSkin == 4)
        {
            player.transform.rotation = Quaternion.Euler(0, 0, 0);
        }

        else
        {
            player.transform.rotation = Quaternion.Euler(0, 0, -90);
        }
        player.GetComponent<Rigidbody2D>().AddForce(new Vector2(8, 0), ForceMode2D.Impulse);
        for (int i = 0; i < starImage.Length; i++)
        {
            starImage[i].sprite = startSprites[0];
            superCircle.fillAmount = 0;
        }
        countSuper = 0;
    }

    /// <summary>
    /// Used when a bar is grabbed mid-flight: no push, and BrusOn restores gravity.
    /// </summary>
    public void SuperStop()
    {
        player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        super = false;
        anim.SetTrigger("superOff");
        superImage.gameObject.SetActive(false);
        for (int i = 0; i < starImage.Length; i++)
        {
            starImage[i].sprite = startSprites[0];
            superCircle.fillAmount = 0;
        }
        countSuper = 0;
    }

    public void AddCount()
    {

        if (curSkin == 0 || curSkin == 1 || curSkin == 4)
        {
            AudioControll.Instance.LoseWin(5);
        }
        else
        {
            AudioControll.Instance.LoseWin(1);
        }

        // With booster 1 at 1, each pickup adds 2 stars, so the second pickup starts flight.
        countSuper += 1 + Instance.bonusCount[1];
        if (countSuper >= 4)
        {
            // The clamp keeps the star loop within four entries; SupermanOn runs first, so all
            // four stars light during flight.
            countSuper = 4;
            superCircle.fillAmount = 1;
            SupermanOn();
        }
        for (int i = 0; i < countSuper; i++)
        {
            starImage[i].sprite = startSprites[1];
        }
    }

    void FerstOpenControll(int value)
    {
        openCount++;
        for (int i = 0; i < cenaOpen.Length; i++)
        {
            // Indexes 0 and 1 unlock difficulties, 2 to 4 stadiums, and 5 up characters; several
            // can fire at one threshold, each saving its flag.
            if (ferstOpen[i] == 0 && value >= cenaOpen[i])
            {
                if (i >= 5)
                {
                    openText.text = "New character unlocked";
                }
                else if (i >= 2)
                {
                    openText.text = "New stadium unlocked";
                }
                else if (i < 2)
                {
                    openText.text = "New difficulty level unlocked";
                }
                PlayerPrefs.SetInt("ferstOpen" + i, 1);
                ferstOpen[i] = 1;
                openPanel.SetActive(true);
                StartCoroutine(CloseOpen());
            }
        }
    }

    IEnumerator CloseOpen()
    {
        yield return new WaitForSeconds(2);
        openPanel.SetActive(false);
    }




}
