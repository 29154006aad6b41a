/*
 * Keeps the fight HUD's labels and sprites in step with values pushed in by other code. Start
 * finds every child widget by name under this object and sets the defense tool icon from the
 * player's equipped tool. After that, the public Update methods write numbers into labels. The HP
 * bar is the only derived value: its width is the full width read in Start, scaled by hp against
 * maxHp.
 */
using UnityEngine;

public class UIFightPropertyManager : MonoBehaviour {

    private Transform selfTran;
    private UILabel timeLabel;
    private UILabel pelletNum;
    private UILabel hpNum;

    private UISprite hpBar;
    /// <summary>
    /// Used until UpdateMaxHp is called, so set the max before the first UpdateHpNum for the bar to
    /// match.
    /// </summary>
    private int maxHp = 15000;
    private float hpBarWidth;

    private UILabel enemyNum;
    private UILabel hpTool;

    private GameObject person_state_1;
    private GameObject person_state_2;

    private UILabel sgzs_num;
    private UILabel kzyj_num;
    private UILabel sgd_num;

    private UISprite defense_tool;
	// Use this for initialization
	void Start () {
        selfTran = transform;
        timeLabel = selfTran.FindChild("time").FindChild("Label").GetComponent<UILabel>();
        pelletNum = selfTran.FindChild("pellet").FindChild("Label").GetComponent<UILabel>();
        hpNum = selfTran.FindChild("hp").FindChild("label").GetComponent<UILabel>();

        hpBar = selfTran.FindChild("hp").FindChild("hpBar").GetComponent<UISprite>();
        // The width set up in the scene is taken as the width at full HP.
        hpBarWidth = hpBar.width;

        enemyNum = selfTran.FindChild("enemy").FindChild("label").GetComponent<UILabel>();
        hpTool = selfTran.Find("tool").FindChild("label").GetComponent<UILabel>();

        person_state_1 = selfTran.FindChild("person_state_1").gameObject;
        person_state_2 = selfTran.FindChild("person_state_2").gameObject;
        person_state_2.SetActive(false);

        sgzs_num = selfTran.FindChild("fight_sgzs").FindChild("num").GetComponent<UILabel>();
        kzyj_num = selfTran.FindChild("fight_kzyj").FindChild("num").GetComponent<UILabel>();
        sgd_num = selfTran.FindChild("fight_sgd").FindChild("num").GetComponent<UILabel>();

        defense_tool = selfTran.FindChild("defense_tool").GetComponent<UISprite>();

        // Tool id 0 hides the icon, and ids 2 and 3 pick their sprite and show it. Any other id
        // leaves the sprite as set up in the scene.
        if (Player.GetInstance().GetUsingDefenseToolId() == 0)
        {
            defense_tool.alpha = 0;
        }
        if (Player.GetInstance().GetUsingDefenseToolId() == 2)
        {
            defense_tool.spriteName = "dt_2";
            defense_tool.alpha = 1;
        }
        if (Player.GetInstance().GetUsingDefenseToolId() == 3)
        {
            defense_tool.spriteName = "dt_3";
            defense_tool.alpha = 1;
        }
        

    }
	
	// Update is called once per frame
	void Update () {
	
	}


    public void UpdateMaxHp(int _maxHp)
    {
        maxHp = _maxHp;
    }
    private void UpdateHPBar(int hp)
    {
        // The product is computed as a float before the cast truncates. Example: width 200, hp
        // 7500 and maxHp 15000 give 100. An hp above maxHp makes the bar wider than its full
        // width.
        hpBar.width = (int)(hpBarWidth * hp / maxHp);
    }


    public void UpdatePellet(int pellet_num)
    {
        pelletNum.text = pellet_num.ToString();
    }

    public void UpdatePersonState(int state)
    {
        // Only states 1 and 2 are handled, each showing one person_state object and hiding the
        // other. Any other value changes nothing.
        if (state == 1)
        {
            person_state_1.SetActive(true);
            person_state_2.SetActive(false);
        }
        if (state == 2)
        {
            person_state_1.SetActive(false);
            person_state_2.SetActive(true);
        }
    }

    public void UpdateTime(int _time)
    {
        timeLabel.text = _time.ToString();
    }

    public void UpdateHpNum(int hp)
    {
        hpNum.text = hp.ToString();
        UpdateHPBar(hp);
    }

    public void UpdateEnemyNum(int enemy_num)
    {
        enemyNum.text = enemy_num.ToString();
    }

    public void UpdateHpTool(int hpToolNum)
    {
        hpTool.text = hpToolNum.ToString();
    }

    public void UpdateSGZSNum(int num)
    {
        sgzs_num.text = num.ToString();
    }
    public void UpdateKZYJNum(int num)
    {
        kzyj_num.text = num.ToString();
    }
    public void UpdateSGDNum(int num)
    {
        sgd_num.text = num.ToString();
    }
}
