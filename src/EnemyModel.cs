/*
 * Holds one enemy's settings as read from an enemy element of the level XML. LevelLoadManager
 * creates an instance, fills every field through the setters, and files it under its id inside a
 * group table. The class does no checks of its own: each getter returns what was last set, and
 * unset fields keep their defaults (0, 0f or null). Text fields stay as raw strings, so their
 * meaning is decided by the code that reads them.
 */
using System;

public class EnemyModel
{
    /// <summary>
    /// Used as the key in its group's enemy table, so two enemies with the same id in one group
    /// make Hashtable.Add throw while loading.
    /// </summary>
    private int id;

    private int instance_id;

    private int hostage_id;

    private int anim;

    private float position_x;

    private float position_y;

    private float scale;

    /// <summary>
    /// Kept as text rather than a bool: GetFirstEnemyList treats only the exact, case-sensitive
    /// string "true" as set.
    /// </summary>
    private String first;

    private String next_enemy;

    private int enemy_hp;

    private int enemy_harm;

    private String tip;

    public EnemyModel()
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


    public void SetInstance_id(int _instance_id)
    {
        instance_id = _instance_id;
    }

    public int GetInstance_id()
    {
        return instance_id;
    }

    public void SetHostage_id(int _hostage_id)
    {
        hostage_id = _hostage_id;
    }

    public int GetHostage_id()
    {
        return hostage_id;
    }

    public void SetAnim(int _anim)
    {
        anim = _anim;
    }

    public int GetAnim()
    {
        return anim;
    }

    public void SetPosition_x(float _position_x)
    {
        position_x = _position_x;
    }

    public float GetPosition_x()
    {
        return position_x;
    }

    public void SetPosition_y(float _position_y)
    {
        position_y = _position_y;
    }

    public float GetPosition_y()
    {
        return position_y;
    }


    public void SetScale(float _scale)
    {
        scale = _scale;
    }

    public float GetScale()
    {
        return scale;
    }

    public void SetFirst(String _first)
    {
        first = _first;
    }

    public String GetFirst()
    {
        return first;
    }

    public void SetNext_enemy(String _next_enemy)
    {
        next_enemy = _next_enemy;
    }

    public String GetNext_enemy()
    {
        return next_enemy;
    }

    public void SetEnemy_hp(int _enemy_hp)
    {
        enemy_hp = _enemy_hp;
    }

    public int GetEnemy_hp()
    {
        return enemy_hp;
    }

    public void SetEnemy_harm(int _enemy_harm)
    {
        enemy_harm = _enemy_harm;
    }

    public int GetEnemy_harm()
    {
        return enemy_harm;
    }

    public void SetTip(String _tip)
    {
        tip = _tip;
    }

    public String GetTip()
    {
        return tip;
    }

}
