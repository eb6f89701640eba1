/*
 * Bobs the object up and down. The coroutine flips direction every second and restarts itself, and
 * Update moves the object half a unit per second in that direction, so each swing covers 0.5
 * units.
 */
using UnityEngine;
using System.Collections;

public class BonusUp : MonoBehaviour {

    private int direction;

    private void Start(){
        StartCoroutine("up");
    }

    private void Update(){
        transform.Translate(Vector2.up * direction / 2 * Time.deltaTime);
    }

    IEnumerator up() {
        direction = 1;
        yield return new WaitForSeconds(1);
        direction = -1;
        yield return new WaitForSeconds(1);
        StopCoroutine("up");
        StartCoroutine("up");
    }
}
