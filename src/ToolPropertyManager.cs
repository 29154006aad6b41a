/*
 * Shows one owned tool's count, price and description on the tool property panel, where
 * UpdateAllProperties combines the player's entry with the catalogue ToolModel of the same id.
 */
using UnityEngine;

/**
 * 工具属性管理器
 */ 
public class ToolPropertyManager : MonoBehaviour
{

    // 数量
    private UILabel num;

    // 购买按钮上的价格
    private UILabel price;

    // 介绍
    private UILabel intro;

	// Use this for initialization
	void Start ()
	{
        InitProperty();
	}
	
    private void InitProperty()
    {
        // num serves as the done flag, so UpdateAllProperties can run before Start.
        if( num == null )
        {
            num = transform.FindChild("num").GetComponent<UILabel>();
            price = transform.FindChild("buy").FindChild("price").GetComponent<UILabel>();
            intro = transform.FindChild("intro").GetComponent<UILabel>();
        }
    }
    // Update is called once per frame
    void Update ()
    {}

    // 购买工具
    public void BuyTool(PlayerToolModel ptm)
    {
        // Adds one to the count and redraws the labels; nothing is charged or saved here.
        ptm.SetNum(ptm.GetNum()+ 1);
        UpdateAllProperties(ptm);
    }

    // 更新所有属性
    public void UpdateAllProperties( PlayerToolModel ptm )
    {
        if( num == null )
        {
            InitProperty();
        }

        ToolModel tm = ToolLoadManager.GetInstance().GetToolModelById( ptm.GetId() );
        
        num.text = ptm.GetNum().ToString();
        price.text = tm.GetPrice().ToString();
        intro.text = tm.GetIntro();
    }
    
}
