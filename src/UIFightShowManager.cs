/*
 * Shows a pellet count as up to five icons and picks the sight background for the equipped weapon.
 * Start finds the five icons under the fire child. It switches the background sprite to sight_2
 * for weapon ids above 4. ShowPellet then maps any count onto the five icons.
 */
using UnityEngine;

public class UIFightShowManager : MonoBehaviour
{

    private Transform selfTran;

    private GameObject pellet_1;
    private GameObject pellet_2;
    private GameObject pellet_3;
    private GameObject pellet_4;
    private GameObject pellet_5;

    private UISprite bg;

    // Use this for initialization
    void Start()
    {
        selfTran = transform;

        pellet_1 = selfTran.FindChild("fire").FindChild("pellet_1").gameObject;
        pellet_2 = selfTran.FindChild("fire").FindChild("pellet_2").gameObject;
        pellet_3 = selfTran.FindChild("fire").FindChild("pellet_3").gameObject;
        pellet_4 = selfTran.FindChild("fire").FindChild("pellet_4").gameObject;
        pellet_5 = selfTran.FindChild("fire").FindChild("pellet_5").gameObject;

        bg = selfTran.FindChild("Bg").GetComponent<UISprite>();

        if (Player.GetInstance().GetUsingArmsId() > 4)
        {
            bg.spriteName = "sight_2";
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowPellet(int pellet_num)
    {
        // Zero or a negative count hides all five icons.
        if (pellet_num <= 0)
        {
            pellet_1.SetActive(false);
            pellet_2.SetActive(false);
            pellet_3.SetActive(false);
            pellet_4.SetActive(false);
            pellet_5.SetActive(false);
            return;
        }

        // A positive count n lights ((n − 1) mod 5) + 1 icons, filling from pellet_5 towards
        // pellet_1. Example: 7 gives 7 % 5 = 2, so pellet_4 and pellet_5 show. 10 gives 0, so all
        // five show.
        if (pellet_num % 5 == 1)
        {
            pellet_1.SetActive(false);
            pellet_2.SetActive(false);
            pellet_3.SetActive(false);
            pellet_4.SetActive(false);
            pellet_5.SetActive(true);
        }

        if (pellet_num % 5 == 2)
        {
            pellet_1.SetActive(false);
            pellet_2.SetActive(false);
            pellet_3.SetActive(false);
            pellet_4.SetActive(true);
            pellet_5.SetActive(true);
        }

        if (pellet_num % 5 == 3)
        {
            pellet_1.SetActive(false);
            pellet_2.SetActive(false);
            pellet_3.SetActive(true);
            pellet_4.SetActive(true);
            pellet_5.SetActive(true);
        }

        if (pellet_num % 5 == 4)
        {
            pellet_1.SetActive(false);
            pellet_2.SetActive(true);
            pellet_3.SetActive(true);
            pellet_4.SetActive(true);
            pellet_5.SetActive(true);
        }

        if (pellet_num % 5 == 0)
        {
            pellet_1.SetActive(true);
            pellet_2.SetActive(true);
            pellet_3.SetActive(true);
            pellet_4.SetActive(true);
            pellet_5.SetActive(true);
        }
    }
}
