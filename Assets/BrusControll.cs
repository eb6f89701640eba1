/*
 * Anchors a bar. At creation it may spawn a random bar prefab three units below itself and parent
 * that bar to itself. After On is called it spins its crug child and destroys itself more than 40
 * units from the player. It also destroys itself at once if no player exists.
 */
using UnityEngine;

public class BrusControll : MonoBehaviour {

	private GameObject player;
	public  float      dist;
	public	GameObject crug;
	public float speed;
	private bool rot;
    public GameObject[] brusPref;

    private void Start () {
        player = GameObject.FindGameObjectWithTag ("Player");

        // Only anchors at a height of 3.4 or more can spawn, with even odds: the integer
        // Random.Range(0, 10) yields 0–9, and 5 of those 10 values are below 5.
        if (transform.position.y >= 3.4f && Random.Range(0, 10) < 5) {
            Spawn();
        }
    }

	private void Update () {

        if (player != null) {

            dist = (transform.position - player.transform.position).magnitude;

            if (dist > 40 && rot) {
                Destroy(gameObject);
            }

            if (rot) {
                crug.transform.Rotate(Vector3.forward * speed * Time.deltaTime);
            }
        } else {
            Destroy (gameObject);	
		}
	}

    public void On(){
        rot = true;
    }

    public void Spawn(){
        // The integer Random.Range(-1, 1) returns -1 or 0, so the bar sits at the anchor's x or
        // one unit left of it.
        GameObject newBrus = Instantiate(brusPref[Random.Range(0, brusPref.Length)], new Vector2(transform.position.x + Random.Range(-1,1), transform.position.y -3), transform.rotation);
        newBrus.transform.parent = gameObject.transform;
    }

}
