/*
 * xUnit tests that drive the whole game through text scripts. Fight prepares a save, opens the
 * game and walks from the menu into a level. Each test then sends lines such as mouse, click,
 * press, release, wait and key through Do, takes text snapshots with Show, and asserts on label
 * text, enemy lines and saved values. Aim, Fire, Miss and Unzoom build those script lines; callers
 * join them with newlines, so each helper's text sits between other commands. The repair theory
 * instead uses InProcess to set the player's money and gun directly and to load build index 4.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Xunit;

public class FightTests
{
    /// <summary>
    /// Clicking the background again leaves the zoom. Tests put this after firing, so the next Aim
    /// starts from the unzoomed view its positions were taken from.
    /// </summary>
    private const string Unzoom = "wait 0.3\nclick BackGround\nwait 0.3";

    // From the menu into the fight on level 1-n (the menu centres level 1; each drag moves one card on).
    private static Game Fight(int level, Action<XElement> edit = null)
    {
        // The edit runs after the two defaults, so a test can override them; for example,
        // progress_level 2 replaces the 5 set here.
        Game game = new Game().Saved(p =>
        {
            p.Element("get_login_award").Value = "1";
            p.Element("progress_level").Value = "5";
            edit?.Invoke(p);
        });
        // There are level - 1 drags of 400 pixels to the left, each followed by a second's wait:
        // level 2 gives one drag and level 1 none.
        string drags = string.Concat(Enumerable.Repeat("mouse 900 360\npress touch\nmouse 500 360\nwait 0.1\nrelease\nwait 1\n", level - 1));
        game.Open().Do("wait 2.5\n" + drags + "click next\nwait 2\nclick fight\nwait 1");
        return game;
    }

    // Zooms on enemy id as a show placed it, dy pixels above it (below if negative).
    private static string Aim(string show, int id, int dy = 0)
    {
        (int x, int y) = Game.Enemy(show, id);
        // dy is added to the y pixel, so an enemy at 640 360 with dy 40 gives mouse 640 400.
        return "mouse " + x + " " + (y + dy) + "\nclick BackGround\nwait 0.3";
    }

    /// <summary>
    /// The lines have no trailing newline: Fire(2) gives two click fire lines, and callers add
    /// their own separator.
    /// </summary>
    private static string Fire(int times) { return string.Join("\n", Enumerable.Repeat("click fire", times)); }

    // Zooms where no enemy stands and fires; the first shot alerts the enemies.
    private static string Miss(int times) { return "mouse 640 700\nclick BackGround\nwait 0.3\n" + Fire(times) + "\n" + Unzoom; }

    [Fact]
    public void AFightIsWonByShootingEveryEnemy()
    {
        // Setting progress_level to 2 lets the win below raise it to 3.
        Game game = Fight(2, p => p.Element("progress_level").Value = "2");
        string start = game.Show();
        // Enemies 1 and 2 take two shots each at their start positions. The 1.5 seconds let the
        // reinforcement appear, and the next aim reads enemy 3 from that later snapshot because
        // start does not hold it.
        string reinforced = game.Do(Aim(start, 1) + "\n" + Fire(2) + "\n" + Unzoom + "\n" + Aim(start, 2) + "\n" + Fire(2) + "\n" + Unzoom + "\nwait 1.5").Show();
        // The one shot 20 pixels above enemy 3 is the fight's single headshot; the 4 seconds let
        // the results panel open.
        string results = game.Do(Aim(reinforced, 3, 20) + "\nclick fire\nwait 4").Show();
        // 30000 before the fight, as the declined-revive test shows, plus the 1400 earned. Five
        // shots leave fray_num at 50, in line with the 100 that ten shots leave there.
        Assert.Equal(31400, game.Value("money"));
        Assert.Equal(50, game.Value("allArms", 1, "fray_num"));
        string menu = game.Do("click success_to_arms\nwait 0.5").Show();
        game.Close();
        Assert.Contains("label propertyPanel/enemy/label: 3", start);
        Assert.Contains("enemy 3 kind 6", reinforced);
        Assert.Contains("fightTip: 敌人增援!", reinforced);
        Assert.Contains("fightSuccessPanel", results);
        Assert.Equal("3", Game.Label(results, "fightSuccessPanel/background/kill_num/label"));
        Assert.Equal("1", Game.Label(results, "fightSuccessPanel/background/head_num/label"));
        Assert.Equal("100 %", Game.Label(results, "fightSuccessPanel/background/shot_rate/label"));
        Assert.Equal("1400", Game.Label(results, "fightSuccessPanel/background/money/label"));
        Assert.Equal(3, game.Value("progress_level"));
        Assert.Equal(3, game.Value("total_kill_num"));
        Assert.Equal(1, game.Value("total_headshot_num"));
        Assert.Equal(1, game.Value("today_success_num"));
        Assert.Contains("scene 3", menu);
        Assert.Contains("open: armsPanel", menu);
    }

    [Fact]
    public void HeadShotsKillInOneAndRaiseTheStreakWhileABodyShotDoesHalf()
    {
        Game game = Fight(2, p => p.Element("vip_level").Value = "2");
        string start = game.Show();
        // The miss alerts the enemies. After 3 seconds, a shot 40 pixels above enemy 1 counts as a
        // headshot.
        game.Do(Miss(1) + "\nwait 3\n" + Aim(start, 1, 40) + "\nclick fire");
        string first = game.Show();
        string second = game.Do(Unzoom + "\n" + Aim(start, 2, 30) + "\nclick fire").Show();
        string third = game.Do(Unzoom + "\nwait 1.5").Show();
        // Aiming 20 pixels below enemy 3 hits the body, so the enemy stays alive until the next
        // shot.
        string body = game.Do(Aim(third, 3, -20) + "\nclick fire").Show();
        string results = game.Do("click fire\nwait 4").Show();
        game.Close();
        Assert.DoesNotContain("enemy 1 ", first);
        Assert.Equal("2", Game.Label(first, "propertyPanel/enemy/label"));
        Assert.Contains("headshot_1", first);
        Assert.Contains("headshot_2", second);
        Assert.Contains("enemy 3 kind 6", third);
        Assert.Matches("enemy 3 kind 6 at \\d+ \\d+ alive", body);
        Assert.Equal("2", Game.Label(results, "fightSuccessPanel/background/head_num/label"));
        // Five shots were fired, the miss among them, so 4 of 5 hit: 80 %.
        Assert.Equal("80 %", Game.Label(results, "fightSuccessPanel/background/shot_rate/label"));
        Assert.Equal("2100", Game.Label(results, "fightSuccessPanel/background/money/label"));
        int used = int.Parse(Game.Label(results, "fightSuccessPanel/background/time/label"));
        Assert.InRange(used, 5, 9);
        Assert.Equal(32100, game.Value("money"));
    }

    [Fact]
    public void TheSightPansOntoAnEnemyAndTheWallTakesTheFire()
    {
        Game game = Fight(2);
        string start = game.Show();
        // Zooming at 300 300 and then pausing and continuing must put enemy 1 back where it stood
        // at the start.
        string reset = game.Do("mouse 300 300\nclick BackGround\nclick pause\nclick continue\nwait 1").Show();
        (int x, int y) = Game.Enemy(start, 1);
        // Zooming 100 pixels right of enemy 1 must show it left of x 400.
        string off = game.Do("mouse " + (x + 100) + " " + y + "\nclick BackGround\nwait 0.3").Show();
        // A drag of 250 pixels to the left over 0.04 seconds must pan enemy 1 to between 620 and
        // 660.
        string panned = game.Do("mouse 600 200\npress button\nmouse 350 200\nwait 0.04\nrelease").Show();
        // Two shots remove enemy 1. Holding cover for 10 seconds must keep hp at 15000 while fire
        // hits the wall, and releasing for 10 seconds must let hp drop.
        string covered = game.Do(Fire(2) + "\n" + Unzoom + "\npress cover\nwait 10").Show();
        string exposed = game.Do("release\nwait 10").Show();
        game.Close();
        Assert.Equal((x, y), Game.Enemy(reset, 1));
        Assert.True(Game.Enemy(off, 1).x < 400, off);
        Assert.InRange(Game.Enemy(panned, 1).x, 620, 660);
        Assert.DoesNotContain("enemy 1 ", covered);
        Assert.Contains("hit_wall", covered);
        Assert.Equal("15000", Game.Label(covered, "propertyPanel/hp/label"));
        Assert.True(int.Parse(Game.Label(exposed, "propertyPanel/hp/label")) < 15000, exposed);
    }

    [Fact]
    public void RunningOutOfRoundsOffersARevive_DecliningItLoses()
    {
        Game game = Fight(2);
        // Ten missed rounds and 2.5 seconds bring up the revive offer.
        string prompt = game.Do(Miss(10) + "\nwait 2.5").Show();
        string lost = game.Do("click submit_cancel\nwait 1.5").Show();
        game.Close();
        Assert.Contains("warning_submit/content: 是否花费10000金钱复活?", prompt);
        Assert.Contains("fightFailPanel", lost);
        // Ten shots leave fray_num at 100. Money stays 30000 because nothing was paid.
        Assert.Equal(100, game.Value("allArms", 1, "fray_num"));
        Assert.Equal(30000, game.Value("money"));
    }

    [Fact]
    public void ARevivePaysForFullHpTwentySecondsAndTenRounds()
    {
        Game game = Fight(2);
        // The 20 seconds after the alerting miss let the enemies do damage, so hp at the prompt
        // lies between 1 and 12000.
        string prompt = game.Do(Miss(1) + "\nwait 20\n" + Miss(9) + "\nwait 2.5").Show();
        string revived = game.Do("click submit_ok").Show();
        game.Close();
        int time = int.Parse(Game.Label(prompt, "propertyPanel/time/Label"));
        Assert.InRange(int.Parse(Game.Label(prompt, "propertyPanel/hp/label")), 1, 12000);
        Assert.Equal((time + 20).ToString(), Game.Label(revived, "propertyPanel/time/Label"));
        Assert.Equal("10", Game.Label(revived, "propertyPanel/pellet/Label"));
        Assert.Equal("15000", Game.Label(revived, "propertyPanel/hp/label"));
        // 30000 minus the revive's 10000.
        Assert.Equal(20000, game.Value("money"));
    }

    [Fact]
    public void EachItemCountsDownAndIsSaved()
    {
        Game game = Fight(2);
        string sand = game.Do("click fight_sgzs\n" + Miss(1)).Show();
        string shielded = game.Do("click fight_sgd\nwait 7").Show();
        // A long wait with no shooting: the medkit label must fall to 1 or 2 without the revive
        // prompt appearing.
        string healed = game.Do("wait 75").Show();
        // The first fight_kzyj removes enemy 1 and leaves the reinforcement, enemy 3, standing;
        // the second brings the win.
        string bombed = game.Do("click fight_kzyj\nwait 4").Show();
        string won = game.Do("click fight_kzyj\nwait 5").Show();
        game.Close();
        Assert.Equal("135", Game.Label(sand, "propertyPanel/time/Label"));
        Assert.Equal("2", Game.Label(sand, "propertyPanel/fight_sgzs/num"));
        Assert.Equal("15000", Game.Label(shielded, "propertyPanel/hp/label"));
        Assert.Equal("2", Game.Label(shielded, "propertyPanel/fight_sgd/num"));
        int medkits = int.Parse(Game.Label(healed, "propertyPanel/tool/label"));
        Assert.InRange(medkits, 1, 2);
        Assert.DoesNotContain("warning_submit", healed);
        Assert.Contains("enemy 3 kind 6", bombed);
        Assert.DoesNotContain("enemy 1 ", bombed);
        Assert.Contains("fightSuccessPanel", won);
        Assert.Equal(1, game.Value("allTools", 13, "num"));
        Assert.Equal(2, game.Value("allTools", 13, "total_use_num"));
        Assert.Equal(2, game.Value("allTools", 11, "num"));
        Assert.Equal(2, game.Value("allTools", 12, "num"));
        long left = game.Value("allTools", 14, "num");
        Assert.InRange(left, 0, medkits);
        // Medkits used and left must add up to 3, however many the long wait spent.
        Assert.Equal(3 - left, game.Value("allTools", 14, "total_use_num"));
    }

    [Fact]
    public void PauseFreezesTheCountdownHelpPagesAndLeavingOpensTheLevelPanel()
    {
        Game game = Fight(2);
        // The pause comes 3 seconds after the alerting miss. The time label must then hold for 5
        // more seconds, with no enemy_fire appearing.
        string paused = game.Do(Miss(1) + "\nwait 3\nclick pause").Show();
        string still = game.Do("wait 5").Show();
        string help = game.Do("click help\nclick page_1\nclick page_2").Show();
        string resumed = game.Do("click page_3\nwait 3").Show();
        string exit = game.Do("key escape").Show();
        string exitLater = game.Do("wait 3").Show();
        // The countdown must also stay frozen under the exit panel when escape is pressed after a
        // pause and continue.
        string again = game.Do("click exit_cancel\nclick pause\nclick continue\nkey escape").Show();
        string againLater = game.Do("wait 3").Show();
        string menu = game.Do("click exit_cancel\nclick pause\nclick pause_to_level\nwait 0.5").Show();
        game.Close();
        string time = Game.Label(paused, "propertyPanel/time/Label");
        Assert.Contains("pausePanel", paused);
        Assert.Equal(time, Game.Label(still, "propertyPanel/time/Label"));
        Assert.DoesNotContain("enemy_fire", still);
        Assert.Contains("page_3", help);
        Assert.Contains("touchPanel", resumed);
        Assert.True(int.Parse(Game.Label(resumed, "propertyPanel/time/Label")) < int.Parse(time));
        Assert.Contains("exitPanel", exit);
        Assert.Equal(Game.Label(exit, "propertyPanel/time/Label"), Game.Label(exitLater, "propertyPanel/time/Label"));
        Assert.Equal(Game.Label(again, "propertyPanel/time/Label"), Game.Label(againLater, "propertyPanel/time/Label"));
        Assert.Contains("scene 3", menu);
        Assert.Contains("open: levelPanel", menu);
    }

    [Fact]
    public void TheTutorialZoomsAimsFiresAndCloses()
    {
        // No progress_level is set here, so the first fight opens with the tutorial's coursePanel.
        Game game = new Game().Saved(p => p.Element("get_login_award").Value = "1");
        string step1 = game.Open().Do("wait 2.5\nclick next\nwait 2\nclick fight\nwait 1").Show();
        (int x, int y) = Game.Enemy(step1, 1);
        string step2 = game.Do("mouse " + x + " " + y + "\nclick course_next\nwait 0.5").Show();
        string step3 = game.Do("wait 4").Show();
        string step4 = game.Do("click course_next").Show();
        string done = game.Do("click course_next\nwait 3").Show();
        game.Close();
        Assert.Contains("coursePanel", step1);
        Assert.Contains("Sight", step2);
        Assert.Contains("滑动狙击枪准星", step2);
        Assert.Contains("点击右下角开枪按钮", step3);
        // 640 360 is the centre of the default 1280 by 720 screen.
        Assert.Contains("enemy 1 kind 1 at 640 360", step3);
        Assert.Contains("完成了新手引导", step4);
        Assert.Contains("enemy/label: 0", step4);
        Assert.DoesNotContain("coursePanel", done);
        Assert.Contains("fightSuccessPanel", done);
    }

    [Theory]
    [InlineData(30000, "submit_ok")]
    [InlineData(100, "submit_ok")]
    [InlineData(30000, "submit_cancel")]
    public void AnOverheatedGunOffersAPaidRepairBeforeTheFight(int money, string button)
    {
        // Skips the menu: the test sets money and a fray_num of 200 on the in-process player, then
        // loads build index 4 directly.
        InProcess game = new InProcess();
        game.Player.money = (long)money;
        game.Player.armsTable[1].SetFray_num(200);
        game.Call("UnityEngine", "UnityEngine.Application", "LoadLevel", 4);
        game.Do("wait 0.5");
        string prompt = game.Show();
        game.Do("click " + button + "\nwait 0.5");
        string after = game.Show();
        game.Do("wait 2");
        string later = game.Show();
        // The repair needs both submit_ok and at least the 200 price: 30000 with ok repairs, while
        // 100 with ok and 30000 with cancel do not.
        bool repaired = money >= 200 && button == "submit_ok";
        Assert.Contains("warning_submit/content: 枪支过热值已满,是否花费 200 金钱修复枪支?", prompt);
        Assert.DoesNotContain("enemy ", prompt);
        if (repaired) Assert.Contains("enemy 1 kind 1", after);
        else Assert.Contains("open: levelPanel", later);
        if (money < 200) Assert.Contains("金钱不足,请到充值界面充值!", after);
        Assert.Equal(repaired ? 0 : 200, (int)game.Player.armsTable[1].GetFray_num());
        Assert.Equal(repaired ? money - 200 : money, (long)game.Player.money);
    }

    [Fact]
    public void HostagesEndTheFightWhenHitAndAreFreedWithTheirCaptor()
    {
        Game hit = Fight(3);
        string start = hit.Show();
        // Enemy 1 on this level is kind 11, a hostage. Hitting it brings the same revive offer as
        // a loss.
        string prompt = hit.Do(Aim(start, 1) + "\nclick fire").Show();
        hit.Close();
        Assert.Contains("enemy 1 kind 11", start);
        Assert.Contains("warning_submit/content: 是否花费10000金钱复活?", prompt);
        // A fresh game. The test relies on level 3 starting the same, so it aims with the first
        // game's start snapshot.
        Game freed = Fight(3);
        string won = freed.Do(Aim(start, 2, 30) + "\nclick fire\nwait 4").Show();
        freed.Close();
        Assert.DoesNotContain("enemy 1 ", won);
        Assert.Contains("fightSuccessPanel", won);
        Assert.Equal(1, freed.Value("total_hostage_num"));
    }

    [Fact]
    public void ArmourAddsItsShareOfHp()
    {
        Game game = Fight(2, p => Game.Set(p, "allDefenseTools", 2, "state", 2));
        string start = game.Show();
        game.Close();
        // 21000 is 15000 plus 6000 for armour 2 in state 2.
        Assert.Equal("21000", Game.Label(start, "propertyPanel/hp/label"));
        Assert.Contains("sprite propertyPanel/defense_tool: dt_2", start);
    }
}
