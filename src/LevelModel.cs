/*
 * Holds one level's settings, parsed from a level element, together with the table of its enemy
 * groups. LevelLoadManager fills every field through the setters while loading and stores the
 * object under the level's id. Numeric attributes arrive already parsed as ints, while intro, tip
 * and map stay raw strings. No setter validates or converts its input.
 */
using System;
using System.Collections;

public class LevelModel
{

    private int id;

    /// <summary>
    /// Stored as read from the level's enemy_num attribute. Nothing here compares it with the
    /// enemies actually in the group table.
    /// </summary>
    private int enemy_num;

    private int time;

    private int player_hp;

    private int pellet;

    private int next_chapter;

    private int next_level;

    private int money;

    private int recommend_gun;

    private int recommend_tool_1;

    private int recommend_tool_2;

    private String intro;

    private String tip;

    private String map;

    /// <summary>
    /// Maps group id → Hashtable of enemy id → EnemyModel. LevelLoadManager's enemy lookups read
    /// only group 1.
    /// </summary>
    private Hashtable groupTable;

    public LevelModel()
    {
        //nothing
    }

    public void SetId(int _id)
    {
        id = _id;
    }

    public int GetId()
    {
        return id;
    }

    public void SetEnemy_num(int _enemy_num)
    {
        enemy_num = _enemy_num;
    }

    public int GetEnemy_num()
    {
        return enemy_num;
    }

    public void SetTime(int _time)
    {
        time = _time;
    }

    public int GetTime()
    {
        return time;
    }

    public void SetPlayer_hp(int _player_hp)
    {
        player_hp = _player_hp;
    }

    public int GetPlayer_hp()
    {
        return player_hp;
    }

    public void SetPellet(int _pellet)
    {
        pellet = _pellet;
    }

    public int GetPellet()
    {
        return pellet;
    }

    public void SetNext_chapter(int _next_chapter)
    {
        next_chapter = _next_chapter;
    }

    public int GetNext_chapter()
    {
        return next_chapter;
    }

    public void SetNext_level(int _next_level)
    {
        next_level = _next_level;
    }

    public int GetNext_level()
    {
        return next_level;
    }

    public void SetMoney(int _money)
    {
        money = _money;
    }

    public int GetMoney()
    {
        return money;
    }

    public void SetRecommend_gun(int _recommend_gun)
    {
        recommend_gun = _recommend_gun;
    }

    /// <summary>
    /// Returns the value stored by SetRecommend_gun.
    /// </summary>
    public int GetRecomment_gun()
    {
        return recommend_gun;
    }

    public void SetRecommend_tool_1(int _recommend_tool_1)
    {
        recommend_tool_1 = _recommend_tool_1;
    }

    public int GetRecommend_tool_1()
    {
        return recommend_tool_1;
    }


    public void SetRecommend_tool_2(int _recommend_tool_2)
    {
        recommend_tool_2 = _recommend_tool_2;
    }

    public int GetRecommend_tool_2()
    {
        return recommend_tool_2;
    }

    public void SetIntro(String _intro)
    {
        intro = _intro;
    }

    public String GetIntro()
    {
        return intro;
    }

    public void SetTip(String _tip)
    {
        tip = _tip;
    }

    public String GetTip()
    {
        return tip;
    }


    /// <summary>
    /// Stores the caller's table itself, so later changes to that Hashtable show through
    /// GetGroupTable.
    /// </summary>
    public void SetGroupTable(Hashtable _groupTable)
    {
        groupTable = _groupTable;
    }

    public Hashtable GetGroupTable()
    {
        return groupTable;
    }

    public void SetMap(String _map)
    {
        map = _map;
    }

    public String GetMap()
    {
        return map;
    }

}
