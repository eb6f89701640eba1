/*
 * Handles the player's trigger pickups and attaches the player to a bar. Touching a tagged object
 * plays a sound, awards currency, restores a jump or bumps a count, then destroys the object and
 * spawns an effect where it was. Finish also records progress and moves the finish object away
 * instead of destroying it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour {
    /// <summary>
    /// Assigned in Start, so it stays null until that has run.
    /// </summary>
    public static Player Instance;
    public GameObject handPos, obj;
    public GameObject effect, effect2;
    public int soundFall;



    void Start()
    {
        Instance = this;
    }
    void OnTriggerEnter2D(Collider2D col )
    {
        if (col.gameObject.tag == "Money")
        {
            AudioControll.Instance.LoseWin(0);
            // With bonusCount[0] at 2, this awards 5 + 5 * 2 = 15.
            ShopControll.Instance.TextUp(5 + 5 * GameControll.Instance.bonusCount[0]);
            // Destroy is deferred to the end of the frame, so the transform is still readable for
            // the effect below.
            Destroy(col.gameObject);
            Instantiate(effect2, col.gameObject.transform.position, col.gameObject.transform.rotation);
        }
        if (col.gameObject.tag == "Jump")
        {
            AudioControll.Instance.LoseWin(0);
            GameControll.Instance.RestoreJump();
            Destroy(col.gameObject);
            Instantiate(effect2, col.gameObject.transform.position, col.gameObject.transform.rotation);
        }
        if (col.gameObject.tag == "Superman")
        {
            GameControll.Instance.AddCount();
            Destroy(col.gameObject);
            Instantiate(effect2, col.gameObject.transform.position, col.gameObject.transform.rotation);
        }
        if (col.gameObject.tag == "Finish")
        {
            AudioControll.Instance.LoseWin(2);
            ShopControll.Instance.TextUp(10);
            GameControll.Instance.Record();
            GameObject effectz = Instantiate(effect, col.gameObject.transform.position, col.gameObject.transform.rotation);
            // The finish effect removes itself after 3 seconds.
            Destroy(effectz, 3);
            // Moves the finish off-screen to (-30, -30) rather than destroying it.
            col.gameObject.transform.position = new Vector2(-30,-30);
            
        }
       
        
    }

    public void newPos(GameObject brus)
    {
        // The chain becomes bar, then pivot, then player, so the player moves with the bar.
        GameObject pivot = Instantiate(obj, brus.transform.position, transform.rotation);
        GameControll.Instance.curBrus = brus;
        pivot.transform.parent = brus.transform;
        transform.parent = pivot.transform;
        // Set after parenting, so this offset is relative to the new object, which sits at the
        // bar's position.
        transform.localPosition = new Vector2(-0.4f, -2.5f);
    }
}
