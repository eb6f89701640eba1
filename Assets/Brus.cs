/*
 * Drives a rotating bar. It stays still until RotOn sets a speed scaled by difficulty. If inviz is
 * set, the bar also fades while it spins, and after five seconds it drops the player once, only if
 * GameControll still holds this bar as curBrus.
 */
using UnityEngine;

public class Brus : MonoBehaviour {
	public float speed; 
	public bool inviz;
	private float time = 5;
    private bool rot;

    private void Update () {
        
        if (rot) {
            transform.Rotate(Vector3.forward * speed * Time.deltaTime);
            if (inviz) {
                time -= Time.deltaTime;
                // Color32 converts to a Color with an alpha of 1/255, so the bar fades over about
                // 255 frames.
                gameObject.GetComponent<SpriteRenderer>().color -= new Color32(0, 0, 0, 1);
                // Drops the player once, and only while it still hangs from this bar.
                if (time <= 0) {
                    inviz = false;
                    if (GameControll.Instance.curBrus == gameObject) {
                        GameControll.Instance.BrusOff();
                    }
                }
            }
        }
	}

    public void RotOn(float i){
        speed = i;
        rot = true;
        // Difficulty 0 cuts speed by 15% and difficulty 2 raises it by 15%: a speed of 100 becomes
        // 85 or 115. Any other value keeps the given speed.
        switch (ShopControll.Instance.slojnostInt) {
            case 0:
                speed *= 0.85f;
                break;
            case 1:
                break;
            case 2:
                speed *= 1.15f;
                break;
        }
    }
}
