/*
 * Builds each scene's object tree in code with the Build helpers: Register maps build indices to
 * builder methods, and each builder calls Begin so that paths resolve only within the new scene. A
 * builder creates objects, attaches game behaviours, fills their fields with objects and
 * components fetched back by path, binds buttons to handler names on those behaviours, and finally
 * deactivates the panels that start hidden. Order inside a builder matters: O must make a path
 * before G or C reads it, and Off comes last so that fields point at objects that exist even while
 * hidden. The two panel lists are read by the host's show command.
 */
using System;
using System.Linq;
using UnityEngine;
using static Build;

// The scenes by build index, built as shared/SCENES.md lists them: 0 logo, 2 and 3 menu, 4 fight.
public static class Scenes
{
    /// <summary>
    /// Entries are matched by bare name, not path, so "buy", "up" and "restore" count as open when
    /// the property buttons of the same name are active.
    /// </summary>
    public static readonly string[] MenuPanels = { "levelPanel", "next", "armsPanel", "arms_info", "tool_info", "defense_info", "buy", "up", "restore", "ty_gift",
        "someButtons", "gift_button", "bonusPanel", "achievementPanel", "livenessPanel", "marketPanel", "vipPanel", "vip_buy", "giftPanel", "gift_buy",
        "loginPanel", "warning_select", "warning_submit", "warning_float", "progressPanel", "exitPanel" };

    /// <summary>
    /// Used when the loaded level is 4; the menu list is used for every other level.
    /// </summary>
    public static readonly string[] FightPanels = { "Sight", "SmallMap", "propertyPanel", "touchPanel", "headshot", "bodyshot", "fightSuccessPanel", "fightFailPanel",
        "pausePanel", "exitPanel", "helpPanel", "page_1", "page_2", "page_3", "coursePanel", "warning_select", "warning_submit", "warning_float" };

    public static void Register()
    {
        // Indices 2 and 3 share one builder, so both build an identical menu.
        Engine.Register(0, Logo);
        Engine.Register(2, Menu);
        Engine.Register(3, Menu);
        Engine.Register(4, Fight);
    }

    private static void Logo()
    {
        Begin();
        // Only x and y are scaled; z stays 1.
        O("UI Root").transform.localScale = new Vector3(UiScale, UiScale, 1);
        O("UI Root/Camera", typeof(Camera), typeof(UICamera));
        // The logo gets its own AudioSource, and the next line hands that same component, fetched
        // back by path, to the animation.
        PageLoad2Anim logo = O("UI Root/Logo", typeof(AudioSource), typeof(PageLoad2Anim)).GetComponent<PageLoad2Anim>();
        logo.audioSource = C<AudioSource>("UI Root/Logo");
        logo.shot = Clip("shot");
        // The two title parts start 600 units to either side of centre, offset vertically by +40
        // and -40.
        O("UI Root/Logo/chinese").transform.localPosition = new Vector3(-600, 40, 0);
        O("UI Root/Logo/english").transform.localPosition = new Vector3(600, -40, 0);
        // The four point sprites start fully transparent.
        for (int i = 1; i <= 4; i++) O("UI Root/Logo/point_" + i, typeof(UISprite)).GetComponent<UISprite>().alpha = 0;
    }

