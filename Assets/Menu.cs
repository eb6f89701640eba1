/*
 * Drives the main menu: button handlers play a click sound, swap two panels and load scene index
 * 1. A load listener registered in Awake hides panels[7] and shows the cheat object only when
 * cheats are enabled, and OnDestroy removes that listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {
    public AudioSource buttonClick;
    public AudioClip click;
    public GameObject[] panels;
    public GameObject[] shopButton;
    public int money;
    public Text[] Money;
    public GameObject[] Levels;
    int lvl;
    public GameObject[] colorOn;
    public GameObject[] dopButton;
    public GameObject cht;
    void Awake()
    {
        LoadFields.AddOnLoadListener(LoadOff);
    }

    void LoadOff(bool off)
    {
        panels[7].SetActive(false);
        cht.SetActive(GameSettings.cheats);
    }
    void OnDestroy()
    {
        LoadFields.RemoveOnLoadListener(LoadOff);
    }
    void Start () { }

    public void BClick()
    {
        buttonClick.PlayOneShot(click);
    }
    public void License()
    {
        BClick();
        // The choice depends on whether panels[1] is showing: when hidden it replaces panels[0],
        // otherwise panels[0] comes back.
        if (!panels[1].active)
        {
            panels[0].SetActive(false);
            panels[1].SetActive(true);
        }
        else
        {
            panels[1].SetActive(false);
            panels[0].SetActive(true);
        }
    }
    public void PlayLevel()
    {
        Application.LoadLevel(1);
    }
}
