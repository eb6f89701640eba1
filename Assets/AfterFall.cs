/*
 * Runs a countdown ring after a fall. Each enable refills the circle, then Update drains it by 0.3
 * per second, so an untouched ring empties in about 3.3 seconds and calls Lose. ContinueStart or
 * Lose stops the draining.
 */
using UnityEngine;
using UnityEngine.UI;

public class AfterFall : MonoBehaviour {

	public Image circle;
    private bool fillOff;

    private void OnEnable(){
        fillOff = false;
        circle.fillAmount = 1;
    }

	private void Update(){
        if (!fillOff){
            circle.fillAmount -= 0.3f * Time.deltaTime;
            // The exact zero test is reached because Unity clamps Image.fillAmount to the 0–1
            // range.
            if (circle.fillAmount == 0) {
                Lose();
            }
        }
	}

    public void ContinueStart(){
        fillOff = true;
    }

	public void Continue(){
        ShopControll.Instance.Continue ();
	}

    public void Lose(){
        fillOff = true;
        ShopControll.Instance.Lose();
    }
}
