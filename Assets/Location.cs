/*
 * Builds the track around the player. Start applies the shop's background and skin, spawns the
 * player and registers it and its Animator with GameControll. During a run, Update recycles three
 * background pieces by moving the rearmost one ahead. Each time the player passes distance, Update
 * places the next bar 11 or 12 units further on, sometimes with a bonus attached.
 */
using UnityEngine;

public class Location : MonoBehaviour
{
    public SpriteRenderer[] fon;
    public Sprite[] fonSprite;
    public Transform spawn;
    public GameObject[] player;
    public GameObject curPlayer, cur, old, drop;
    public GameObject[] brusPref;
    public GameObject curBrus;
    public int slojInt;

    bool stroy;
    int distPlus;
    public float distance;

    bool boost;
    public GameObject[] bonus;
    public int bonusDist;
    public int boostCount;
    public int[] bonusCount;
    void Start()
    {
        for (int i = 0; i < bonusCount.Length; i++)
        {
            bonusCount[i] = ShopControll.Instance.busterInt[i];
        }
        for (int i = 0; i < fon.Length; i++)
        {
            fon[i].sprite = fonSprite[ShopControll.Instance.levelSkinInt];
        }
        //Spawn Player
        curPlayer = Instantiate(player[ShopControll.Instance.playerSkinInt], new Vector2(spawn.position.x, spawn.position.y + 5), spawn.rotation);
        // GameControll's jumps read player and anim from these assignments.
        GameControll.Instance.player = curPlayer;
        GameControll.Instance.anim = curPlayer.transform.GetChild(0).gameObject.GetComponent<Animator>();
        slojInt = ShopControll.Instance.slojnostInt;
        // Integer Random.Range excludes the top value, so this is 1 and the first spawned bar
        // carries a bonus.
        bonusDist = Random.Range(1, 2);
    }

    void Update()
    {
        if (GameControll.Instance.game == true)
        {
            if (curPlayer != null)
            {
                // Within 11 units of cur, drop moves 14.25 ahead of cur and the names shift: old
                // becomes drop, cur becomes old, and the moved piece becomes cur.
                if (curPlayer.transform.position.x + 11 >= cur.transform.position.x)
                {
                    Sdwig(drop);
                }
            }

            if (stroy == false)
            {
                // stroy blocks a second spawn until Spawn finishes; distance grows by 10 per bar.
                if (curPlayer != null && curPlayer.transform.position.x >= distance)
                {
                    stroy = true;
                    Spawn();
                }
            }

        }
    }

    void Spawn()
    {
        if (boostCount > 0)
        {
            curBrus = Instantiate(brusPref[0], new Vector2(curBrus.transform.position.x + Random.Range(11, 13), Random.Range(0f, 3.8f)), transform.rotation);
            curBrus.transform.parent = gameObject.transform;
            bonusDist--;
            boostCount--;
        }
        else
        {
            // r runs from 0 to 2 + slojInt, so higher difficulty reaches more prefabs; r of 1 or 2
            // is followed by 2 or 3 bars of prefab 0.
            int r = Random.Range(0, 3 + slojInt);
            if (r == 1 || r == 2)
            {
                boostCount = Random.Range(2, 4);
            }
            curBrus = Instantiate(brusPref[r], new Vector2(curBrus.transform.position.x + Random.Range(11, 13), Random.Range(0f, 3.8f)), transform.rotation);
            curBrus.transform.parent = gameObject.transform;
            bonusDist--;
        }

        distance += 10;
        BonusSpawn();
        stroy = false;
    }

    void Sdwig(GameObject obj)
    {
        drop.transform.localPosition = new Vector2(cur.transform.localPosition.x + 14.25f, 0);
        drop = old;
        old = cur;
        cur = obj;
    }

    void BonusSpawn()
    {
        if (bonusDist <= 0)
        {
            // Reset to 2, so a bonus comes every second bar.
            bonusDist = 2;
            // Split is 30 percent bonus[0], 40 percent bonus[1] and 30 percent bonus[2]; each is
            // placed 4 past the bar's first child and 2 above the bar, and parented to it.
            int rand = Random.Range(0, 100);
            if (rand < 30)
            {
                GameObject bon = Instantiate(bonus[0], new Vector2(curBrus.transform.GetChild(0).position.x + 4, curBrus.transform.position.y + Random.Range(2, 3)), transform.rotation);
                bon.transform.parent = curBrus.transform;
            }
            else if (rand >= 30 && rand < 70)
            {
                GameObject bon = Instantiate(bonus[1], new Vector2(curBrus.transform.GetChild(0).position.x + 4, curBrus.transform.position.y + Random.Range(2, 3)), transform.rotation);
                bon.transform.parent = curBrus.transform;
            }
            else if (rand >= 70)
            {
                GameObject bon = Instantiate(bonus[2], new Vector2(curBrus.transform.GetChild(0).position.x + 4, curBrus.transform.position.y + Random.Range(2, 3)), transform.rotation);
                bon.transform.parent = curBrus.transform;
            }

        }
    }


}
