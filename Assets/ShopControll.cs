/*
 * Holds the game scene's menu and end-of-run state: coins, chosen difficulty, shop tab, booster
 * counts, level records, skins and total distance. Awake loads each of these from PlayerPrefs, and
 * each setter writes its value back when it changes. UI buttons call the public methods to switch
 * panels and selections, and game code calls TextUp during a run to collect coins into finalMoney.
 * At the end of a run, AfterFall either calls Lose or shows panels[7]. Lose saves the distance and
 * new balance, then after a short realtime delay counts up the run's coins and then the total
 * balance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ShopControll : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to wake sets this; Slojnost reads records and allDistance through
    /// it.
    /// </summary>
    public static ShopControll Instance;
    public int money;
    public Text Money;
    private int curPanel;
    public GameObject[] panels;
    public Image[] buttonsImage;
    public int[] records;
    [Header("Slojnost Contrll")]
    public int allDistance;
    public GameObject[] slojnostObj;
    public int slojnostInt;
    [Header("Shop Panel Controll")]
    public GameObject[] shopPanel;
    public int shopInt;
    [Header(" Buster Buy")]
    public int[] busterInt;
    [Header("Lvel Change")]
    public int levelSkinInt;
    public GameObject[] buttonLevel;
    public Image[] Back;
    public Sprite[] backSprite;
    [Header("Skin Shange")]
    public int playerSkinInt;
    public GameObject[] buttonPlayer;
    [Header("Game Stage")]
    public GameObject textUp;
    public int finalMoney;
    public float animationSpeed;
    public int animValue;
    public Text[] finalMoneys;
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        money = PlayerPrefs.GetInt("money", 0);
        Money.text = money.ToString();
        slojnostInt = PlayerPrefs.GetInt("slojInt", 0);
        // The saved difficulty index must fall within slojnostObj, because its outline marks the
        // current choice.
        slojnostObj[slojnostInt].GetComponent<Outline>().enabled = true;
        // shopInt starts from its serialized value; the grey tint marks that tab as selected, the
        // same tint ChanjePanelShop uses.
        buttonsImage[shopInt].color = new Color32(200, 200, 200, 200);

        // Five booster slots are read, so busterInt needs at least five entries; slot 3 defaults
        // to 2 when never saved and the others default to 0.
        for(int i = 0; i < 5; i++)
        {
            if(i == 3)
            {
                busterInt[3] = PlayerPrefs.GetInt("buster" + i.ToString(),2);
            }
            else
            {
                busterInt[i] = PlayerPrefs.GetInt("buster" + i.ToString(), 0);
            }
        }
        for (int i = 0; i < records.Length; i++)
        {
            records[i] = PlayerPrefs.GetInt("record" + i.ToString(), 0);
        }
        levelSkinInt = PlayerPrefs.GetInt("levelSkin", 0);
        // levelSkinInt already holds the saved index, so ChangeLevelSkin clears and re-enables the
        // same outline while it applies the background sprites.
        ChangeLevelSkin(levelSkinInt);
        buttonLevel[levelSkinInt].GetComponent<Outline>().enabled = true;

        playerSkinInt = PlayerPrefs.GetInt("playerSkin", 0);
        // Only the button outline and saved index change; no player sprite is set here.
        ChangePlayerSkin(playerSkinInt);

        allDistance = PlayerPrefs.GetInt("allDistance", 0);

        panels[1].SetActive(false);
        
    }
    // Use this for initialization
    void Start()
    {
        Advertisement.Instance.SetGameSceneFlag(false);
    }

    public void ChangeMoney(int i)
    {
        // A negative i spends coins; the balance is not checked against zero here.
        money += i;
        Money.text = money.ToString();
        PlayerPrefs.SetInt("money", money);
    }
    public void ChanjeSlojnost(int i)
    {
       // Only a difficulty whose Slojnost reports open can be chosen; clicking a locked one does
       // nothing, not even the click sound.
       if(slojnostObj[i].GetComponent<Slojnost>().open)
        {
            GMenu.Instance.BClick();
            slojnostObj[slojnostInt].GetComponent<Outline>().enabled = false;
            slojnostInt = i;
            slojnostObj[slojnostInt].GetComponent<Outline>().enabled = true;
            PlayerPrefs.SetInt("slojInt", slojnostInt);
        }
    }
    public void ShopOn()
    {
        GMenu.Instance.BClick();
        panels[0].SetActive(false);
        panels[1].SetActive(true);
    }
    public void OpenAllLevel()
    {
        // Writes 1000 into every saved record, then reloads scene index 1 so that Awake reads the
        // new values.
        for (int i = 0; i < records.Length; i++)
        {
            PlayerPrefs.SetInt("record" + i.ToString(), 1000);
        }
        Application.LoadLevel(1);
    }
    public void ChanjePanelShop(int i)
    {
        GMenu.Instance.BClick();
        // The old tab is untinted and hidden before the switch, so only one tab is tinted and
        // shown at a time.
        buttonsImage[shopInt].color = new Color32(255, 255, 255, 255);
        shopPanel[shopInt].SetActive(false);
        shopInt = i;
        buttonsImage[shopInt].color = new Color32(200, 200, 200, 200);
        shopPanel[shopInt].SetActive(true);
    }
    public void BackToSlojnist()
    {
        GMenu.Instance.BClick();
        panels[0].SetActive(true);
        panels[1].SetActive(false);
    }
    public void PlayGame()
    {
        GMenu.Instance.BClick();
        panels[1].SetActive(false);
        panels[2].SetActive(true);
        panels[3].SetActive(false);
        GameControll.Instance.GameStart();
    }
    public void ChangeBuster(int i)
    {
        // Adds one booster of type i and saves it at once; no coins are taken here.
        busterInt[i]++;
        PlayerPrefs.SetInt("buster" + i.ToString(), busterInt[i]);
    }
    public void ChangeLevelSkin(int i)
    {
        buttonLevel[levelSkinInt].GetComponent<Outline>().enabled = false;
        levelSkinInt = i;
        // Both background images get the same sprite, so backSprite needs an entry for every skin
        // index.
        Back[0].sprite = backSprite[i];
        Back[1].sprite = backSprite[i];
        PlayerPrefs.SetInt("levelSkin", i);
         buttonLevel[levelSkinInt].GetComponent<Outline>().enabled = true;
    }
    public void ChangePlayerSkin(int i)
    {
        buttonPlayer[playerSkinInt].GetComponent<Outline>().enabled = false;
        playerSkinInt = i;
        PlayerPrefs.SetInt("playerSkin", i);
        buttonPlayer[playerSkinInt].GetComponent<Outline>().enabled = true;
    }
    public void Restart()
    {
        GameControll.Instance.Restart();
        panels[5].SetActive(false);
        panels[4].SetActive(false);
        panels[2].SetActive(true);
        // Clears the coins from the run that ended, so the next end screen counts from zero.
        finalMoney = 0;
        GameControll.Instance.GameStart();
    }
    /// <summary>
    /// Unlike Restart, finalMoney is kept here, so coins collected before and after continuing are
    /// added up at the end.
    /// </summary>
    public void Continue()
    {
        GameControll.Instance.Continue();
        panels[5].SetActive(false);
        panels[4].SetActive(false);
        panels[2].SetActive(true);
        GameControll.Instance.GameContinue();
    }
    public void TextUp(int i)
    {
        // Turning the popup off and on again reruns its OnEnable, which shows the new amount and
        // restarts its timer.
        textUp.SetActive(false);
        textUp.GetComponent<texUP>().money = i;
        textUp.SetActive(true);
        finalMoney += i;
    }
    public void AfterFall()
    {
        // With ads off the run ends at once; otherwise panels[7] is shown and Lose is not called
        // here.
        if (!GameSettings.Ads)
        {
            Lose();
        }
        else
        {
            panels[7].SetActive(true);
        }
    }
    public void Lose()
    {
        // Analytics receive the difficulty as a 1-based number.
        AnalyticsWizard.Instance.LoseLevel(slojnostInt + 1);
        Advertisement.Instance.Show("lose");
        panels[7].SetActive(false);
        StartCoroutine(EndFerst());
        // The run's distance is added to the saved total, not to the in-memory allDistance.
        allDistance = PlayerPrefs.GetInt("allDistance") + GameControll.Instance.dist;
        PlayerPrefs.SetInt("allDistance", allDistance);
        // The saved balance includes the run's coins now, but the in-memory money only rises later
        // in EndScore, so the end screen can count from the old balance.
        PlayerPrefs.SetInt("money", money + finalMoney);
    }
    IEnumerator EndFerst()
    {
        // Unscaled time is used, so the delay still ends when timeScale is 0.
        yield return new WaitForSecondsRealtime(0.1f);
        StartCoroutine(EndScore(0));
        panels[2].SetActive(false);
        panels[4].SetActive(true);
        AudioControll.Instance.SoundPlay(5);

    }
    /// <summary>
    /// Shows value, waits, then starts itself again with value + animValue until it reaches
    /// finalMoney, where it snaps to the exact amount; with finalMoney 25 and animValue 10 the
    /// display runs 0, 10, 20, 30, 25. animValue must be positive for the count to finish.
    /// </summary>
    IEnumerator EndScore(int value)
    {
        finalMoneys[0].text = value.ToString();
        finalMoneys[1].text = money.ToString();
        yield return new WaitForSecondsRealtime(animationSpeed);
        if(value < finalMoney)
        {
            value += animValue;
            finalMoneys[0].text = value.ToString();
            StartCoroutine(EndScore(value));
        }
        else
        {
            value = finalMoney;
            finalMoneys[0].text = value.ToString();

            // Starts counting the total from the old balance before money is raised, so
            // AllScoreAnimation's first comparison already sees the new total.
            StartCoroutine(AllScoreAnimation(money));
            money += finalMoney;

            StopCoroutine("EndScore");
        }
    }
    IEnumerator AllScoreAnimation(int value)
    {
        finalMoneys[1].text = value.ToString();
        yield return new WaitForSecondsRealtime(animationSpeed);
        // Each step shows value before adding animValue; with an old balance of 100, a new one of
        // 125 and animValue 10, it shows 100, 110, 120, 130 and then snaps to 125.
        if (value < money)
        {
            value += animValue;

            StartCoroutine(AllScoreAnimation(value));
        }
        else
        {
            value = money;
            finalMoneys[1].text = value.ToString();

            StopCoroutine("AllScoreAnimation");
        }
    }
    public void NoMoneyOn()
    {
        // Reports the event to analytics before opening the not-enough-coins panel.
        AnalyticsWizard.Instance.NoMoney();
        panels[6].SetActive(true);
    }
    public void NoMoneyOff()
    {
        panels[6].SetActive(false);
    }
}
