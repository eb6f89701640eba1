/*
 * Runs one difficulty button whose unlock is saved in PlayerPrefs under "Level" plus its index i.
 * Start shows the best record and the distance still needed, both read from ShopControll.Instance.
 * The first time allDistance reaches nideRecord it plays the unlock animation; once unlocked, the
 * button opens at once. Open hides the lock cover and sets open, which ShopControll checks before
 * allowing a selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Slojnost : MonoBehaviour {
    public int[] analitycs;
    public GameObject close;
	public int i;
    public int curRecord;
    public int nideRecord;
    public Text bestScore;
    public Text quest;
    public GameObject rewardButton;
    public bool open;
    public Animator anim;
    private int openId;
	// Use this for initialization
	void Start () {
        openId = PlayerPrefs.GetInt("Level" + i.ToString());

        bestScore.text = "Best score: " + ShopControll.Instance.records[i].ToString() + " m";
        // Clamped at zero: a nideRecord of 500 with an allDistance of 650 shows 0 instead of -150.
        int distLeft = nideRecord - ShopControll.Instance.allDistance;
        if(distLeft <0)
        {
            distLeft = 0;
        }
            quest.text = "Pass through " + distLeft.ToString() + " meters to unlock";
        // Index 0 never takes either unlock path here.
        if(openId == 0 && i != 0 && ShopControll.Instance.allDistance >= nideRecord)
        {
            StartCoroutine(AnimOpenFerst());
        }
        else if (i != 0 && openId == 1)
        {
            Open();
        }
	}
    private void OnEnable()
    {
        // Checks the saved flag again on every enable, so a button unlocked while hidden opens
        // when shown.
        if (i != 0 && PlayerPrefs.GetInt("Level" + i.ToString()) == 1)
        {
            Open();
        }
    }
    public void OpenFerst()
    {
        StartCoroutine(AnimOpenFerst());        
    }
    IEnumerator AnimOpenFerst()
    {
        rewardButton.SetActive(false);
        AudioControll.Instance.LoseWin(6);
        AnalyticsWizard.Instance.BuyLocation(analitycs[0]);
        // The unlock is saved before the two-second wait, so it is kept even if the animation does
        // not finish.
        PlayerPrefs.SetInt("Level" + i.ToString(), 1);
        anim.enabled = true;
        yield return new WaitForSeconds(2f);
        PlayerPrefs.SetInt("Level" + i.ToString(), 1);
        anim.enabled = false;
        Open();
    }
    void Open()
    {
        close.SetActive(false);
        open = true;
    }
}
