/*
 * Runs a shop entry for a location or character that unlocks by total distance. Start loads the
 * saved state, shows either a reward button or the distance quest, and opens the entry if a first
 * unlock was recorded. OpenFerst plays an unlock animation, then saves both flags and removes the
 * block. Change and ChangeCharacters apply the skin only once the entry is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BuyLocation : MonoBehaviour {

    public int[] analitycs;
    public GameObject block;
	public string nameString;
	public int nameInt;
	public int count;
    public int nideRecord;
    public bool open;
    public bool openFerst;
    public Text quest;
    public GameObject rewardButton;
    public bool rewardBool;
    public Animator anim;


    void Start(){
        count = PlayerPrefs.GetInt(nameString + nameInt.ToString(), 0);
        if (count == 0 && rewardBool) {
            rewardButton.SetActive(true);
        } else if (count == 0 && !rewardBool) {
            quest.gameObject.SetActive(true);
        }
        // The value is clamped so the quest never shows negative metres: needing 500 after walking
        // 650 shows 0.
        int distLeft = nideRecord - ShopControll.Instance.allDistance;
        if (distLeft < 0) {
            distLeft = 0;
        }
        quest.text = "Pass through " + distLeft.ToString() + " meters to unlock";

        // An entry with nameInt 0 is skipped by this check.
        if (nameInt != 0 && PlayerPrefs.GetInt("Ferst" + nameString + nameInt.ToString()) == 1) {
            Open();
        }
    }

	public void OpenFerst(int rw){
        AnalyticsWizard.Instance.BuyItem(analitycs[0], analitycs[1]);
        rewardButton.SetActive(false);
        StartCoroutine(OpenFerstCor(rw));
	}

    public IEnumerator OpenFerstCor(int rw) {

        AudioControll.Instance.LoseWin(6);

        anim.enabled = true;

        // The two-second wait lets the unlock animation play before the flags are saved and the
        // block is removed.
        yield return new WaitForSeconds(2);

        PlayerPrefs.SetInt(nameString + nameInt.ToString(), 1);
        PlayerPrefs.SetInt("Ferst" + nameString + nameInt.ToString(), 1);

        // Only rw 0 calls back into FerstOpenControll, which then moves on to the next queued
        // entry.
        if (rw == 0) {
            FerstOpenControll.Instance.Next(gameObject);
        }
        Open();
    }

	void Open(){
		open = true;
        block.SetActive(false);
	}

    public void Change(){
        if (open) {
            ShopControll.Instance.ChangeLevelSkin(nameInt);
        }
    }

    public void ChangeCharacters(){
        if (open) {
            ShopControll.Instance.ChangePlayerSkin(nameInt);
        }
    }
}
