/*
 * Shows a seven-day login reward panel and pays out the current day's coins. Init marks each day_N
 * child as claimed, current or upcoming from the player's count of logins in a row. getAward
 * credits that day's amount, advances the count, refreshes the money label and saves the player.
 */
using UnityEngine;

public class LoginProperty : MonoBehaviour {

    private Transform selfTran;

    private UISprite award_button;

    /// <summary>
    /// Coins for each day of logins in a row, indexed by series_login_day from 0.
    /// </summary>
    private int[] awards = new int[7]{3000, 5000, 7000, 10000, 10000, 20000, 20000};

	// Use this for initialization
	void Start () {
        if(this.selfTran == null)
        {
            Init();
        }
	}

    private void Init()
    {
        this.selfTran = transform;
        this.award_button = this.selfTran.parent.FindChild("button").GetComponent<UISprite>();
        // VIP level 2 and up gets a different button sprite, scaled up by 1.2.
        if (Player.GetInstance().vip_level >= 2)
        {
            this.award_button.spriteName = "login_vip";
            this.award_button.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }
        int series_login_day = Player.GetInstance().series_login_day;
        // With series_login_day at 2, day_0 and day_1 show done, day_2 shows doing, and later days
        // show neither; every day shows its amount.
        for(int i = 0; i < awards.Length; ++i)
        {
            if(i < series_login_day)
            {
                this.selfTran.FindChild("day_" + i).FindChild("done").gameObject.SetActive(true);
                this.selfTran.FindChild("day_" + i).FindChild("doing").gameObject.SetActive(false);
                this.selfTran.FindChild("day_" + i).FindChild("label").GetComponent<UILabel>().text = awards[i].ToString();
            }
            if(i == series_login_day)
            {
                this.selfTran.FindChild("day_" + i).FindChild("done").gameObject.SetActive(false);
                this.selfTran.FindChild("day_" + i).FindChild("doing").gameObject.SetActive(true);
                this.selfTran.FindChild("day_" + i).FindChild("label").GetComponent<UILabel>().text = awards[i].ToString();
            }
            if(i > series_login_day)
            {
                this.selfTran.FindChild("day_" + i).FindChild("done").gameObject.SetActive(false);
                this.selfTran.FindChild("day_" + i).FindChild("doing").gameObject.SetActive(false);
                this.selfTran.FindChild("day_" + i).FindChild("label").GetComponent<UILabel>().text = awards[i].ToString();
            }
        }
    }

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// Needs series_login_day between 0 and 6 to index awards. Setting get_login_award to 1 means
    /// LevelMoveManager.Start no longer shows the login panel.
    /// </summary>
    public void getAward()
    {
        Player.GetInstance().get_login_award = 1;
        // VIP level 2 and up doubles the day's amount, so day index 3 pays 20000 instead of 10000.
        if (Player.GetInstance().vip_level >= 2)
        {
            Player.GetInstance().money += awards[Player.GetInstance().series_login_day] * 2;
        }
        else
        {
            Player.GetInstance().money += awards[Player.GetInstance().series_login_day];
        }
        // The count advances after paying, so the next claim uses the next day's amount.
        Player.GetInstance().series_login_day++;
        GameObject.FindGameObjectWithTag("money").GetComponent<UILabel>().text = Player.GetInstance().money.ToString();
        PlayerLoadManager.SavePlayer();
    }
}
