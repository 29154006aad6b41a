/*
 * Keeps one table from level id to a text string, shared by the whole process and reached through
 * a singleton that is created on first use.
 */
using System.Collections;

public class LevelContent {

    private static LevelContent instance;

    private static Hashtable levelContents;

    private LevelContent()
    {
        levelContents = new Hashtable();
    }

    public static LevelContent GetInstance()
    {
        if(instance == null)
        {
            instance = new LevelContent();
        }
        return instance;
    }

    /// <summary>
    /// The first string stored for an id wins, and later adds for that id are ignored.
    /// </summary>
    public void AddContent(int level_id, string content)
    {
        if(levelContents[level_id] == null)
        {
            levelContents.Add(level_id, content);
        }
    }

    /// <summary>
    /// Returns null for an id that was never added.
    /// </summary>
    public string GetContent(int level_id)
    {
        return (string)levelContents[level_id];
    }

}