    private static void Menu()
    {
        Begin();
        // The main camera carries GameStart, PayHandler, a camera and the audio source that the
        // menu shares.
        GameStart gs = O("Main Camera", typeof(Camera), typeof(AudioSource), typeof(GameStart), typeof(PayHandler)).GetComponent<GameStart>();
        Tag("Main Camera", "MainCamera");
        gs.audioSource = C<AudioSource>("Main Camera");
        // Each Data call reads its file again every time scene 2 or 3 is built.
        gs.player_data = Data("player_data.xml");
        gs.arms_data = Data("arms_data.xml");
        gs.tool_data = Data("tool_data.xml");
        gs.defense_tool = Data("defense_tool.xml");
        gs.achievement_data = Data("achievement_data.xml");
        gs.liveness_data = Data("liveness_data.xml");
        gs.level_data_1 = Data("level_data_1.xml");
        gs.level_data_2 = Data("level_data_2.xml");
        gs.level_data_3 = Data("level_data_3.xml");
        gs.level_data_4 = Data("level_data_4.xml");
        gs.level_data_5 = Data("level_data_5.xml");
        gs.level_data_6 = Data("level_data_6.xml");
        gs.level_data_7 = Data("level_data_7.xml");
        gs.level_data_8 = Data("level_data_8.xml");
        O("UI Root").transform.localScale = new Vector3(UiScale, UiScale, 1);
        // Tag creates the object bare through O, and the next O call adds Camera and UICamera to
        // that same object.
        Tag("UI Root/Camera", "UICamera");
        O("UI Root/Camera", typeof(Camera), typeof(UICamera));
        // bm is the handler target for most menu buttons.
        ButtonManager bm = Tag("UI Root/Manager", "ButtonManager").AddComponent<ButtonManager>();
        O("UI Root/TopBar");
        Label("UI Root/TopBar/money", "0");
        // The "money" tag is what the host's show uses to find and print the money label, whose
        // text starts at "0".
        AddMoneyAnim ama = Tag("UI Root/TopBar/money", "money").AddComponent<AddMoneyAnim>();
        // The money animation plays through the main camera's audio source.
        ama.audioSource = gs.audioSource;
        ama.money_sound = Clip("money");

        // Level select.
        const string L = "UI Root/levelPanel";
        O(L + "/levels");
        // Five level cards, each with a 684 by 364 blank background sprite and a 200 by 50 name
        // sprite.
        for (int i = 1; i <= 5; i++)
        {
            string card = L + "/levels/level_" + i;
            O(card, typeof(UISprite), typeof(TouchMove2));
            O(card + "/bg", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Blank();
            O(card + "/name", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Blank(200, 50);
        }
        O(L + "/next", typeof(UISprite), typeof(NextAnim));
        On(L + "/next", bm, "LevelToArms");
        O(L + "/level_info", typeof(LevelProperty));
        O(L + "/level_info/intro", typeof(UILabel), typeof(QuestLabelAnim));
        O(L + "/level_info/bgtj/arms", typeof(UISprite));
        O(L + "/level_info/tool_1/tool", typeof(UISprite));
        O(L + "/level_info/tool_2/tool", typeof(UISprite));
        ChapterSelect cs = O(L + "/chapter", typeof(ChapterSelect)).GetComponent<ChapterSelect>();
        for (int c = 1; c <= 8; c++)
        {
            // Chapters 1 to 4 go under group "1" and 5 to 8 under group "2": c = 6 gives
            // ".../chapter/2/chapter_6" bound to "ToChapter6".
            string chapter = L + "/chapter/" + (c <= 4 ? "1" : "2") + "/chapter_" + c;
            On(chapter, bm, "ToChapter" + c);
            O(chapter + "/Checkmark");
        }
        // These two toggles target the ChapterSelect, not the ButtonManager.
        On(L + "/chapter/show_1_4", cs, "Show_1_4");
        On(L + "/chapter/show_5_8", cs, "Show_5_8");

        // Armory and shops.
        const string A = "UI Root/armsPanel";
        BodyChangeHandler bch = O(A, typeof(BodyChangeHandler)).GetComponent<BodyChangeHandler>();
        // Cards arms_1 to arms_6 under arms_info/arms; the property labels are harm, rate,
        // heat_ray and fray_num, plus buy/price.
        ArmsMoveManager amm = Shop<ArmsMoveManager>(A + "/arms_info", "arms", "arms", 1, 6, typeof(TouchMove), typeof(ArmsPropertyManager), "harm", "rate", "heat_ray", "fray_num");
        On(A + "/arms_info/property/buy", amm, "BuyArms");
        On(A + "/arms_info/property/up", amm, "UpArms");
        On(A + "/arms_info/property/restore", amm, "StoreArms");
        // Tool ids start at 11, so the cards are tool_11 to tool_14.
        ToolMoveManager tmm = Shop<ToolMoveManager>(A + "/tool_info", "tools", "tool", 11, 4, typeof(ToolTouchMove), typeof(ToolPropertyManager), "num", "intro");
        On(A + "/tool_info/property/buy", tmm, "BuyTool");
        // Defense cards are defense_1 to defense_3.
        DefenseToolMoveManager dmm = Shop<DefenseToolMoveManager>(A + "/defense_info", "defenses", "defense", 1, 3, typeof(ToolTouchMove), typeof(DefenseToolPropertyManager), "add_hp", "sunhao_num");
        On(A + "/defense_info/property/buy", dmm, "BuyDefenseTool");
        On(A + "/defense_info/property/up", dmm, "UpDefenseTool");
        On(A + "/defense_info/property/restore", dmm, "StoreDefenseTool");
        On(A + "/arms_tab", bch, "ShowArmsInfo");
        On(A + "/tool_tab", bch, "ShowToolInfo");
        On(A + "/defense_tab", bch, "ShowDefenseInfo");
        On(A + "/fight", bm, "BeginGame");
        On(A + "/back", bm, "ArmsToLevel");
        On(A + "/ty_gift", bm, "ShowGiftPanel");
        // The three tab objects were created by the Shop calls above, so G finds them.
        bch.arms_info = G(A + "/arms_info");
        bch.tool_info = G(A + "/tool_info");
        bch.defense_info = G(A + "/defense_info");
        bch.ty_gift = G(A + "/ty_gift");

        // Side buttons and pop-ups.
        const string S = "UI Root/someButtons";
        On(S + "/achievement_button", bm, "ShowAchievementPanel");
        On(S + "/liveness_button", bm, "ShowLivenessPanel");
        // O adds MarketAnim, and the following On adds the Bind to the same object.
        O(S + "/market_button", typeof(MarketAnim));
        On(S + "/market_button", bm, "ShowMarketPanel");
        On(S + "/bonus_button", bm, "ShowBonusPanel");
        O(S + "/vip_button", typeof(UISprite), typeof(VipAnim));
        On(S + "/vip_button", bm, "ShowVipPanel");
        O(S + "/gift_button", typeof(ShowGift));
        On(S + "/gift_button", bm, "ShowGiftPanel");
        const string B = "UI Root/bonusPanel";
        O(B + "/left", typeof(AwardManager));
        // The four reward labels and the free-count label start with empty text.
        for (int i = 1; i <= 4; i++) Label(B + "/left/gxhd_" + i + "/Label");
        Label(B + "/left/free_num");
        BonusManager bonus = O(B + "/right", typeof(BonusManager)).GetComponent<BonusManager>();
        O(B + "/right/pan");
        // The spin button targets the BonusManager on right, not bm.
        On(B + "/right/spin", bonus, "StartTurn");
        On(B + "/bonus_close", bm, "CloseBonusPanel");
        O("UI Root/achievement_liveness");
        // Achievement rows carry an icon; the liveness rows made below do not.
        O("UI Root/achievementPanel/body/Scroll View", typeof(CreateAchievementPanel)).GetComponent<CreateAchievementPanel>().achievement = Row("achievement_row", true);
        On("UI Root/achievementPanel/achievement_close", bm, "CloseAchievementPanel");
        On("UI Root/achievementPanel/to_liveness", bm, "ShowLivenessPanel");
        O("UI Root/livenessPanel/body/Scroll View", typeof(CreateLivenessPanel)).GetComponent<CreateLivenessPanel>().liveness = Row("liveness_row", false);
        On("UI Root/livenessPanel/liveness_close", bm, "CloseLivenessPanel");
        On("UI Root/livenessPanel/to_achievement", bm, "ShowAchievementPanel");
        const string M = "UI Root/marketPanel";
        O(M + "/goods", typeof(GoodsManager));
        for (int i = 1; i <= 4; i++)
        {
            string goods = M + "/goods/goods_" + i;
            // Each goods button's target is the GoodPay created on that same object, with handler
            // PayGoods_1 to PayGoods_4.
            On(goods, O(goods, typeof(GoodsProperty), typeof(GoodPay)).GetComponent<GoodPay>(), "PayGoods_" + i);
            Label(goods + "/money");
            Label(goods + "/award/Label");
            Label(goods + "/price/Label");
        }
        On(M + "/xsqg", O(M + "/xsqg", typeof(GoodPay)).GetComponent<GoodPay>(), "PayGoods_xsqg");
        On(M + "/market_close", bm, "CloseMarketPanel");
        On("UI Root/vipPanel/vip_buy", O("UI Root/vipPanel/vip_buy", typeof(VipPay)).GetComponent<VipPay>(), "Pay");
        On("UI Root/vipPanel/vip_close", bm, "CloseVipPanel");
        O("UI Root/giftPanel/light_a", typeof(UISprite), typeof(GiftBgAnim1));
        O("UI Root/giftPanel/light_b", typeof(UISprite), typeof(GiftBgAnim2));
        On("UI Root/giftPanel/gift_buy", O("UI Root/giftPanel/gift_buy", typeof(GiftPay)).GetComponent<GiftPay>(), "Pay");
        On("UI Root/giftPanel/gift_close", bm, "CloseGiftPanel");
        O("UI Root/loginPanel/body/days", typeof(LoginProperty));
        // Login days are numbered day_0 to day_6, unlike the other loops, which start at 1.
        for (int i = 0; i < 7; i++)
        {
            O("UI Root/loginPanel/body/days/day_" + i + "/done");
            O("UI Root/loginPanel/body/days/day_" + i + "/doing");
            Label("UI Root/loginPanel/body/days/day_" + i + "/label");
        }
        O("UI Root/loginPanel/body/button", typeof(UISprite));
        On("UI Root/loginPanel/body/button", bm, "GetLoginAward");
        // Select ok calls WarningSelectSubmit and submit ok calls the default WarningSubmitSubmit;
        // both cancels call HideWarningPanel on bm.
        Warnings("UI Root/warningPanel", bm, "WarningSelectSubmit");
        for (int i = 1; i <= 8; i++) O("UI Root/progressPanel/bg/item_" + i + "/run", typeof(UISprite));
        On("UI Root/exitPanel/exit_ok", bm, "ExitSubmit");
        On("UI Root/exitPanel/exit_cancel", bm, "ExitCancel");

        // All panels exist at this point, so every G below resolves.
        bm.armsPanel = G(A);
        bm.levelPanel = G(L);
        bm.bonusPanel = G(B);
        bm.someButtons = G(S);
        bm.warningPanel = G("UI Root/warningPanel");
        bm.warning_select = G("UI Root/warningPanel/warning_select");
        bm.warning_submit = G("UI Root/warningPanel/warning_submit");
        bm.warning_float = G("UI Root/warningPanel/warning_float");
        bm.achievement_liveness = G("UI Root/achievement_liveness");
        bm.achievementPanel = G("UI Root/achievementPanel");
        bm.livenessPanel = G("UI Root/livenessPanel");
        bm.marketPanel = G(M);
        bm.loginPanel = G("UI Root/loginPanel");
        bm.vipPanel = G("UI Root/vipPanel");
        bm.giftPanel = G("UI Root/giftPanel");
        bm.progressPanel = G("UI Root/progressPanel");
        bm.exitPanel = G("UI Root/exitPanel");
        // The arms panel is hidden together with its tool and defense tabs, while arms_info stays
        // active, so showing the arms panel shows the arms tab. Each warning box is hidden as well
        // as its panel, so activating the panel alone shows none of them. The level panel, top bar
        // and side buttons stay active.
        Off(A, A + "/tool_info", A + "/defense_info", B, "UI Root/achievement_liveness", "UI Root/achievementPanel", "UI Root/livenessPanel", M,
            "UI Root/vipPanel", "UI Root/giftPanel", "UI Root/loginPanel", "UI Root/warningPanel", "UI Root/warningPanel/warning_select",
            "UI Root/warningPanel/warning_submit", "UI Root/warningPanel/warning_float", "UI Root/progressPanel", "UI Root/exitPanel");

        // Last, so that GameStart and QuestLabelAnim have started first.
        LevelMoveManager lmm = G(L + "/levels").AddComponent<LevelMoveManager>();
        // Sixteen map textures, 1_1 to 4_4.
        lmm.textures = Maps();
        // Index (c-1)*5 + l-1 covers 0 to 39: chapter 2, level 3 lands at 7 with a 200 by 50
        // texture named name_2_3.
        for (int c = 1; c <= 8; c++) for (int l = 1; l <= 5; l++) lmm.names[(c - 1) * 5 + l - 1] = Tex("name_" + c + "_" + l, 200, 50);
        bm.lmm = lmm;
        // The touch area has no click handler; its press runs TouchSuccess, so "press" or "click"
        // on it reaches the manager.
        On(L + "/touch", lmm, null, "TouchSuccess");
    }

    // A shop tab: its carousel (card i stands for id first + i), the property panel with its labels and
    // price, and the touch area that starts a drag.
    private static T Shop<T>(string tab, string carousel, string card, int first, int count, Type cardScript, Type property, params string[] labels) where T : MonoBehaviour
    {
        // The manager sits on the carousel object; the cards run from first to first + count - 1,
        // so first 11 with count 4 gives tool_11 to tool_14.
        T manager = O(tab + "/" + carousel, typeof(T)).GetComponent<T>();
        for (int i = first; i < first + count; i++)
        {
            O(tab + "/" + carousel + "/" + card + "_" + i, typeof(UISprite), cardScript);
            O(tab + "/" + carousel + "/" + card + "_" + i + "/background", typeof(UISprite));
        }
        O(tab + "/property", property);
        // buy/price is appended last, and through O it also creates the buy object that the caller
        // binds.
        foreach (string label in labels.Append("buy/price")) Label(tab + "/property/" + label);
        // The touch object is a sibling of the carousel under the tab, named after the card, for
        // example arms_touch; a press on it calls TouchSuccess.
        On(tab + "/" + card + "_touch", manager, null, "TouchSuccess");
        return manager;
    }

    // The three warning boxes; the select and submit boxes' ok buttons call the given handlers.
    private static void Warnings(string panel, MonoBehaviour target, string selectOk, string submitOk = "WarningSubmitSubmit")
    {
        foreach (string box in new[] { "warning_select", "warning_submit", "warning_float" })
        {
            // Each box gets a WarningInformation and an empty content label.
            O(panel + "/" + box, typeof(WarningInformation));
            Label(panel + "/" + box + "/content");
        }
        // A null selectOk, as in the fight scene, leaves the select buttons unbound; the submit
        // buttons are always bound.
        if (selectOk != null)
        {
            On(panel + "/warning_select/select_ok", target, selectOk);
            On(panel + "/warning_select/select_cancel", target, "HideWarningPanel");
        }
        On(panel + "/warning_submit/submit_ok", target, submitOk);
        On(panel + "/warning_submit/submit_cancel", target, "HideWarningPanel");
    }

    // An achievement (or daily task) row prefab.
    private static GameObject Row(string name, bool icon)
    {
        // The row is made at top level under its bare name, not inside the scroll view, and is
        // then marked with MakePrefab.
        GameObject row = O(name, typeof(UISprite), typeof(AchieveProperty));
        foreach (string label in new[] { "name", "money_logo/money", "intro", "progress" }) Label(name + "/" + label);
        O(name + "/bar", typeof(UISprite));
        O(name + "/get_award", typeof(UISprite));
        // The award button targets the row's own AchieveProperty.
        On(name + "/get_award", row.GetComponent<AchieveProperty>(), "GetAward");
        if (icon) O(name + "/icon", typeof(UISprite));
        row.MakePrefab();
        return row;
    }

    private static void Fight()
    {
        Begin();
        Camera main = Tag("Main Camera", "MainCamera").AddComponent<Camera>();
        // An orthographic size of 1.82 is half of the background's 3.64 height, so the view height
        // matches the background bounds.
        main.orthographicSize = 1.82f;
        // O on the existing camera path adds MapManager to the same object.
        O("Main Camera", typeof(MapManager)).GetComponent<MapManager>().textures = Maps();
        O("Audio", typeof(AudioSource));
        O("UI Root").transform.localScale = new Vector3(UiScale, UiScale, 1);
        Camera ui = Tag("UI Root/Camera", "UICamera").AddComponent<Camera>();
        UICamera uiCamera = G("UI Root/Camera").AddComponent<UICamera>();
        const string P = "UI Root/propertyPanel";
        Tag("UI Root/Sight", "Sight").AddComponent<UIFightShowManager>();
        O(P, typeof(UIFightPropertyManager));
        O("World");
        SelectTarget st = Tag("World/BackGround", "BackGround").AddComponent<SpriteRenderer>().gameObject.AddComponent<SelectTarget>();
        // The host's show looks for FightManager on the main camera when it lists enemies.
        FightManager fm = G("Main Camera").AddComponent<FightManager>();

        C<SpriteRenderer>("World/BackGround").sprite = Blank();
        // The 6.84 by 3.64 bounds are centred at the origin, the same figures as the blank
        // sprite's 684 by 364.
        O("World/BackGround", typeof(Collider)).collider.bounds = new Bounds(new Vector3(0, 0, 0), new Vector3(6.84f, 3.64f, 0));
        On("World/BackGround", st, "SetBackground");
        O("World/FightPanel/SmallMap", typeof(SpriteRenderer), typeof(Collider)).transform.position = new Vector3(2.6f, 1.4f, 0);
        // Centred at (2.6, 1.4), the small map spans x 2.0 to 3.2 and y 1.08 to 1.72, inside the
        // background's half extents of 3.42 and 1.82.
        G("World/FightPanel/SmallMap").collider.bounds = new Bounds(new Vector3(2.6f, 1.4f, 0), new Vector3(1.2f, 0.64f, 0));
        // At y -1.8 the wall sits just above the background's bottom edge at -1.82.
        Tag("World/Wall", "Wall").AddComponent<SpriteRenderer>().transform.position = new Vector3(0, -1.8f, 0);
        st.uiCamera = ui;
        st.audioSource = C<AudioSource>("Audio");
        st.sign_biger = Clip("sign_biger");

        O("UI Root/Sight/Bg", typeof(UISprite));
        for (int i = 1; i <= 5; i++) O("UI Root/Sight/fire/pellet_" + i);
        On("UI Root/Sight/fire", fm, "Shot");
        O("UI Root/Sight/moveController").transform.localPosition = new Vector3(-500, -250, 0);
        // No click handler: press calls BeginTouchMove and release calls EndTouchMove.
        On("UI Root/Sight/moveController/button", st, null, "BeginTouchMove", "EndTouchMove");
        foreach (string label in new[] { "time/Label", "pellet/Label", "hp/label", "enemy/label", "tool/label", "fight_sgzs/num", "fight_kzyj/num", "fight_sgd/num" }) Label(P + "/" + label);
        O(P + "/hp/hpBar", typeof(UISprite)).GetComponent<UISprite>().width = 200;
        O(P + "/person_state_1");
        O(P + "/person_state_2");
        O(P + "/defense_tool", typeof(UISprite));
        On(P + "/fight_sgzs", fm, "UseToolSGZS");
        On(P + "/fight_kzyj", fm, "UseToolKZYJ");
        On(P + "/fight_sgd", fm, "UseToolSGD");
        On("UI Root/touchPanel/pause", fm, "PauseFight");
        // The wall shows while the cover is pressed and hides on release.
        On("UI Root/touchPanel/cover", st, null, "ShowWall", "HideWall");
        // All five overlays start transparent; headshot and bodyshot are also deactivated by the
        // final Off.
        foreach (string sprite in new[] { "headshot", "bodyshot", "white", "redBg", "whiteLight" }) O("UI Root/" + sprite, typeof(UISprite)).GetComponent<UISprite>().alpha = 0;
        Label("UI Root/levelTip");
        Label("UI Root/fightTip").alpha = 0;
        // The "+20" tip exists from the start but is invisible at alpha 0.
        Label("UI Root/addTimeTip", "+20").alpha = 0;
        // W ends in a slash, so items are appended directly.
        const string W = "UI Root/fightSuccessPanel/background/";
        foreach (string item in new[] { "kill_num", "head_num", "shot_rate", "time", "money" })
        {
            O(W + item, typeof(UISprite));
            Label(W + item + "/label");
        }
        O(W + "icon", typeof(UISprite));
        On("UI Root/fightSuccessPanel/success_to_arms", fm, "ExitFightToArms");
        On("UI Root/fightSuccessPanel/success_to_level", fm, "ExitFightToLevel");
        On("UI Root/fightFailPanel/fail_to_arms", fm, "ExitFightToArms");
        On("UI Root/fightFailPanel/fail_to_level", fm, "ExitFightToLevel");
        On("UI Root/pausePanel/continue", fm, "ContinueFight");
        On("UI Root/pausePanel/help", fm, "HelpFight");
        On("UI Root/pausePanel/pause_to_level", fm, "ExitFightToLevel");
        // In this scene the exit buttons target fm; in the menu they target bm.
        On("UI Root/exitPanel/exit_ok", fm, "ExitGameSubmit");
        On("UI Root/exitPanel/exit_cancel", fm, "ExitGameCancel");
        HelpHandler help = O("UI Root/helpPanel", typeof(HelpHandler)).GetComponent<HelpHandler>();
        On("UI Root/helpPanel/page_1", help, "NextToPage2");
        On("UI Root/helpPanel/page_2", help, "NextToPage3");
        On("UI Root/helpPanel/page_3", help, "EndHelp");
        // Only page_1 stays active inside the help panel; pages 2 and 3 and the panel itself are
        // turned off at the end.
        help.page_1 = G("UI Root/helpPanel/page_1");
        help.page_2 = G("UI Root/helpPanel/page_2");
        help.page_3 = G("UI Root/helpPanel/page_3");
        help.st = st;
        help.fm = fm;
        FightCourse course = O("UI Root/coursePanel", typeof(FightCourse)).GetComponent<FightCourse>();
        On("UI Root/coursePanel/course_next", course, "NextCourse");
        On("UI Root/coursePanel/course_skip", course, "EndCourse");
        Label("UI Root/coursePanel/women/text");
        O("UI Root/coursePanel/finger/Sprite");
        O("UI Root/coursePanel/tip");
        course.st = st;
        course.fm = fm;
        course.uiCamera = ui;
        // With no select handler only the submit buttons are bound, their ok calling
        // WarningSubmitSubmit on fm.
        Warnings("UI Root/warningPanel", fm, null);

        foreach (string prefab in new[] { "enemy_1_1", "enemy_1_2", "enemy_2_1", "enemy_2_2", "enemy_3_1", "enemy_3_2", "gast" })
        {
            // The soldier is each prefab's only and first child, which is what the host's show
            // reads through GetChild(0) together with SoldierMove.
            O(prefab + "/soldier", typeof(SpriteRenderer), typeof(Animator), typeof(SoldierMove));
            G(prefab).MakePrefab();
        }
        // Four effect prefabs, each a single SpriteRenderer.
        foreach (string prefab in new[] { "red", "green", "fire", "kzyj_boom" }) O(prefab, typeof(SpriteRenderer)).MakePrefab();
        fm.enemy_1_1 = G("enemy_1_1");
        fm.enemy_1_2 = G("enemy_1_2");
        fm.enemy_2_1 = G("enemy_2_1");
        fm.enemy_2_2 = G("enemy_2_2");
        fm.enemy_3_1 = G("enemy_3_1");
        fm.enemy_3_2 = G("enemy_3_2");
        fm.gast = G("gast");
        fm.red = G("red");
        fm.green = G("green");
        fm.fire = G("fire");
        fm.kzyj_boom = G("kzyj_boom");
        fm.hpBar = C<UISprite>(P + "/hp/hpBar");
        fm.headshot = C<UISprite>("UI Root/headshot");
        fm.bodyshot = C<UISprite>("UI Root/bodyshot");
        fm.white = C<UISprite>("UI Root/white");
        fm.redBg = C<UISprite>("UI Root/redBg");
        fm.whiteLight = C<UISprite>("UI Root/whiteLight");
        fm.levelTipLable = C<UILabel>("UI Root/levelTip");
        fm.fightTipLable = C<UILabel>("UI Root/fightTip");
        fm.addTimeTip = C<UILabel>("UI Root/addTimeTip");
        fm.st = st;
        fm.showPanel = G("UI Root/Sight");
        fm.propertyPanel = G(P);
        fm.touchPanel = G("UI Root/touchPanel");
        fm.fightSuccessPanel = G("UI Root/fightSuccessPanel");
        fm.fightFailPanel = G("UI Root/fightFailPanel");
        fm.pausePanel = G("UI Root/pausePanel");
        fm.exitPanel = G("UI Root/exitPanel");
        fm.helpPanel = G("UI Root/helpPanel");
        fm.coursePanel = G("UI Root/coursePanel");
        fm.warningPanel = G("UI Root/warningPanel");
        fm.warning_select = G("UI Root/warningPanel/warning_select");
        fm.warning_submit = G("UI Root/warningPanel/warning_submit");
        fm.warning_float = G("UI Root/warningPanel/warning_float");
        fm.sight_bg = G("UI Root/Sight/Bg").transform;
        fm.audioSource = C<AudioSource>("Audio");
        fm.uiCamera = uiCamera;
        fm.otherSound = Clips("be_hit", "go", "fight_warning", "hit_wall", "pellet_down", "kzyj_warning", "kzyj_boom", "success_0");
        fm.scenceSound = Clips("chapter_bg_1_1", "chapter_bg_1_234", "chapter_bg_2_1234", "chapter_bg_3_1234", "chapter_bg_4_1234",
            "chapter_add_2_1234", "chapter_add_3_123", "chapter_add_3_4", "chapter_add_4_4");
        // headshot_1 to headshot_8, enemy_fire_1 to enemy_fire_3 and count_1 to count_10.
        fm.shotSound = Clips("headshot_", 8);
        fm.fireSound = Clips("enemy_fire_", 3);
        fm.countSound = Clips("count_", 10);
        Off("UI Root/headshot", "UI Root/bodyshot", "UI Root/fightSuccessPanel", "UI Root/fightFailPanel", "UI Root/pausePanel", "UI Root/exitPanel",
            "UI Root/helpPanel", "UI Root/helpPanel/page_2", "UI Root/helpPanel/page_3", "UI Root/coursePanel", "UI Root/warningPanel",
            "UI Root/warningPanel/warning_select", "UI Root/warningPanel/warning_submit", "UI Root/warningPanel/warning_float");
    }
}
