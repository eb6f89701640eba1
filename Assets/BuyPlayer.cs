/*
 * Runs a character shop entry. A count of 1 means the character is owned, saved as "player" plus
 * nameInt. Buy purchases the character when money is enough, or selects the skin if it is already
 * owned.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyPlayer : MonoBehaviour {

	public int nameInt;
	public int count;
	public int cena;
	public Text Cena;

    void Awake(){
        // Character 0 is marked owned on every Awake, so the default character is always
        // available.
        PlayerPrefs.SetInt("player0", 1);
    }

	void Start(){
        
		Cena.text = cena.ToString();
		count = PlayerPrefs.GetInt ("player" + nameInt.ToString(), 0);
		if (count == 1) {
			Cena.gameObject.SetActive (false);
		}
	}

	public void Buy(){
        
		if (cena > ShopControll.Instance.money && count == 0) {
			ShopControll.Instance.NoMoneyOn();
		}

		// A purchase does not select the skin as well: the else-if tests count before this branch
		// raises it, so selecting needs a second press.
		if (count == 0 && cena <= ShopControll.Instance.money) {
            AdsControll.Instance.Show("shop");
            AudioControll.Instance.SoundPlay(0);
			ShopControll.Instance.ChangeMoney (cena * -1);
			count++;    
			Cena.gameObject.SetActive (false);
			PlayerPrefs.SetInt ("player" + nameInt.ToString(), 1);
		} else if (count == 1) {
            ShopControll.Instance.ChangePlayerSkin (nameInt);
		}
	}
}
