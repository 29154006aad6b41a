/*
 * Holds the static data of one defense tool (id, name, hp bonus, max wear and price) behind plain
 * Set/Get pairs with no checks. DefenseToolPropertyManager reads add_hp, max_sunhao and price from
 * it to fill its labels, and DefenseToolMoveManager reads the price when buying.
 */
using UnityEngine;

/**
 * 防御工具工具model
 */ 
public class DefenseToolModel
{
    // id
    private int id;

    // 名称
    private string name;

    // 血量增加值
    private int add_hp;

    // 最大消耗值
    private int max_sunhao;

    // 价格
    private int price;

    public DefenseToolModel()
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
    
    /*********** 血量增加值************************/
    public void SetAdd_hp( int _add_hp )
    {
        add_hp = _add_hp;
    }

    public int GetAdd_hp()
    {
        return add_hp;
    }
    
    /************** 最大消耗值 *************************/
    public void SetMax_sunhao( int _max_sunhao )
    {
        // max_sunhao is the bound shown after the current wear as "current/max"; nothing here
        // stops it from being 0 or negative.
        max_sunhao = _max_sunhao;
    }

    public int GetMax_sunhao()
    {
        return max_sunhao;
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
