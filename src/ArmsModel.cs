/*
 * Holds one weapon's static data as private fields, each reached through a matching Set/Get pair
 * that stores or returns the value unchanged. Nothing here validates or converts input, so
 * whatever a caller passes, including negative numbers or null strings, is kept as is.
 */
using UnityEngine;

/**
 * 武器model
 */ 
public class ArmsModel
{
    // 武器id
    private int id;

    // 武器名称
    private string name;

    // 危害力
    private int harm;

    // 支出比率
    private string rate;

    // 高温射线 
    private string heat_ray;

    // 最大エ枪离
    private int max_fray_num;

    // 价格
    private int price;

    // 图标
    private string icon;

    /// <summary>
    /// Leaves every field at its default, 0 for the ints and null for the strings, until the
    /// setters run, so a record that was never filled reports id 0.
    /// </summary>
    public ArmsModel()
    {}

    /********************* 武器id ********************************/
    public void SetId( int _id )
    {
        id = _id;
    }

    public int GetId()
    {
        return id;
    }
    
    /********************* 武器名称 ********************************/
    public void SetName( string _name )
    {
        name = _name;
    }

    public string GetName()
    {
        return name;
    }
    
    /******************** 危害力 ********************************/
    public void SetHarm( int _harm )
    {
        harm = _harm;
    }

    public int GetHarm()
    {
        return harm;
    }
    
    /**************************** 支出比率 ******************************/
    public void SetRate( string _rate )
    {
        // rate is kept as text, as is heat_ray; nothing here parses it, so any numeric meaning has
        // to be read out by the caller.
        rate = _rate;
    }

    public string GetRate()
    {
        return rate;
    }

    /************** 高温射线 ********************/
    public void SetHeat_ray( string _heat_ray )
    {
        heat_ray = _heat_ray;
    }

    public string GetHeat_ray()
    {
        return heat_ray;
    }
    
    /***************** 最大エ枪离 ***************************/
    public void SetMax_fray_num( int _max_fray_num )
    {
        max_fray_num = _max_fray_num;
    }

    public int GetMax_fray_num()
    {
        return max_fray_num;
    }
    
    /********** 价格 *************************/
    public void SetPrice( int _price )
    {
        price = _price;
    }

    public int GetPrice()
    {
        return price;
    }
    
    /*********** 图标 *******************/
    public void SetIcon( string _icon )
    {
        icon = _icon;
    }

    public string GetIcon()
    {
        return icon;
    }
}
