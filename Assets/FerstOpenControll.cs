/*
 * Runs the first-unlock sequence each time it is enabled. It queues every location panel (list
 * one) and character panel (list two) whose distance requirement is met but whose saved flag is
 * still 0. It then opens them one at a time with BuyLocation.OpenFerst(0), whose coroutine calls
 * Next when its animation ends. Next drops the head of the current list and opens the following
 * entry. List one is handled before list two, and End hides stopImage when both lists are empty.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FerstOpenControll : MonoBehaviour {

    public static FerstOpenControll Instance;

    public GameObject stopImage;
    public GameObject[] panels;
    public GameObject[] objPanelsOne;
    public GameObject[] objPanelsTwo;

    public List<GameObject> objListOne;
    public List<GameObject> objListTwo;

    public Scrollbar[] scrollBars;

    private int count;



    private void Awake(){
        // Only the first instance is kept as Instance.
        if (Instance == null) {
            Instance = this;
        }
    }

    private void OnEnable(){

        // The loop bound comes from objPanelsOne but also indexes objPanelsTwo, so objPanelsTwo
        // must be at least as long.
        for (int i = 0; i < objPanelsOne.Length; i++) {
            if (PlayerPrefs.GetInt("Location" + objPanelsOne [i].GetComponent<BuyLocation>().nameInt.ToString()) == 0 &&
               ShopControll.Instance.allDistance >= objPanelsOne [i].GetComponent<BuyLocation>().nideRecord) {
                
                objListOne.Add(objPanelsOne [i]);
            }
            if (PlayerPrefs.GetInt("Character" + objPanelsTwo [i].GetComponent<BuyLocation>().nameInt.ToString()) == 0 &&
                ShopControll.Instance.allDistance >= objPanelsTwo [i].GetComponent<BuyLocation>().nideRecord) {
                
                objListTwo.Add(objPanelsTwo [i]);
            }
        }

        One ();
    }

    private void One(){
        if (objListOne.Count > 0) {
            // The shop switches to panel 0 so the unlock plays on the visible panel.
            ShopControll.Instance.ChanjePanelShop(0);
            EnableOne();
        } else {
            Two();
        }
    }

    private void EnableOne(){
        if (objListOne.Count > 0) {
            objListOne[0].GetComponent<BuyLocation>().OpenFerst(0);

            // Finds the head's index among the panels. If no panel matches, count keeps its
            // previous value.
            for (int i = 0; i < objPanelsOne.Length; i++) {
                if (objListOne[0] == objPanelsOne [i]) {
                    count = i;
                } 
            }
            // Scrolls so the panel is visible: index 0 goes to the start, 1 to 0.6 and 2 to the
            // end. Any other index leaves the scrollbar as it is.
            switch (count) {
                case 0:
                    scrollBars [0].value = 0;
                    break;
                case 1:
                    scrollBars [0].value = 0.6f;
                    break;
                case 2:
                    scrollBars [0].value = 1;
                    break;
            }
        } else {
            Two ();
        }
    }

    public void Next(GameObject obj){
        // Whether panels[0] is active decides which list advances, so the shop panel on screen
        // must match the list being processed.
        if (panels [0].active) {
            // Remove deletes the first matching element, which here is the head itself.
            objListOne.Remove (objListOne [0]);
            EnableOne();
        } else {
            objListTwo.Remove (objListTwo [0]);
            EnableTwo();
        }
    }

    private void Two(){
        if (objListTwo.Count > 0) {
            ShopControll.Instance.ChanjePanelShop(1);
            EnableTwo();
        } else {
           End ();
        }
    }

    private void EnableTwo(){
        if (objListTwo.Count > 0) {
            objListTwo[0].GetComponent<BuyLocation>().OpenFerst(0);

            for (int i = 0; i < objPanelsTwo.Length; i++) {
                if (objListTwo [0] == objPanelsTwo [i]) {
                    count = i;
                } 
            }
            switch (count) {
                case 0:
                    scrollBars [1].value = 0;
                    break;
                case 1:
                    scrollBars [1].value = 0.6f;
                    break;
                case 2:
                    scrollBars [1].value = 1;
                    break;
            }
        } else {
            End ();
        }
    }

    private void Start () {
    
    }

    private void End(){
        stopImage.SetActive(false);
    }
}
