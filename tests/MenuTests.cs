using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// The opening wait that every run sends; the shows taken after it report scene 2, the menu.
    /// </summary>
    private const string Menu = "wait 2.5";

    /// <summary>
    /// Marks today's login reward as claimed so the login panel stays out of the way. Saved has
    /// already stamped last_login_time with now, and edit runs last, so it can override either
    /// field.
    /// </summary>
    private static Game Today(Action<System.Xml.Linq.XElement> edit = null)
    {
        return new Game().Saved(p => { p.Element("get_login_award").Value = "1"; edit?.Invoke(p); });
    }

    [Fact]
    public void StartUpWritesTheDefaultSaveAndReadsItBackLater()
    {
        // There is no Saved call, so the first run starts with an empty folder and must write the
        // default save itself, with money 30000.
        Game game = new Game();
        string first = game.Open().Do(Menu).Show();
        game.Close();
        Assert.Contains("scene 2", first);
        Assert.Contains("money 30000", first);
        Assert.Equal(30000, game.Value("money"));
        // The second run gets a save rewritten on disk, so the 12345 on the top bar proves the
        // host reads the file rather than its defaults.
        game.Saved(p => p.Element("money").Value = "12345");
        string second = game.Open().Do(Menu).Show();
        game.Close();
        Assert.Contains("label TopBar/money: 12345", second);
    }

    [Fact]
    public void LoginRewardIsPaidOnceAndAdvancesTheStreak()
    {
        Game game = new Game();
        string panel = game.Open().Do(Menu).Show();
        // Claiming on the default save pays 3000 (30000 to 33000) and starts the streak at 1.
        string after = game.Do("click button").Show();
        game.Close();
        Assert.Contains("loginPanel", panel);
        Assert.Contains("label warningPanel/warning_float/content: 领取成功", after);
        Assert.Contains("money 33000", after);
        Assert.Equal(1, game.Value("series_login_day"));
        Assert.Equal(1, game.Value("get_login_award"));
        // A second run on the same day must not offer the panel again or pay twice.
        string again = game.Open().Do(Menu).Show();
        game.Close();
        Assert.DoesNotContain("loginPanel", again);
        Assert.Equal(33000, game.Value("money"));
    }

    /// <summary>
    /// Rows trace the day rules. A save from today keeps everything: streak 3, claimed 1,
    /// today_kill_num 5, liveness value 1, free spins 3. One day ago clears today's fields but
    /// keeps the streak at 3. Three days ago also drops the streak to 0. total_kill_num stays 3 in
    /// every row.
    /// </summary>
    [Theory]
    [InlineData(0, 3, 1, 5)]
    [InlineData(1, 3, 0, 0)]
    [InlineData(3, 0, 0, 0)]
    public void TheSaveKeepsTodayOnlyOnTheSameDayAndTheStreakUntilADayIsMissed(int daysAgo, int streak, int claimed, int today)
    {
        Game game = new Game().Saved(p =>
        {
            p.Element("last_login_time").Value = DateTime.Now.AddDays(-daysAgo).Ticks.ToString();
            // All five fields are first set to 3, then two are overridden, so each expected value
            // can be told apart from the others.
            foreach (string f in new[] { "series_login_day", "get_login_award", "today_kill_num", "today_free_bonus", "total_kill_num" }) p.Element(f).Value = "3";
            p.Element("get_login_award").Value = "1";
            p.Element("today_kill_num").Value = "5";
            Game.Set(p, "livenesses", 2, "value", 1);
        });
        game.Run(Menu);
        Assert.Equal(streak, game.Value("series_login_day"));
        Assert.Equal(claimed, game.Value("get_login_award"));
        Assert.Equal(today, game.Value("today_kill_num"));
        Assert.Equal(claimed, game.Value("livenesses", 2, "value"));
        Assert.Equal(daysAgo == 0 ? 3 : 0, game.Value("today_free_bonus"));
        Assert.Equal(3, game.Value("total_kill_num"));
    }

    /// <summary>
    /// Row one: vip 0 with a 7-day streak wraps back to 1 and pays 3000. Row two: vip 2 with streak
    /// 2 moves to 3 and pays 14000 (30000 to 44000).
    /// </summary>
    [Theory]
    [InlineData(0, 7, 33000, 1)]
    [InlineData(2, 2, 44000, 3)]
    public void LoginPayWrapsAfterSevenDaysAndDoublesForVip(int vip, int streak, int money, int newStreak)
    {
        Game game = new Game().Saved(p =>
        {
            // A login stamped yesterday continues the streak and brings up the panel that click
            // button claims.
            p.Element("last_login_time").Value = DateTime.Now.AddDays(-1).Ticks.ToString();
            p.Element("vip_level").Value = vip.ToString();
            p.Element("series_login_day").Value = streak.ToString();
        });
        game.Run(Menu + "\nclick button");
        Assert.Equal(money, game.Value("money"));
        Assert.Equal(newStreak, game.Value("series_login_day"));
    }

    [Fact]
    public void LevelSelectRefusesALockedChapterAndFollowsTheDraggedCard()
    {
        // With progress_level 2, chapter 2 is refused and the centred card stays level_1.
        Game game = Today(p => p.Element("progress_level").Value = "2");
        // A 400-pixel leftward swipe at y 360, released and given time to settle, which moves the
        // centred card on by one.
        const string drag = "mouse 900 360\npress touch\nmouse 500 360\nwait 0.1\nrelease\nwait 1";
        string refused = game.Open().Do(Menu + "\nclick chapter_2").Show();
        // The same swipe as drag, held before the release so the show can be taken mid-drag; while
        // the touch is held, no card is reported as centred.
        string dragging = game.Do("wait 2\nmouse 900 360\npress touch\nmouse 500 360\nwait 0.1").Show();
        string second = game.Do("release\nwait 1").Show();
        // The second swipe reaches level_3, which is locked at this progress and shows no next
        // button.
        string third = game.Do(drag).Show();
        game.Close();
        Assert.Contains("warning_float/content: 通关上一章才能开启本章节!", refused);
        Assert.Contains("centre levels: level_1", refused);
        Assert.DoesNotContain("centre levels", dragging);
        Assert.Contains("centre levels: level_2\n", second.Replace("\r", ""));
        Assert.Contains("intro: 第1章第2关", second);
        Assert.Contains(" next ", second);
        Assert.Contains("centre levels: level_3 locked", third);
        Assert.Contains("intro: 第1章第3关", third);
        Assert.DoesNotContain(" next ", third);
    }

    [Fact]
    public void ArmoryRepairsBuysAndEquipsAGun()
    {
        // The gun starts at fray_num 50 of 200, and the repair costs exactly that 50. Money ends
        // at 30000 - 50 - 8000 = 21950, total_pay adds both payments to 8050, and after click up
        // the bought gun has state 2 and the old one state 1.
        Game game = Today(p => Game.Set(p, "allArms", 1, "fray_num", 50));
        string armory = game.Open().Do(Menu + "\nclick next").Show();
        string confirm = game.Do("wait 2\nclick restore").Show();
        string bought = game.Do("click submit_ok\nmouse 900 400\npress arms_touch\nmouse 500 400\nwait 0.1\nrelease\nwait 1\nclick buy").Show();
        game.Do("wait 2\nclick up");
        game.Close();
        Assert.Contains("你还没装备防具", armory);
        Assert.Contains("fray_num: 50/200", armory);
        Assert.Contains("warning_submit/content: 是否花费 50 金钱修复枪支?", confirm);
        Assert.Contains("centre arms: arms_2", bought);
        Assert.Contains("灰狼 购买成功!", bought);
        Assert.Equal(30000 - 50 - 8000, game.Value("money"));
        Assert.Equal(0, game.Value("allArms", 1, "fray_num"));
        Assert.Equal(1, game.Value("allArms", 1, "state"));
        Assert.Equal(2, game.Value("allArms", 2, "state"));
        Assert.Equal(8050, game.Value("total_pay"));
    }

    [Fact]
    public void NotEnoughMoneyForAGunOffersTheMarket()
    {
        // 100 money cannot cover the gun; accepting the prompt opens the market, and gun 2 stays
        // at state 0.
        Game game = Today(p => p.Element("money").Value = "100");
        string prompt = game.Open().Do(Menu + "\nclick next\nwait 2\nmouse 900 400\npress arms_touch\nmouse 500 400\nwait 0.1\nrelease\nwait 1\nclick buy").Show();
        string market = game.Do("click select_ok").Show();
        game.Close();
        Assert.Contains("warning_select/content: 金钱不足,是否充值?", prompt);
        Assert.Contains("marketPanel", market);
        Assert.Equal(0, game.Value("allArms", 2, "state"));
    }

    [Fact]
    public void ToolShopSellsTheCentredTool()
    {
        // Buying the centred tool 12 costs 2000 (30000 to 28000) and raises its count to 4.
        Game game = Today();
        string shop = game.Open().Do(Menu + "\nclick next\nclick tool_tab\nclick buy").Show();
        game.Close();
        Assert.Contains("centre tools: tool_12", shop);
        Assert.Contains("property/num: 4", shop);
        Assert.Equal(28000, game.Value("money"));
        Assert.Equal(4, game.Value("allTools", 12, "num"));
    }

    [Fact]
    public void ArmourShopBuysEquipsAndRepairs()
    {
        // The armour costs 5000 and the repair 500, which equals the sunHao_num set here; after
        // the repair sunHao_num is back to 0.
        Game game = Today(p => Game.Set(p, "allDefenseTools", 1, "sunHao_num", 500));
        string confirm = game.Open().Do(Menu + "\nclick next\nclick defense_tab\nclick buy\nwait 2\nclick up\nclick restore").Show();
        game.Do("click submit_ok");
        game.Close();
        Assert.Contains("warning_submit/content: 是否花费 500 金钱修复防具?", confirm);
        Assert.Equal(30000 - 5000 - 500, game.Value("money"));
        Assert.Equal(2, game.Value("allDefenseTools", 1, "state"));
        Assert.Equal(0, game.Value("allDefenseTools", 1, "sunHao_num"));
    }

    [Fact]
    public void PrizeWheelSpinsFreeOnceThenForTenThousandAndPaysThePrizes()
    {
        // The first spin is free and the second costs 10000, hence the 20000 base. Each wait 25
        // gives a spin time to finish. A prize label of the form N 钞票 adds N money; any other
        // label adds 3 to the summed counts of tools 11 to 14, which start at 12 in total.
        Game game = Today();
        string wheel = game.Open().Do(Menu + "\nclick bonus_button\nclick spin\nwait 25\nclick spin\nwait 25").Show();
        game.Close();
        Assert.Contains("free_num: 0/1", wheel);
        string[] prizes = { Game.Label(wheel, "bonusPanel/left/gxhd_1/Label"), Game.Label(wheel, "bonusPanel/left/gxhd_2/Label") };
        long money = 20000, tools = 12;
        foreach (string prize in prizes)
        {
            Match m = Regex.Match(prize, "^(\\d+) 钞票$");
            if (m.Success) money += long.Parse(m.Groups[1].Value);
            else tools += 3;
        }
        Assert.Equal(money, game.Value("money"));
        Assert.Equal(tools, Enumerable.Range(11, 4).Sum(id => game.Value("allTools", id, "num")));
        Assert.Equal(1, game.Value("today_free_bonus"));
    }

    [Fact]
    public void EveryPrizeOnTheWheelCanBeDrawn()
    {
        // With the free spin used and ten million money, 200 paid spins (closing and reopening the
        // panel between them) are expected to draw the named prize at least once; the check reads
        // the log, not the screen.
        Game game = Today(p => { p.Element("today_free_bonus").Value = "1"; p.Element("money").Value = "10000000"; });
        game.Run(Menu + "\nclick bonus_button\n" + string.Join("\n", Enumerable.Repeat("click spin\nclick bonus_close\nclick bonus_button", 200)));
        Assert.Contains("空中支援x3", game.Log);
    }

    [Fact]
    public void TheFreeSpinIsUsedUpForTheDay()
    {
        // 5000 is under the 10000 price and there is no free spin left, so the spin is refused and
        // money is untouched.
        Game game = Today(p => { p.Element("today_free_bonus").Value = "1"; p.Element("money").Value = "5000"; });
        string prompt = game.Open().Do(Menu + "\nclick bonus_button\nclick spin").Show();
        game.Close();
        Assert.Contains("warning_select/content: 金钱不足以抽奖,是否充值?", prompt);
        Assert.Equal(5000, game.Value("money"));
    }

    // The row of the list whose name label reads name, for click get_award N.
    private static int Row(string show, string name)
    {
        // The number after # is the row's index in the list, which click get_award takes as its
        // argument.
        Match m = Regex.Match(show, "_row\\(Clone\\)#(\\d+)/name: " + name);
        Assert.True(m.Success, show);
        return int.Parse(m.Groups[1].Value);
    }

    [Fact]
    public void AchievementPaysOnceAndRefusesUnfinishedOnes()
    {
        // total_pay 1000 completes one achievement. It pays 1000 once, a second claim is refused,
        // an unfinished one is refused, and value 1 records the claim.
        Game game = Today(p => p.Element("total_pay").Value = "1000");
        string list = game.Open().Do(Menu + "\nclick achievement_button").Show();
        int done = Row(list, "初次消费"), open = Row(list, "狙击新手");
        string paid = game.Do("click get_award " + done).Show("warningPanel");
        string again = game.Do("wait 2\nclick get_award " + done).Show("warningPanel");
        string refused = game.Do("wait 2\nclick get_award " + open).Show("warningPanel");
        game.Close();
        Assert.Contains("_row(Clone)#" + done + ": achievement_finish", list);
        Assert.Contains("恭喜获得 1000 金钱!", paid);
        Assert.Contains("任务奖励已领取!", again);
        Assert.Contains("任务没有完成!", refused);
        Assert.Equal(31000, game.Value("money"));
        Assert.Equal(1, game.Value("achievements", 1, "value"));
    }

    [Fact]
    public void DailyTaskPaysFromTodaysCounters()
    {
        // today_pay 1000 completes the daily task, which pays 500 and records value 1.
        Game game = Today(p => p.Element("today_pay").Value = "1000");
        string list = game.Open().Do(Menu + "\nclick liveness_button").Show();
        string paid = game.Do("click get_award " + Row(list, "今日消费")).Show("warningPanel");
        game.Close();
        Assert.Contains("恭喜获得 500 金钱!", paid);
        Assert.Equal(30500, game.Value("money"));
        Assert.Equal(1, game.Value("livenesses", 1, "value"));
    }

    [Fact]
    public void MarketPurchasesAreUnpaidAndGrantNothing()
    {
        Game game = Today();
        string market = game.Open().Do(Menu + "\nclick market_button").Show();
        string after = game.Do("click goods_1\nclick market_close\nclick vip_button\nclick vip_buy\nclick vip_close\nclick gift_button\nclick gift_buy").Show();
        game.Close();
        Assert.Contains("goods_1/money: 100000", market);
        Assert.Contains("money 30000", after);
        Assert.Equal(0, game.Value("vip_level"));
        Assert.Equal(0, game.Value("total_rmb"));
    }

    [Fact]
    public void PaidPacksGrantMoneyVipAndTools()
    {
        InProcess game = new InProcess();
        game.Type("UnityEngine", "UnityEngine.AndroidJavaObject").GetField("answerPaid").SetValue(null, true);
        game.Do("click gift_button\nclick gift_buy\nclick gift_close\nclick vip_button\nclick vip_buy\nclick vip_close\nclick market_button\nclick goods_1");
        // Three paid packs add 5000, 20000 and 120000 money, raise vip_level to 3 and total_rmb by
        // 1601, and leave tools 13 and 14 at 4 and 6.
        Assert.Equal(30000 + 5000 + 20000 + 120000, game.Files.Value("money"));
        Assert.Equal(3, game.Files.Value("vip_level"));
        Assert.Equal(1 + 600 + 1000, game.Files.Value("total_rmb"));
        Assert.Equal(4, game.Files.Value("allTools", 13, "num"));
        Assert.Equal(6, game.Files.Value("allTools", 14, "num"));
    }

    [Fact]
    public void AnOrderNamesThePackItsPriceAndDescription()
    {
        // This calls PayManager in the test's own context rather than through InProcess; pack 3 is
        // expected to give the order string shown.
        Assert.Equal("paycode1=3&appid=1&uid=0&channel=0&goodsName=钞票20000&goodsPrice=200&goodsDesc=钞票20000", PayManager.GetInstance().InitOrder(3));
    }

    [Fact]
    public void EscapeOpensTheExitPromptWhichCancelsOrQuits()
    {
        Game game = Today();
        string prompt = game.Open().Do(Menu + "\nkey escape").Show();
        string cancelled = game.Do("click exit_cancel").Show();
        // exit_ok ends the host, so the trailing show prints nothing and Close returns only
        // whitespace.
        string rest = game.Do("key escape\nclick exit_ok\nshow").Close();
        Assert.Contains("exitPanel", prompt);
        Assert.DoesNotContain("exitPanel", cancelled);
        Assert.Equal("", rest.Trim());
    }

    [Fact]
    public void BeginGameLoadsTheFightUnlessTheGunIsOverheated()
    {
        Game game = Today();
        string fight = game.Open().Do(Menu + "\nclick next\nclick fight\nwait 0.5").Show();
        game.Close();
        Assert.Contains("scene 4", fight);
        Assert.Contains("enemy 1 kind 1", fight);
        // fray_num 200 is the gun's maximum, which blocks the fight and keeps the menu, scene 2,
        // on screen.
        Game hot = Today(p => Game.Set(p, "allArms", 1, "fray_num", 200));
        string refused = hot.Open().Do(Menu + "\nclick next\nwait 2\nclick fight\nwait 0.5").Show();
        hot.Close();
        Assert.Contains("scene 2", refused);
        Assert.Contains("你装备的枪支过热值已满,需要修复后才可以继续战斗!", refused);
    }
}
