/*
 * Parses level XML into nested lookup tables and answers queries for levels and enemies. The
 * document nests chapter, level, group and enemy elements. InitLevelLoadManager walks them
 * bottom-up, so each enemy table and group table is complete before it is added to its parent.
 * Results live in the static chapterTable, keyed chapter id → level id → LevelModel, whose group
 * table maps group id → enemy id → EnemyModel. The first GetInstance call loads chapter 1,
 * GetLevelModel loads other chapters on demand, and the enemy lookups read only what is already
 * loaded.
 */
using System.Collections;
using System.Xml;
using System;
using UnityEngine;

public class LevelLoadManager
{
    /// <summary>
    /// The private constructor, reached only through GetInstance when no instance exists, is the
    /// only place this table is created.
    /// </summary>
    private static Hashtable chapterTable;

    private LevelLoadManager()
    {
        chapterTable = new Hashtable();
        //1 是第一章
        InitLevelLoadManager(1, Camera.main.GetComponent<GameStart>().GetLevelData_1());
    }
    static LevelLoadManager instance = null;

    private void InitLevelLoadManager(int chapter_id, string content)
    {

        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, the parser fetches no external DTDs or entities named in the content.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(content);
        XmlElement root = xmlDoc.DocumentElement;
        XmlNodeList root_childNodes = root.ChildNodes;

        //章节遍历
        foreach (XmlNode chapter in root_childNodes)
        {
            XmlNodeList chapter_childNodes = chapter.ChildNodes;
            Hashtable levelTable = new Hashtable();
            //关卡遍历
            foreach (XmlNode level in chapter_childNodes)
            {
                LevelModel levelModel = new LevelModel();
                Hashtable groupTable = new Hashtable();
                XmlNodeList level_childNodes = level.ChildNodes;

                //组遍历
                foreach (XmlNode group in level_childNodes)
                {
                    Hashtable enemyTable = new Hashtable();
                    XmlNodeList group_childNodes = group.ChildNodes;

                    //怪遍历
                    foreach (XmlNode enemy in group_childNodes)
                    {
                        EnemyModel enemyModel = new EnemyModel();
                        // Every attribute is required. GetNamedItem returns null for a missing
                        // one, and Parse throws on non-numeric text. Either exception leaves
                        // InitLevelLoadManager before the current chapter is added.
                        enemyModel.SetId(Int32.Parse(enemy.Attributes.GetNamedItem("id").Value));
                        enemyModel.SetInstance_id(Int32.Parse(enemy.Attributes.GetNamedItem("instance_id").Value));
                        enemyModel.SetHostage_id(Int32.Parse(enemy.Attributes.GetNamedItem("hostage_id").Value));
                        enemyModel.SetAnim(Int32.Parse(enemy.Attributes.GetNamedItem("anim").Value));
                        enemyModel.SetPosition_x(float.Parse(enemy.Attributes.GetNamedItem("position_x").Value));
                        enemyModel.SetPosition_y(float.Parse(enemy.Attributes.GetNamedItem("position_y").Value));
                        enemyModel.SetEnemy_hp(Int32.Parse(enemy.Attributes.GetNamedItem("enemy_hp").Value));
                        enemyModel.SetEnemy_harm(Int32.Parse(enemy.Attributes.GetNamedItem("enemy_harm").Value));
                        enemyModel.SetScale(float.Parse(enemy.Attributes.GetNamedItem("scale").Value));
                        enemyModel.SetFirst((enemy.Attributes.GetNamedItem("first").Value));
                        enemyModel.SetNext_enemy((enemy.Attributes.GetNamedItem("next_enemy").Value));
                        enemyModel.SetTip(enemy.Attributes.GetNamedItem("tip").Value);
                        enemyTable.Add(enemyModel.GetId(), enemyModel);
                    }
                    // Groups are keyed by their id attribute. GetFirstEnemyList and GetOneEnemy
                    // read only group 1.
                    groupTable.Add(Int32.Parse(group.Attributes.GetNamedItem("id").Value), enemyTable);
                }

                levelModel.SetId(Int32.Parse(level.Attributes.GetNamedItem("id").Value));
                levelModel.SetTime(Int32.Parse(level.Attributes.GetNamedItem("time").Value));
                levelModel.SetPlayer_hp(Int32.Parse(level.Attributes.GetNamedItem("player_hp").Value));
                levelModel.SetPellet(Int32.Parse(level.Attributes.GetNamedItem("pellet").Value));
                levelModel.SetNext_chapter(Int32.Parse(level.Attributes.GetNamedItem("next_chapter").Value));
                levelModel.SetNext_level(Int32.Parse(level.Attributes.GetNamedItem("next_level").Value));
                levelModel.SetEnemy_num(Int32.Parse(level.Attributes.GetNamedItem("enemy_num").Value));
                levelModel.SetTip((level.Attributes.GetNamedItem("tip").Value));
                levelModel.SetIntro((level.Attributes.GetNamedItem("intro").Value));
                levelModel.SetMoney(Int32.Parse(level.Attributes.GetNamedItem("money").Value));
                levelModel.SetRecommend_gun(Int32.Parse(level.Attributes.GetNamedItem("recommend_gun").Value));
                levelModel.SetRecommend_tool_1(Int32.Parse(level.Attributes.GetNamedItem("recommend_tool_1").Value));
                levelModel.SetRecommend_tool_2(Int32.Parse(level.Attributes.GetNamedItem("recommend_tool_2").Value));
                levelModel.SetMap((level.Attributes.GetNamedItem("map").Value));
                levelModel.SetGroupTable(groupTable);
                levelTable.Add(Int32.Parse(level.Attributes.GetNamedItem("id").Value), levelModel);
            }
            // The key is the chapter element's own id attribute. Adding an id already in the table
            // makes Hashtable.Add throw.
            chapterTable.Add(Int32.Parse(chapter.Attributes.GetNamedItem("id").Value), levelTable);
        }
    }

