/*
 * Shows a floating coin popup: on enable it writes "+amount" unless rec is set, moves to the
 * camera's x position and restores full opacity. It then rises at speed while its first child's
 * text fades, and it turns itself off after 1.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class texUP : MonoBehaviour {
    public Text Money;
    public int money;
    public float speed;
    public bool rec;
	void OnEnable () {
        if (!rec)
        {
            Money.text = "+" + money.ToString();
        }
        transform.position = new Vector3(Camera.main.transform.position.x, 0, 0);
        gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().color = new Color32(255, 255, 255, 255);
        StartCoroutine("end");
	}
    void LateUpdate()
    {
        transform.Translate(Vector2.up * speed * Time.deltaTime);
        Text t = gameObject.transform.GetChild(0).gameObject.GetComponent<Text>();
        // Alpha drops by 2/255 each frame, so how fast it fades depends on the frame rate.
        t.color = t.color - new Color32(0, 0, 0, 2);
    }
    IEnumerator end()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }
}
