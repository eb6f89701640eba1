/*
 * Runs a one-time purchase item. Its bought state is saved under name plus the GameObject's name,
 * and the item destroys itself either when it is already bought or right after a purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class bayElement : MonoBehaviour {

	public GameObject[] elements;
	public Text Cena;
	public int cena;
    public string name;

	void Awake () {
		int bought = PlayerPrefs.GetInt (name + gameObject.name, 0);

		Cena.text = cena.ToString ();

		if (bought == 1) {
			Destroy (gameObject);
		}
	}

	public void Bay(){
		if (cena > ShopControll.Instance.money) {
			ShopControll.Instance.NoMoneyOn ();
		} else {
			ShopControll.Instance.ChangeMoney (cena * -1);
			PlayerPrefs.SetInt (name + gameObject.name, 1);
			Destroy (gameObject);
		}
	}
}
