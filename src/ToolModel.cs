/*
 * Holds one other tool's catalogue data (id, name, intro and price) behind plain Set/Get pairs.
 * ToolLoadManager fills it from XML, and ToolPropertyManager and ToolMoveManager read intro and
 * price for the panel and purchases.
 */
using UnityEngine;

/**
 * 其他工具modek
 */ 
public class ToolModel
{
    // id
    private int id;
    
    // 名称
    private string name;

    // 介绍
    private string intro;
    
    // 价格
    private int price;

    public ToolModel()
    {}
    
    /**************** id **********************/
    public void SetId( int _id )
    {
        id = _id;
    }
    
    public int GetId()
    {
        return id;
    }
    
    /****************** 名称 *********************/
    public void SetName( string _name )
    {
        name = _name;
    }
    
    public string GetName()
    {
        return name;
    }

    /****************** 介绍 *********************/
    public void SetIntro( string _intro )
    {
        intro = _intro;
    }
    
    public string GetIntro()
    {
        return intro;
    }
    
    /*************** 价格 ***************************/
    public void SetPrice( int _price )
    {
        price = _price;
    }

    public int GetPrice()
    {
        return price;
    }
}
