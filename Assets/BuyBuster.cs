/*
 * Runs a shop entry for a three-level upgrade. The level count is saved in PlayerPrefs under
 * "Buster" plus nameInt. It sets the green level marks, the price label and the description text.
 * Each successful Buy spends money, moves up one level, saves the count and calls ChangeBuster.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyBuster : MonoBehaviour {

    public int[] analitycs;

    public string nameString;
    public int nameInt;
    public int count;
    public Image[] buyImage;
    public Sprite buyGreen;
    public int[] cena;
    public Text Cena;
    public Text textBuster;
    public string text1;
    public string text11;
    public string text2;
    public string text22;
    public int value;

    private void Awake(){
        count = PlayerPrefs.GetInt("Buster" + nameInt.ToString(), 0);
        // At the top level the text shows the full bonus (value × 3) and the price is hidden.
        // Otherwise the text shows the next level's total: value 10 at count 1 gives 20, with
        // cena[count] as the price.
        if (count == 3){
            textBuster.text = text11 + (value * count).ToString() + text22;
            Cena.transform.parent.gameObject.SetActive (false);
        } else {
            textBuster.text = text1 + (value * (count+1)).ToString() + text2;
            Cena.text = cena[count].ToString();
        }
        // One image is marked green for each level already bought.
        for (int i = 0; i < count; i++) {
            
            buyImage[i].sprite = buyGreen;
        }
    }

    public void Buy(){
        
        // The count < 3 check runs first, so cena[count] is never read once the upgrade is maxed,
        // and Buy then does nothing.
        if (count < 3 && cena[count] > ShopControll.Instance.money) {
            ShopControll.Instance.NoMoneyOn();
        }

        if (count < 3 && cena[count] <= ShopControll.Instance.money){
            
            // Float so that level / 3 reports progress as 1/3, 2/3 or 1 rather than integer
            // division.
            float level = count + 1;
            AdsControll.Instance.Show("upgrade");
            
            AnalyticsWizard.Instance.BuyUpgrade(analitycs[0], analitycs[1], level / 3);

            AudioControll.Instance.SoundPlay(0);
            // The charge and the mark use count before it is raised, so they refer to the level
            // now being bought.
            ShopControll.Instance.ChangeMoney(-cena[count]);
            buyImage[count].sprite = buyGreen;
            count ++;

            if (count == 3){
                textBuster.text = text11 + (value * count).ToString() + text22;
                Cena.transform.parent.gameObject.SetActive (false);
            } else {
                textBuster.text = text1 + (value * (count+1)).ToString() + text2;            
                Cena.text = cena[count].ToString();
            }
            
            // The count is saved after it is raised, so a reload restores the new level.
            PlayerPrefs.SetInt("Buster" + nameInt.ToString(), count);
            ShopControll.Instance.ChangeBuster(nameInt);
        } 

    }
}