    public static LevelLoadManager GetInstance()
    {
        if (instance == null)
        {
            instance = new LevelLoadManager();
        }
        return instance;
    }

    public LevelModel GetLevelModel(int chapter, int level)
    {
        // The Hashtable indexer gives null for an absent key. So a chapter is loaded only the
        // first time it is asked for, and only when LevelContent has text for it. Otherwise the
        // lookup below finds nothing and null is returned.
        if (chapterTable[chapter] == null && LevelContent.GetInstance().GetContent(chapter) != null)
        {
            //如果章节中没有关卡信息，则自动创建
            InitLevelLoadManager(chapter, LevelContent.GetInstance().GetContent(chapter));
        }
        Hashtable chapterContent = (Hashtable)chapterTable[chapter];
        if (chapterContent != null && chapterContent[level] != null)
        {
            return (LevelModel)chapterContent[level];
        }
        return null;
    }

    public ArrayList GetFirstEnemyList(int chapter, int level)
    {
        ArrayList result = new ArrayList();

        // Call only after this chapter is loaded (GetLevelModel does that) and for a level that
        // has a group 1. This method loads nothing and checks nothing.
        Hashtable chapterContent = (Hashtable)chapterTable[chapter];
        LevelModel levelModel = (LevelModel)chapterContent[level];
        Hashtable enemyInfoTable = levelModel.GetGroupTable();
        Hashtable firstEnemyInfos = (Hashtable)enemyInfoTable[1];
        // Hashtable enumeration order is unspecified, so the result's order need not follow the
        // XML.
        foreach (int id in firstEnemyInfos.Keys)
        {
            EnemyModel enemyModel = (EnemyModel)firstEnemyInfos[id];
            // Example: enemies 1, 2 and 3 with first set to "true", "false" and "True" give a list
            // holding only enemy 1.
            if (enemyModel.GetFirst().Equals("true"))
            {
                result.Add(enemyModel);
            }
        }
        return result;
    }

    public EnemyModel GetOneEnemy(int chapter, int level, int id)
    {
        if (id == 0)
        {
            return null;
        }
        Hashtable chapterContent = (Hashtable)chapterTable[chapter];
        LevelModel levelModel = (LevelModel)chapterContent[level];
        Hashtable enemyInfoTable = levelModel.GetGroupTable();
        // Only group 1 is searched, and an id absent from it returns null. Example: GetOneEnemy(1,
        // 2, 5) returns chapterTable[1][2].GetGroupTable()[1][5].
        Hashtable firstEnemyInfos = (Hashtable)enemyInfoTable[1];
        return (EnemyModel)firstEnemyInfos[id];
    }

}
