/*
 * Attaches the player to a bar when the hands' trigger touches it. The bar's tag picks an entry of
 * speed, the bar's CircleCollider2D is turned off so it is grabbed only once, GameControll.BrusOn
 * holds the player, and Player.newPos receives the bar. Fast and low bars first call SetSpeed with
 * a count of 2, so their speed carries to the next grab.
 */
using UnityEngine;

public class Hands : MonoBehaviour
{
    public float[] speed;
    // Start is called before the first frame update
    void Start()
    {

    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "normal")
        {
            col.gameObject.GetComponent<CircleCollider2D>().enabled = false;
            GameControll.Instance.BrusOn(col.gameObject, speed[0]);
            Player.Instance.newPos(col.gameObject);
        }
        if (col.gameObject.tag == "fast")
        {
            col.gameObject.GetComponent<CircleCollider2D>().enabled = false;
            GameControll.Instance.SetSpeed(speed[1], 2);
            GameControll.Instance.BrusOn(col.gameObject, speed[1]);
            Player.Instance.newPos(col.gameObject);
        }
        if (col.gameObject.tag == "low")
        {
            col.gameObject.GetComponent<CircleCollider2D>().enabled = false;
            GameControll.Instance.SetSpeed(speed[2], 2);
            GameControll.Instance.BrusOn(col.gameObject, speed[2]);
            Player.Instance.newPos(col.gameObject);
        }

        // Handled like a normal bar with speed[0].
        if (col.gameObject.tag == "inviz")
        {
            col.gameObject.GetComponent<CircleCollider2D>().enabled = false;
            GameControll.Instance.BrusOn(col.gameObject, speed[0]);
            Player.Instance.newPos(col.gameObject);
        }
    }

}
