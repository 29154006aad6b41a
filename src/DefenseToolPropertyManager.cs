/*
 * Keeps the defense tool property panel in step with one player-owned tool. UpdateAllProperties
 * fills the wear, hp bonus and price labels and, by state, shows one of the buy, up and restore
 * buttons. The three action methods switch buttons, pass a new value for the tool to the player's
 * table and save.
 */
using UnityEngine;

/**
 * 防御工具属性管理器
 */ 
public class DefenseToolPropertyManager : MonoBehaviour
{   
    // 自己的transform
    private Transform selfTran;

    // 血量增加值
    private UILabel add_hp;

    // 消耗
    private UILabel sunhao_num;

    // 购买按钮
    private GameObject buy;

    // 价格
    private UILabel price;
    
    // 升级按钮
    private GameObject up;

    // 修复按钮
    private GameObject restore;

	// Use this for initialization
	void Start ()
	{
        InitProperty();
	}
	
    private void InitProperty()
    {
        // The lookups run once, with selfTran as the done flag, so UpdateAllProperties still works
        // if it is called before this Start, for example from DefenseToolMoveManager.Start.
        if( selfTran == null )
        {
            selfTran = transform;
            add_hp = transform.FindChild("add_hp").GetComponent<UILabel>(); 
            sunhao_num = transform.FindChild("sunhao_num").GetComponent<UILabel>();
            buy = transform.FindChild("buy").gameObject;
            price = buy.transform.FindChild("price").GetComponent<UILabel>();
            up = transform.FindChild("up").gameObject;
            restore = transform.FindChild("restore").gameObject;
        }
    }
    // Update is called once per frame
    void Update ()
    {}

    // 更新所有属性
    public void UpdateAllProperties( PlayerDefenseToolModel pdtm )
    {
        if( selfTran == null )
        {
            InitProperty();
        }
        
        // Static values come from the loaded DefenseToolModel with the same id. For example, wear
        // 5 with max 20 shows 5/20, and add_hp 10 shows 10%.
        DefenseToolModel dtm = DefenseToolLoadManager.GetInstance().GetDefenseToolModelById( pdtm.GetId() );

        sunhao_num.text = pdtm.GetSunHao_num() + "/" +dtm.GetMax_sunhao();
        add_hp.text = dtm.GetAdd_hp() + "%";
        price.text = dtm.GetPrice().ToString();

        // State 0 shows buy, 1 shows up and 2 shows restore; any other state leaves the buttons as
        // they were.
        if( pdtm.GetState() == 0 )
        {
            restore.SetActive(false);
            up.SetActive(false);
            buy.SetActive(true);
        }
        
        if( pdtm.GetState() == 1 )
        {
            buy.SetActive(false);
            up.SetActive(true);
            restore.SetActive(false);
        }
        
        if( pdtm.GetState() == 2 )
        {
            buy.SetActive(false);
            up.SetActive(false);
            restore.SetActive(true);
        }
    }

    // 购买防具
    public void BuyDefenseTool( DefenseToolModel dtm)
    {
        buy.SetActive(false);
        up.SetActive(true);
        // Passes value 1 for this id to the player's table and saves at once.
        Player.GetInstance().UpdateDefenseToolTable( dtm.GetId(),1 );
        PlayerLoadManager.SavePlayer();
    }

    // 升级防具
    public void UpDefenseTool( DefenseToolModel dtm )
    {
        up.SetActive(false);
        restore.SetActive(true);
        // Same pattern with value 2.
        Player.GetInstance().UpdateDefenseToolTable( dtm.GetId(),2 );
        PlayerLoadManager.SavePlayer();
    }

    // 维修防具
    public void StoreDefenseTool( DefenseToolModel dtm )
    {
        sunhao_num.text = "0/" + dtm.GetMax_sunhao().ToString();
        // Same pattern with value 3, after the wear label is reset to 0.
        Player.GetInstance().UpdateDefenseToolTable( dtm.GetId(),3 );
        PlayerLoadManager.SavePlayer();
    }
}
