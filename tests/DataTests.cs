/*
 * One xUnit fact that walks all 40 levels (chapters 1 to 8, levels 1 to 5) through objects fetched
 * from the game's singletons by InProcess and reached with dynamic calls, so member names such as
 * GetEnemy_num are bound only when the test runs.
 */
using System.Collections;
using System.Linq;
using Xunit;

public class DataTests
{
    // Every level of the shipped chapters, through the game's own parser: maps with music, the chain
    // of next levels, enemy kinds, hostages and the enemy count the fight counts down.
    [Fact]
    public void EveryLevelParsesAndHoldsTheRulesTheFightRestsOn()
    {
        InProcess game = new InProcess();
        dynamic levels = game.Call("Game", "LevelLoadManager", "GetInstance");
        dynamic sounds = game.Call("Game", "LevelSoundManager", "GetInstance");
        for (int c = 1; c <= 8; c++)
        {
            for (int l = 1; l <= 5; l++)
            {
                dynamic level = levels.GetLevelModel(c, l);
                Assert.NotNull(sounds.GetLevelSound(level.GetMap()));
                // Each level points to the next in its chapter, level 5 to level 1 of the next
                // chapter, and the last level to itself: 3-2 expects (3, 3), 3-5 expects (4, 1),
                // 8-5 expects (8, 5).
                Assert.Equal(l < 5 ? (c, l + 1) : c < 8 ? (c + 1, 1) : (8, 5), ((int)level.GetNext_chapter(), (int)level.GetNext_level()));
                Hashtable group = level.GetGroupTable()[1];
                dynamic[] enemies = group.Values.Cast<dynamic>().ToArray();
                // Starts from the group's enemies flagged first "true".
                dynamic[] spawned = enemies.Where(e => e.GetFirst() == "true").ToArray();
                for (int i = 0; i < spawned.Length; i++)
                {
                    // Each '#'-separated next_enemy id other than "0" is appended. Because the
                    // loop reads spawned.Length afresh, appended enemies are walked too, so whole
                    // chains are followed: "4#5" adds entries 4 and 5, and their own next ids come
                    // after them.
                    foreach (string next in ((string)spawned[i].GetNext_enemy()).Split('#').Where(n => n != "0")) spawned = spawned.Append(group[int.Parse(next)]).ToArray();
                }
                // Kind 11 entries are the hostages (see the check two lines down), so they are
                // left out of the count that enemy_num must match.
                Assert.Equal((int)level.GetEnemy_num(), spawned.Count(e => e.GetInstance_id() != 11));
                Assert.All(enemies, e => Assert.True(e.GetInstance_id() == 11 || (e.GetInstance_id() >= 1 && e.GetInstance_id() <= 6)));
                // A nonzero hostage_id must name an entry of this group whose kind is 11.
                Assert.All(enemies, e => Assert.True(e.GetHostage_id() == 0 || ((dynamic)group[(int)e.GetHostage_id()]).GetInstance_id() == 11));
            }
        }
        Assert.Single(levels.GetFirstEnemyList(1, 1));
    }
}
