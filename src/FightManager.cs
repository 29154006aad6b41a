/*
 * Runs one fight scene. InitFightScence loads the chosen level's map, sounds, pellets, time and HP
 * from the level, weapon and armor data, then spawns enemies and hostages into a fixed ten-slot
 * array that shares its indexes with small-map markers. The fight clock starts on the first shot
 * with a full magazine while any enemy is present, or on the KZYJ or SGD tool. That sets begin and
 * starts the TimeRun and HPRun loops. The SoldierMove component on each spawned object's first
 * child is driven from here and reports back through decObj, HeadShot, BodyShot and the counters.
 * EndTheFight either saves a win or opens a paid revive prompt, whose answer comes back through
 * WarningSubmitSubmit or HideWarningPanel, keyed by the "option" entry in Player.playerOptions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FightManager : MonoBehaviour
{
    /// <summary>
    /// Reread from Player in InitFightScence; every LevelLoadManager lookup uses this pair,
    /// including spawning follow-up enemies in DestroySolider.
    /// </summary>
    private int chapter = 1;
    private int level = 1;

    /// <summary>
    /// Each paid revive raises the level's pellet count by 10. max_pellet_num - pellet_num is the
    /// number of shots fired, used for the hit rate and for gun fray.
    /// </summary>
    private int max_pellet_num = 10;
    private int pellet_num = 10;

    /// <summary>
    /// time counts down once per second in TimeRun, and the SGZS tool and a revive each add 20.
    /// max_time - time is the fight duration shown on the success panel.
    /// </summary>
    private int max_time = 120;
    private int time = 120;
    private bool timeRun = true;

    /// <summary>
    /// maxhp is the level HP plus the armor percentage. hp falls by the total enemy harm on each
    /// HPRun tick, or rises by 10 per tick while canDecHp is false.
    /// </summary>
    private int maxhp = 15000;
    private int hp = 15000;
    /// <summary>
    /// Set from outside through UpdateCanDecHp; while false, HPRun heals instead of applying
    /// damage.
    /// </summary>
    private bool canDecHp = true;

    /// <summary>
    /// The weapon's rate parsed as an int. It scales the map size for the small map and is handed
    /// to SelectTarget and to every spawned SoldierMove.
    /// </summary>
    private int scaleRate = 4;

    private string level_tip = string.Empty;
    /// <summary>
    /// Starts true and is cleared only once InitFightScence gets past its repair checks. While set,
    /// TimeRun and HPRun keep looping but skip their work.
    /// </summary>
    private bool pause = true;

    /// <summary>
    /// Ten slots for live enemies and hostages. Slot i of points holds the small-map dot for slot i
    /// here, so both arrays must be cleared together. When all ten slots are taken, addObj leaves a
    /// new object out of the array.
    /// </summary>
    public GameObject[] objs = new GameObject[10];
    private GameObject[] points = new GameObject[10];

    /// <summary>
    /// The BackGround-tagged object. Its position is the current pan of the map, and its collider
    /// size times scaleRate is the full map size used for small-map mapping.
    /// </summary>
    private GameObject map;
    private GameObject smallMap;
    public GameObject red;
    private GameObject redPoint;
    public GameObject green;
    /// <summary>
    /// The player marker on the small map, created once in Start and moved by every small-map
    /// method.
    /// </summary>
    private GameObject greenPoint;
    public UISprite hpBar;
    public GameObject fire;

    public UISprite headshot;
    public UISprite bodyshot;

    public GameObject enemy_1_1;
    public GameObject enemy_1_2;
    public GameObject enemy_2_1;
    public GameObject enemy_2_2;
    public GameObject enemy_3_1;
    public GameObject enemy_3_2;
    public GameObject gast;
    public GameObject kzyj_boom;
    /// <summary>
    /// Receives the scale rate, parents the KZYJ effects, and is told to show the background and
    /// end touch movement when the fight ends or pauses.
    /// </summary>
    public SelectTarget st;

    public UISprite white;
    public UISprite redBg;

    public GameObject showPanel;
    /// <summary>
    /// The show panel displays remaining pellets; the property panel displays HP, time, pellets,
    /// enemy count and tool counts.
    /// </summary>
    private UIFightShowManager uifsm;
    public GameObject propertyPanel;
    private UIFightPropertyManager uifpm;

    public GameObject touchPanel;
    public GameObject fightSuccessPanel;
    public GameObject fightFailPanel;
    public GameObject pausePanel;
    public GameObject exitPanel;
    public GameObject helpPanel;
    public GameObject coursePanel;
    public GameObject warningPanel;
    public GameObject warning_select;
    public GameObject warning_submit;
    public GameObject warning_float;
    public UISprite whiteLight;
    public Transform sight_bg;

    public AudioSource audioSource;
    private AudioClip bg_sound;
    private AudioClip add_sound;

    /// <summary>
    /// shotSound is indexed by the length of the current headshot streak (1–8 gives 0–7).
    /// countSound is indexed by time - 1 for the last ten seconds. fireSound is indexed by enemy
    /// instance id pairs. scenceSound is matched by name against the level's sound model.
    /// </summary>
    public AudioClip[] shotSound = new AudioClip[8];
    public AudioClip[] fireSound = new AudioClip[3];
    public AudioClip[] countSound = new AudioClip[10];
    public AudioClip[] scenceSound = new AudioClip[9]; 

    /// <summary>
    /// Start picks clips out of this array by name. A clip with none of the names is ignored, and a
    /// name with no matching clip leaves its field null.
    /// </summary>
    public AudioClip[] otherSound = new AudioClip[8];
    private AudioClip be_hit;
    private AudioClip go;
    private AudioClip fight_warning;
    private AudioClip hit_wall;
    private AudioClip pellet_down;
    private AudioClip kzyj_warning;
    private AudioClip kzyj_sound;
    private AudioClip success_sound;

    public UICamera uiCamera;
    public UILabel levelTipLable;
    public UILabel fightTipLable;
    public UILabel addTimeTip;

    /// <summary>
    /// While true, InitFightScence skips the armor check. It starts true, so entering the fight
    /// never checks armor. It goes false after the first full init, and closing an armor prompt
    /// sets it true again.
    /// </summary>
    private bool firstInto = true;

    /// <summary>
    /// Tool cooldowns in seconds, counted down in Update; each tool use adds one second.
    /// protectTime is the number of seconds during which HPRun ignores damage, and SGD adds 8 per
    /// use.
    /// </summary>
    private float sgzs_cd;
    private float sgd_cd;
    private float kzyj_cd;
    private float protectTime;

    /// <summary>
    /// target_num counts shots that hit anything (once per shot) and head_num counts headshots.
    /// hostage_num counts hostages spawned. enemy_num counts kills still needed and starts from the
    /// level's enemy count, not from the number spawned. be_hit_num counts damage ticks and drives
    /// armor wear.
    /// </summary>
    private int target_num;
    private int head_num;
    private int max_enemy_num;
    private int hostage_num;
    private int enemy_num;
    private int hpTool_num;
    private bool showSmallMap;
    private int gun_harm;
    private int be_hit_num;

    /// <summary>
    /// Both flags are reset by each Shot. Only the first hit report of a shot counts toward
    /// target_num, and only one head or body animation runs per shot.
    /// </summary>
    private bool shot_anim_recive = false;
    private bool shot_hit_recive = false;
    
    /// <summary>
    /// stop is set once the fight is decided. It ends the TimeRun, HPRun, PlayAddSound and low-HP
    /// loops and makes EndTheFight do nothing. begin gates HPRun damage. lowHp keeps the HP bar
    /// blinking.
    /// </summary>
    private bool stop;
    private bool begin;
    private bool lowHp;
    private bool openPausePanel = false;


    /// <summary>
    /// shotNum counts shots and serialHeadShot counts consecutive headshots. The two are equal only
    /// while every shot so far has been a headshot, and that equality is how HeadShot detects a
    /// streak.
    /// </summary>
    private int shotNum = 0;
    private int serialHeadShot = 0;
    /// <summary>
    /// map_center is refreshed from the map's position by each small-map method before use; the
    /// small-map centre and size are read once in Start.
    /// </summary>
    private float map_center_x = 0;
    private float map_center_y = 0;
    private float small_center_x = 0;
    private float small_center_y = 0;
    private float map_size_x = 0;
    private float map_size_y = 0;
    private float smallMap_size_x = 0;
    private float smallMap_size_y = 0;

    // Use this for initialization
    void Start()
    {
        map = GameObject.FindGameObjectWithTag("BackGround");
        // The small map is found under the background's parent by the fixed child names FightPanel
        // and SmallMap; a changed hierarchy makes this throw.
        smallMap = map.transform.parent.FindChild("FightPanel").FindChild("SmallMap").gameObject;
        uifsm = showPanel.GetComponent<UIFightShowManager>();
        uifpm = propertyPanel.GetComponent<UIFightPropertyManager>();

        // Read only here, so all small-map positions assume the small map keeps this position and
        // collider size.
        small_center_x = smallMap.transform.position.x;
        small_center_y = smallMap.transform.position.y;
        smallMap_size_x = smallMap.collider.bounds.size.x;
        smallMap_size_y = smallMap.collider.bounds.size.y;

        // Created once per scene. InitFightScence does not recreate it when a fight restarts after
        // a repair.
        greenPoint = (GameObject)Instantiate(green);
        greenPoint.transform.position = new Vector3(0, 0, 0);
        greenPoint.transform.parent = smallMap.transform;
        greenPoint.transform.localScale = new Vector3(1, 1, 1);

        // Each clip is tested against every name. If two clips share a name, the later one in the
        // array wins.
        foreach (AudioClip ac in otherSound)
        {
            if (ac.name.Equals("be_hit"))
            {
                be_hit = ac;
            }
            if (ac.name.Equals("go"))
            {
                go = ac;
            }
            if (ac.name.Equals("fight_warning"))
            {
                fight_warning = ac;
            }
            if (ac.name.Equals("hit_wall"))
            {
                hit_wall = ac;
            }
            if (ac.name.Equals("pellet_down"))
            {
                pellet_down = ac;
            }
            if (ac.name.Equals("kzyj_warning"))
            {
                kzyj_warning = ac;
            }
            if (ac.name.Equals("kzyj_boom"))
            {
                kzyj_sound = ac;
            }
            if(ac.name.Equals("success_0"))
            {
                success_sound = ac;
            }
        }

        // Runs after the clips are resolved, because InitFightScence plays the "go" clip.
        InitFightScence();
    }

    public void InitFightScence()
    {
        // When the gun's fray has reached its maximum, a repair prompt (option 1) is shown and
        // setup returns before any state is reset. The price shown equals the maximum fray, which
        // is what WarningSubmitSubmit charges.
        if (((PlayerArmsModel)(Player.GetInstance().armsTable[Player.GetInstance().GetUsingArmsId()])).GetFray_num() >= ArmsLoadManager.GetInstance().GetArmsModelById(Player.GetInstance().GetUsingArmsId()).GetMax_fray_num())
        {
            ShowWarningPanel(2, "枪支过热值已满,是否花费 " + ArmsLoadManager.GetInstance().GetArmsModelById(Player.GetInstance().GetUsingArmsId()).GetMax_fray_num() + " 金钱修复枪支?");
            Player.GetInstance().playerOptions.Clear();
            Player.GetInstance().playerOptions.Add("option", 1);
            return;
        }
        // Armor id 0 means none is equipped. The check is skipped on first entry and after an
        // armor prompt is closed (see firstInto). It uses option 3.
        if (!firstInto && Player.GetInstance().GetUsingDefenseToolId() != 0 && ((PlayerDefenseToolModel)(Player.GetInstance().defenseToolTable[Player.GetInstance().GetUsingDefenseToolId()])).GetSunHao_num() >= DefenseToolLoadManager.GetInstance().GetDefenseToolModelById(Player.GetInstance().GetUsingDefenseToolId()).GetMax_sunhao())
        {
            ShowWarningPanel(2, "防具损耗值已满,是否花费 " + DefenseToolLoadManager.GetInstance().GetDefenseToolModelById(Player.GetInstance().GetUsingDefenseToolId()).GetMax_sunhao() + " 金钱修复防弹衣?");
            Player.GetInstance().playerOptions.Clear();
            Player.GetInstance().playerOptions.Add("option", 3);
            return;
        }

        // Only reached once both repair checks pass, so later re-inits check armor again.
        firstInto = false;

        // The tutorial panel depends on the player's stored progress, not on the level chosen, so
        // it shows on every level until progress moves past 1-1.
        if (Player.GetInstance().progress_chapter == 1 && Player.GetInstance().progress_level == 1)
        {
            coursePanel.SetActive(true);
        }

        chapter = Player.GetInstance().GetChoose_chapter();
        level = Player.GetInstance().GetChoose_level();
        LevelModel levelModel = LevelLoadManager.GetInstance().GetLevelModel(chapter, level);
        // The background sprite is rebuilt from the level's map texture. It keeps the old sprite's
        // rect and uses a centred pivot, so the new map covers the same area.
        Sprite mapSprite = GameObject.FindGameObjectWithTag("BackGround").GetComponent<SpriteRenderer>().sprite;
        Debug.Log("map_name = " + levelModel.GetMap());
        GameObject.FindGameObjectWithTag("BackGround").GetComponent<SpriteRenderer>().sprite = Sprite.Create(Camera.main.GetComponent<MapManager>().GetTextureByName(levelModel.GetMap()), mapSprite.rect, new Vector2(0.5f, 0.5f));

        // Sounds are keyed by map name. An add_sound of "0" means no extra ambient clip.
        LevelSoundModel levelSoundModel = LevelSoundManager.GetInstance().GetLevelSound(levelModel.GetMap());
        foreach (AudioClip ac in scenceSound)
        {
            if (ac.name.Equals(levelSoundModel.bg_sound))
            {
                bg_sound = ac;
            }
            if (!levelSoundModel.add_sound.Equals("0") && ac.name.Equals(levelSoundModel.add_sound))
            {
                add_sound = ac;
            }
        }

        // Cleared explicitly so a clip found in a previous init does not carry over to a level
        // without one.
        if(levelSoundModel.add_sound.Equals("0"))
        {
            add_sound = null;
        }

        max_pellet_num = levelModel.GetPellet();
        pellet_num = max_pellet_num;
        target_num = 0;
        head_num = 0;
        max_enemy_num = levelModel.GetEnemy_num();        
        hostage_num = 0;
        enemy_num = max_enemy_num;
        // Tool slot 14 is the XLB tool that HPRun uses automatically at low HP; this is a local
        // copy kept in step with the stored count by UseToolXLB.
        hpTool_num = ((PlayerToolModel)(Player.GetInstance().toolTable[14])).GetNum();
        max_time = levelModel.GetTime();
        time = max_time;
        timeRun = true;
        // The armor adds a percentage only while its wear is below maximum. Example: level HP
        // 15000 with add_hp 20 gives 15000 + 20 * 15000 / 100 = 18000, with the multiplication
        // done first in integer arithmetic.
        maxhp = levelModel.GetPlayer_hp();
        int usingDefenseTool = Player.GetInstance().GetUsingDefenseToolId();
        if (usingDefenseTool != 0 && ((PlayerDefenseToolModel)(Player.GetInstance().defenseToolTable[usingDefenseTool])).GetSunHao_num() < DefenseToolLoadManager.GetInstance().GetDefenseToolModelById(usingDefenseTool).GetMax_sunhao())
        {
            maxhp = maxhp + DefenseToolLoadManager.GetInstance().GetDefenseToolModelById(usingDefenseTool).GetAdd_hp() * maxhp / 100;            
        }
        hp = maxhp;
        uifpm.UpdateMaxHp(maxhp);
        canDecHp = true;
        // int.Parse throws if the weapon's rate is not a plain integer.
        scaleRate = int.Parse(ArmsLoadManager.GetInstance().GetArmsModelById(Player.GetInstance().GetUsingArmsId()).GetRate());


        showSmallMap = false;
        level_tip = levelModel.GetTip();
        gun_harm = ArmsLoadManager.GetInstance().GetArmsModelById(Player.GetInstance().GetUsingArmsId()).GetHarm();
        be_hit_num = 0;
        // Example: a collider 10 units wide at rate 4 gives map_size_x = 40, the full zoomed map
        // width that small-map coordinates are scaled against.
        map_size_x = map.collider.bounds.size.x * scaleRate;
        map_size_y = map.collider.bounds.size.y * scaleRate;

        sgzs_cd = 0;
        sgd_cd = 0;
        kzyj_cd = 0;
        protectTime = 0;

        // The fight is unpaused but not begun. Time and damage wait for the first shot or a
        // KZYJ/SGD use.
        stop = false;
        pause = false;
        begin = false;
        lowHp = false;
        openPausePanel = false;

        shotNum = 0;
        serialHeadShot = 0;

        propertyPanel.SetActive(true);
        touchPanel.SetActive(true);
        fightSuccessPanel.SetActive(false);
        fightFailPanel.SetActive(false);
        
        //初始化属性面板的值
        uifpm.UpdateTime(time);
        uifpm.UpdateHpNum(maxhp);
        uifpm.UpdatePellet(max_pellet_num);
        uifpm.UpdateEnemyNum(enemy_num);
        uifpm.UpdateHpTool(((PlayerToolModel)(Player.GetInstance().toolTable[14])).GetNum());
        uifpm.UpdateSGZSNum(((PlayerToolModel)(Player.GetInstance().toolTable[11])).GetNum());
        uifpm.UpdateSGDNum(((PlayerToolModel)(Player.GetInstance().toolTable[12])).GetNum());
        uifpm.UpdateKZYJNum(((PlayerToolModel)(Player.GetInstance().toolTable[13])).GetNum());

        // Removes the previous round's objects and their dots when a fight restarts after a
        // repair.
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i] != null)
            {
                Destroy(objs[i]);
                objs[i] = null;
                Destroy(points[i]);
                points[i] = null;
            }
        }

        objs[0] = null;
        objs[1] = null;
        objs[2] = null;
        objs[3] = null;
        objs[4] = null;
        objs[5] = null;
        objs[6] = null;
        objs[7] = null;
        objs[8] = null;
        objs[9] = null;

        ArmsModel arms = ArmsLoadManager.GetInstance().GetArmsModelById(Player.GetInstance().GetUsingArmsId());
        scaleRate = int.Parse(arms.GetRate());
        st.SetScaleRate(scaleRate);

        // Enemies are spawned after scaleRate is final, because InitOneEnemy passes it to each
        // SoldierMove.
        InitAllEnemy(levelModel, chapter, level);

        // Only "Y" and "N" are handled. Any other value leaves showSmallMap false and the small
        // map's active state as it was.
        if (arms.GetHeat_ray().Equals("Y"))
        {
            showSmallMap = true;
            smallMap.SetActive(true);
        }
        if (arms.GetHeat_ray().Equals("N"))
        {
            showSmallMap = false;
            smallMap.SetActive(false);
        }

        // Volume is only ever set to zero here, never restored, so the sound setting is read once
        // per init.
        if(!GameProperty.GetInstance().GetOpenSound())
        {
            audioSource.volume = 0;
        }

        // The background clip is assigned rather than started with Play. Disabling and re-enabling
        // the object restarts it when the source plays on awake.
        audioSource.clip = bg_sound;
        audioSource.gameObject.SetActive(false);
        audioSource.gameObject.SetActive(true);
        audioSource.PlayOneShot(go);

        if(add_sound != null)
        {
            // Started on every init that has an ambient clip; it loops until stop is set.
            StartCoroutine(PlayAddSound());
        }

        StartCoroutine(ShowLevelTipAnim());
    }

    // Update is called once per frame
    void Update()
    {

        // Each cooldown may dip slightly below zero; every check against them uses <= 0.
        if (sgzs_cd > 0)
        {
            sgzs_cd -= Time.deltaTime;
        }
        if (sgd_cd > 0)
        {
            sgd_cd -= Time.deltaTime;
        }
        if (kzyj_cd > 0)
        {
            kzyj_cd -= Time.deltaTime;
        }
        if (protectTime > 0)
        {
            protectTime -= Time.deltaTime;
        }

        // GetKey stays true while held, but the exitPanel check stops repeat calls once the panel
        // is open.
        if (Input.GetKey(KeyCode.Escape) && !exitPanel.activeSelf)
        {
            ExitGame();
        }
    }


    /// <summary>
    /// Plays at once, then again every 8 to 12 seconds, a float range, until the fight stops.
    /// </summary>
    IEnumerator PlayAddSound()
    {
        while (!stop)
        {
            audioSource.PlayOneShot(add_sound);
            yield return new WaitForSeconds(Random.Range(8f, 12f));
        }
    }

    /// <summary>
    /// One tick per second after a one-second delay. While paused the loop still waits but does not
    /// count. Example: going from 11 to 10 plays countSound[9], and going from 2 to 1 plays
    /// countSound[0].
    /// </summary>
    IEnumerator TimeRun()
    {
        yield return new WaitForSeconds(1);
        while (timeRun && !stop)
        {
            if (!pause)
            {
                // At 1 or below this opens the revive prompt, which pauses the loop before the
                // next tick.
                if (time <= 1)
                {
                    EndTheFight(2);
                }
                time--;
                uifpm.UpdateTime(time);
                if (time >= 1 && time <= 10)
                {
                    audioSource.PlayOneShot(countSound[time - 1]);
                }
            }
            yield return new WaitForSeconds(1);
        }
    }


    /// <summary>
    /// After a one-second delay, each tick applies the summed enemy harm, or heals while canDecHp
    /// is false. Nothing happens before begin or while paused. Random.Range with ints excludes the
    /// upper bound, so ticks come 2, 3 or 4 seconds apart.
    /// </summary>
    IEnumerator HPRun()
    {
        yield return new WaitForSeconds(1);
        while (!stop)
        {
            if (begin && !pause)
            {
                if (canDecHp)
                {
                    // Any active SGD protection blocks the whole tick, so no hit is counted toward
                    // armor wear either.
                    if (GetTotalHarm() > 0 && protectTime <= 0)
                    {
                        hp = hp - GetTotalHarm();
                        be_hit_num++;
                        // Low HP is under a tenth of max in integer terms, e.g. under 1800 for
                        // maxhp 18000. The blink loop starts only on the transition into low HP,
                        // and an owned XLB tool immediately restores full HP.
                        if (hp < maxhp / 10)
                        {
                            if (!lowHp)
                            {
                                StartCoroutine(ShowLowHpAnim());
                            }
                            lowHp = true;
                            if (hpTool_num > 0)
                            {
                                UseToolXLB();
                            }
                        }
                        // HP is clamped at zero before the revive prompt opens, so the bar never
                        // shows a negative value.
                        if (hp <= 0)
                        {
                            hp = 0;
                            EndTheFight(2);
                        }
                        uifpm.UpdateHpNum(hp);
                        StartCoroutine(ShowBeHitAnim());
                        audioSource.PlayOneShot(be_hit);
                    }
                }
                else
                {
                    // While canDecHp is false, HP climbs by 10 per tick up to maxhp, and incoming
                    // harm only plays the wall-hit sound.
                    if (hp != maxhp)
                    {
                        hp = hp + 10;
                        if (hp > maxhp)
                        {
                            hp = maxhp;
                        }
                        uifpm.UpdateHpNum(hp);
                    }
                    if (GetTotalHarm() > 0 && protectTime <= 0)
                    {
                        audioSource.PlayOneShot(hit_wall);
                    }
                }
            }
            yield return new WaitForSeconds(Random.Range(2, 5));//2-5秒加一次血
        }
    }


    /// <summary>
    /// Decrements both the fight's local count and the stored tool model, so the property panel and
    /// the saved inventory stay equal. It restores full HP, and clearing lowHp ends the blink loop
    /// at its next check.
    /// </summary>
    public void UseToolXLB()
    {
        Debug.Log("------------UseToolXLB------------");
        PlayerToolModel xlb = ((PlayerToolModel)(Player.GetInstance().toolTable[14]));
        hpTool_num--;
        xlb.DecNum();
        xlb.IncUseNum();
        uifpm.UpdateHpTool(hpTool_num);
        hp = maxhp;
        lowHp = false;
    }

    /// <summary>
    /// Blinks with a 0.4 s period. The exit check comes after the bar is set back to alpha 1, so
    /// the bar always ends visible.
    /// </summary>
    IEnumerator ShowLowHpAnim()
    {
        while (true)
        {
            hpBar.alpha = 0;
            yield return new WaitForSeconds(0.2f);
            hpBar.alpha = 1;
            yield return new WaitForSeconds(0.2f);
            if (stop || !lowHp)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Starts at half alpha, holds 0.2 s, then fades by 0.5 per second, so it lasts about a second;
    /// overlapping hits restart the alpha at 0.5.
    /// </summary>
    IEnumerator ShowBeHitAnim()
    {
        redBg.alpha = 0.5f;
        yield return new WaitForSeconds(0.2f);
        while (true)
        {
            redBg.alpha -= 0.5f * Time.deltaTime;
            if (redBg.alpha <= 0)
            {
                break;
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    /// <summary>
    /// Typewriter effect at one character per 0.2 s, then a 1.2 s hold. Example: a 10-character tip
    /// clears after 0.2 + 2 + 1.2 = 3.4 s.
    /// </summary>
    IEnumerator ShowLevelTipAnim()
    {
        char[] chars = level_tip.ToCharArray();
        string content = string.Empty;
        levelTipLable.text = string.Empty;
        yield return new WaitForSeconds(0.2f);
        Debug.Log("charslength = " + chars.Length);
        for (int i = 0; i < chars.Length; i++)
        {
            content += chars[i];
            levelTipLable.text = content;
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(1.2f);
        levelTipLable.text = string.Empty;
    }

    /// <summary>
    /// Fades in over five 0.1 s steps of 0.2 alpha, holds 1.2 s, then fades out the same way, about
    /// 2.3 s in all.
    /// </summary>
    IEnumerator ShowFightTipAnim(string tip)
    {
        fightTipLable.alpha = 0;
        fightTipLable.text = tip;
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < 5; i++)
        {
            fightTipLable.alpha = fightTipLable.alpha + 0.2f;
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(1.2f);
        for (int i = 0; i < 5; i++)
        {
            fightTipLable.alpha = fightTipLable.alpha - 0.2f;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Sums the current harm of every occupied slot, hostages included. Every stored object must
    /// carry SoldierMove on its first child. HPRun calls this twice per tick, once to test and once
    /// to subtract.
    /// </summary>
    public int GetTotalHarm()
    {
        int harm = 0;
        foreach (GameObject go in objs)
        {
            if (go != null)
            {
                harm += go.transform.GetChild(0).GetComponent<SoldierMove>().GetHarm();
            }
        }
        return harm;
    }


    private void InitAllEnemy(LevelModel levelModel, int chapter, int level)
    {
        // Only the level's first wave is spawned here; later enemies arrive through the next_enemy
        // ids handled in DestroySolider.
        ArrayList firstEnemyList = LevelLoadManager.GetInstance().GetFirstEnemyList(chapter, level);
        foreach (EnemyModel em in firstEnemyList)
        {
            InitOneEnemy(em);
        }
    }


    private void InitOneEnemy(EnemyModel em)
    {
        Debug.Log("init : " + em.GetId());

        GameObject go = null;
        // Instance ids 1 to 6 pick the six enemy prefabs and 11 picks the hostage; any other id
        // leaves go null.
        if (em.GetInstance_id() == 1)
        {
            go = (GameObject)Instantiate(enemy_1_1);
        }
        if (em.GetInstance_id() == 2)
        {
            go = (GameObject)Instantiate(enemy_1_2);
        }
        if (em.GetInstance_id() == 3)
        {
            go = (GameObject)Instantiate(enemy_2_1);
        }
        if (em.GetInstance_id() == 4)
        {
            go = (GameObject)Instantiate(enemy_2_2);
        }
        if (em.GetInstance_id() == 5)
        {
            go = (GameObject)Instantiate(enemy_3_1);
        }
        if (em.GetInstance_id() == 6)
        {
            go = (GameObject)Instantiate(enemy_3_2);
        }

        if (em.GetInstance_id() == 11)
        {
            go = (GameObject)Instantiate(gast);
            hostage_num++;
        }

        //直接进SoldierMove ,如果要实例化特效等其他对象,可以将go作为参数给他们
        go.transform.parent = GameObject.FindGameObjectWithTag("BackGround").transform;
        // Positions are local to the background, so enemies pan with the map. Z is fixed at 1.
        go.transform.localPosition = new Vector3(em.GetPosition_x(), em.GetPosition_y(), 1);
        go.transform.localScale = new Vector3(em.GetScale(), em.GetScale(), 1);
        go.transform.GetChild(0).GetComponent<SoldierMove>().SetEnemyModel(em);
        go.transform.GetChild(0).GetComponent<SoldierMove>().SetScaleRate(scaleRate);
        // Sorting order falls as y rises, so lower objects draw in front: y = 2.5 gives 1000 - 250
        // = 750. Hostages get two more, so they draw over an enemy at the same height.
        if (em.GetInstance_id() == 11)
        {
            go.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 1002 - (int)(em.GetPosition_y() * 100);
        }
        else
        {
            go.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 1000 - (int)(em.GetPosition_y() * 100);
        }

        addObj(go);
    }


    /// <summary>
    /// Called when an object is to be removed. Removing a hostage (id 11) counts as a failure and
    /// opens the revive prompt. An object not found in objs is ignored entirely.
    /// </summary>
    public void decObj(GameObject go, string next_enemy, string fight_tip)
    {
        
        if (go.transform.GetChild(0).GetComponent<SoldierMove>().GetEnemyModel().GetInstance_id() == 11)
        {
            EndTheFight(2);
            return;
        }
        int index = -1;
        for (int i = 0; i < objs.Length; i++)
        {
            if (go == objs[i])
            {
                index = i;
                break;
            }
        }
        if (index != -1)
        {
            // The slot and its dot are freed at once, although the object itself is destroyed a
            // second later in DestroySolider.
            objs[index] = null;
            Destroy(points[index]);
            points[index] = null;
            enemy_num--;
            uifpm.UpdateEnemyNum(enemy_num);
            // A non-zero hostage_id links this enemy to a hostage whose enemy id matches. That
            // hostage is removed too, with "0" as its follow-up list. Its slot is not cleared
            // here, but once Destroy runs, Unity's overloaded null test treats the slot as empty.
            int hostage_id = go.transform.GetChild(0).GetComponent<SoldierMove>().GetEnemyModel().GetHostage_id();
            if (hostage_id != 0)
            {
                foreach (GameObject gogo in objs)
                {
                    if (gogo != null)
                    {
                        if (gogo.transform.GetChild(0).GetComponent<SoldierMove>().GetEnemyModel().GetId() == hostage_id)
                        {
                            StartCoroutine(DestroySolider(gogo, "0", string.Empty));
                            break;
                        }
                    }
                }
            }
            StartCoroutine(DestroySolider(go, next_enemy, fight_tip));

            // The win is declared as soon as the count hits zero, before the last DestroySolider
            // delay finishes.
            if (enemy_num == 0)
            {
                EndTheFight(1);
            }
        }
    }

    /// <summary>
    /// Shows the optional fight tip, waits a second, destroys the object, then spawns each
    /// follow-up id from a '#'-separated list. For example "5#6" spawns enemies 5 and 6. An id that
    /// the lookup returns null for spawns nothing.
    /// </summary>
    IEnumerator DestroySolider(GameObject go, string next_enemy, string fight_tip)
    {
        if (!fight_tip.Equals(string.Empty))
        {
            StartCoroutine(ShowFightTipAnim(fight_tip));
        }
        yield return new WaitForSeconds(1);        
        Destroy(go);
        string[] strs = next_enemy.Split("#".ToCharArray());
        for (int i = 0; i < strs.Length; i++)
        {
            EnemyModel em = LevelLoadManager.GetInstance().GetOneEnemy(chapter, level, int.Parse(strs[i]));
            if (em != null)
            {
                InitOneEnemy(em);
            }
        }
    }


    /// <summary>
    /// Takes the first free slot. Only enemies (instance id 10 or lower) get a red dot; hostages
    /// never appear on the small map.
    /// </summary>
    public void addObj(GameObject go)
    {
        int index = -1;
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i] == null)
            {
                index = i;
                break;
            }
        }
        if (index != -1)
        {
            objs[index] = go;
            if (go.transform.GetChild(0).GetComponent<SoldierMove>().GetEnemyModel().GetInstance_id() <= 10)
            {
                GameObject red_point = (GameObject)Instantiate(red);
                red_point.transform.position = new Vector3(0, 0, 0);
                red_point.transform.parent = smallMap.transform;
                red_point.transform.localScale = new Vector3(1, 1, 1);
                points[index] = red_point;
            }
            ShowNewTargetInSmallMap(index);
        }
    }


    /// <summary>
    /// Each call is one trigger pull; the empty-click sound plays even when no pellets remain.
    /// </summary>
    public void Shot()
    {
        shot_anim_recive = false;
        shot_hit_recive = false;
        audioSource.PlayOneShot(pellet_down);
        // The clock starts only on a shot with a full magazine while at least one slot is
        // occupied, and only the first time.
        if (pellet_num == max_pellet_num)
        {
            foreach (GameObject go in objs)
            {
                if (go != null)
                {
                    if (!begin)
                    {
                        begin = true;
                        StartCoroutine(TimeRun());
                        StartCoroutine(HPRun());
                        audioSource.PlayOneShot(fight_warning);
                    }
                    break;
                }
            }
        }

        // shotNum still rises when the gun is empty, because it is incremented before the empty
        // check returns.
        pellet_num--;
        shotNum++;
        if (pellet_num >= 0)
        {
            uifsm.ShowPellet(pellet_num);
            uifpm.UpdatePellet(pellet_num);
            // The last pellet starts a two-second grace period for hits from that shot to register
            // before WaitForSuccessOrFail decides.
            if (pellet_num == 0)
            {
                StartCoroutine(WaitForSuccessOrFail());
            }
        }
        else
        {
            return;
        }

        // Every occupied slot hears the shot and receives the weapon's harm; deciding whether it
        // was hit is left to each SoldierMove.
        foreach (GameObject go in objs)
        {
            if (go != null)
            {
                go.transform.GetChild(0).GetComponent<SoldierMove>().HearSound();
                go.transform.GetChild(0).GetComponent<SoldierMove>().Shot(gun_harm);
            }
        }

        StartCoroutine(ShowWhiteLight());
        StartCoroutine(SharkSight_bg());
    }

    /// <summary>
    /// Raises alpha by 0.5 twice, then lowers it by 0.1 ten times, a net change of zero (0 to 1 and
    /// back to 0).
    /// </summary>
    IEnumerator ShowWhiteLight()
    {
        for (int i = 0; i < 2; i++)
        {
            whiteLight.alpha = whiteLight.alpha + 0.5f;
            yield return new WaitForSeconds(0.01f);
        }
        for (int i = 0; i < 10; i++)
        {
            whiteLight.alpha = whiteLight.alpha - 0.1f;
            yield return new WaitForSeconds(0.01f);
        }


    }

    /// <summary>
    /// Scales the sight up by 0.02, moves it down and back up by 0.02 in two steps each, then
    /// scales it back, so scale and position end where they started.
    /// </summary>
    IEnumerator SharkSight_bg()
    {
        sight_bg.localScale = new Vector3(sight_bg.localScale.x + 0.02f, sight_bg.localScale.y + 0.02f, 1);
        yield return new WaitForSeconds(0.01f);                
        for (int i = 0; i < 2; i++)
        {           
            sight_bg.position = new Vector3(sight_bg.position.x, sight_bg.position.y - 0.01f, sight_bg.position.z);
            yield return new WaitForSeconds(0.01f);
        }

        for (int i = 0; i < 2; i++)
        {
            sight_bg.position = new Vector3(sight_bg.position.x, sight_bg.position.y + 0.01f, sight_bg.position.z);
            yield return new WaitForSeconds(0.01f);
        }
        sight_bg.localScale = new Vector3(sight_bg.localScale.x - 0.02f, sight_bg.localScale.y - 0.02f, 1);
        yield return new WaitForSeconds(0.01f);        
    }


    /// <summary>
    /// The fire effect is placed at the world origin and removed after half a second.
    /// </summary>
    public void ShowDecHpAnim()
    {
        GameObject fire_Go = (GameObject)Instantiate(fire);
        fire_Go.transform.position = new Vector3(0, 0, 0);
        fire_Go.transform.localScale = new Vector3(1, 1, 1);
        StartCoroutine(DestroyFire(fire_Go));
    }

    private IEnumerator DestroyFire(GameObject obj)
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(obj);
    }


    /// <summary>
    /// Loses only if enemies remain after the grace period. If the fight already ended, EndTheFight
    /// ignores the call.
    /// </summary>
    private IEnumerator WaitForSuccessOrFail()
    {
        yield return new WaitForSeconds(2);
        if (enemy_num != 0)
        {
            EndTheFight(2);
        }
    }


    /// <summary>
    /// Maps world positions onto the small map by scale ratio. The player marker is the negated map
    /// offset: with a small map 2 units wide, map_size_x 40 and the map at x = -10, it lands at
    /// small_center_x + 10 * 2 / 40 = +0.5. An enemy marker is the enemy's offset from the map
    /// centre, scaled the same way.
    /// </summary>
    public void ShowNewTargetInSmallMap(int index)
    {
        if (showSmallMap)
        {
            map_center_x = map.transform.position.x;
            map_center_y = map.transform.position.y;
            float green_x = 0 - map_center_x * smallMap_size_x / map_size_x + small_center_x;
            float green_y = 0 - map_center_y * smallMap_size_y / map_size_y + small_center_y;
            greenPoint.transform.position = new Vector3(green_x, green_y, 0);

            if (objs[index] != null && points[index] != null)
            {
                float x = (objs[index].transform.position.x - map_center_x) * smallMap_size_x / map_size_x + small_center_x;
                float y = (objs[index].transform.position.y - map_center_y) * smallMap_size_y / map_size_y + small_center_y;
                points[index].transform.position = new Vector3(x, y, 0);
            }
        }
    }

    /// <summary>
    /// Same mapping as ShowNewTargetInSmallMap, applied to every slot that has both an object and a
    /// dot.
    /// </summary>
    public void ShowTargetInSmallMap()
    {
        if (showSmallMap)
        {           
            map_center_x = map.transform.position.x;
            map_center_y = map.transform.position.y;
            float green_x = 0 - map_center_x * smallMap_size_x / map_size_x + small_center_x;
            float green_y = 0 - map_center_y * smallMap_size_y / map_size_y + small_center_y;
            greenPoint.transform.position = new Vector3(green_x, green_y, 0);

            for (int i = 0; i < objs.Length; i++)
            {
                if (objs[i] != null && points[i] != null)
                {
                    float x = (objs[i].transform.position.x - map_center_x) * smallMap_size_x / map_size_x + small_center_x;
                    float y = (objs[i].transform.position.y - map_center_y) * smallMap_size_y / map_size_y + small_center_y;
                    points[i].transform.position = new Vector3(x, y, 0);
                }
            }
        }
    }

    /// <summary>
    /// Moves only the player marker, for map panning when enemy dots need no update.
    /// </summary>
    public void MoveSignInSmallMap()
    {
        if (showSmallMap)
        {
            map_center_x = map.transform.position.x;
            map_center_y = map.transform.position.y;
            float green_x = 0 - map_center_x * smallMap_size_x / map_size_x + small_center_x;
            float green_y = 0 - map_center_y * smallMap_size_y / map_size_y + small_center_y;
            greenPoint.transform.position = new Vector3(green_x, green_y, 0);
        }
    }

    public void UpdatePersonState(int state)
    {
        uifpm.UpdatePersonState(state);
    }

    /// <summary>
    /// The setter external code uses to switch HPRun between taking damage and healing.
    /// </summary>
    public void UpdateCanDecHp(bool _canDecHp)
    {
        canDecHp = _canDecHp;
    }


    /// <summary>
    /// Code 1 is a win and code 2 a failure; other codes do nothing. A failure only pauses and asks
    /// about a revive, leaving stop false, so the fight can resume if the player pays.
    /// </summary>
    private void EndTheFight(int code)
    {
        if(stop)
        {
            return;
        }
        if (code == 1)
        {
            stop = true;            
            StartCoroutine(FightSuccess());
        }
        if (code == 2)
        {
            pause = true;
            ShowWarningPanel(2, "是否花费10000金钱复活?");
            // The option is written after ShowWarningPanel, so the prompt's buttons read option 2.
            Player.GetInstance().playerOptions["option"] = 2;
        }
    }

    /// <summary>
    /// Rewards are saved before the one-second delay, so leaving the scene during the animation
    /// keeps them.
    /// </summary>
    private IEnumerator FightSuccess()
    {
        LevelModel levelModel = LevelLoadManager.GetInstance().GetLevelModel(chapter, level);
        Player player = Player.GetInstance();
        player.SetChoose_chapter(levelModel.GetNext_chapter());
        player.SetChoose_level(levelModel.GetNext_level());
        // Progress advances only if the next level is beyond it, comparing chapter first and then
        // level. Example: progress 2-3 and next 2-4 becomes 2-4, while replaying 1-5 with next 1-6
        // leaves 2-3.
        if (levelModel.GetNext_chapter() > Player.GetInstance().progress_chapter || (levelModel.GetNext_chapter() == Player.GetInstance().progress_chapter && levelModel.GetNext_level() > Player.GetInstance().progress_level))
        {
            player.progress_chapter = levelModel.GetNext_chapter();
            player.progress_level = levelModel.GetNext_level();
        }
        // Kill totals add the level's enemy count, not a count of kills made.
        player.total_kill_num += max_enemy_num;
        player.today_kill_num += max_enemy_num;
        player.total_headshot_num += head_num;
        player.today_headshot_num += head_num;
        player.total_hostage_num += hostage_num;
        player.today_hostage_num += hostage_num;
        player.today_success_num += 1;
        int award_money = levelModel.GetMoney();
        // VIP level 2 or higher adds half again in integers: 1000 becomes 1500, and 301 becomes
        // 451.
        if (player.vip_level >= 2)
        {
            award_money = award_money + award_money / 2;
        }
        player.money += award_money;
        ((PlayerArmsModel)(player.armsTable[player.GetUsingArmsId()])).AddFray_num((ArmsLoadManager.GetInstance().GetArmsModelById(player.GetUsingArmsId()).GetPrice() * (max_pellet_num - pellet_num) * 5) / 1000);
        // The gun's fray grows by price × shots fired × 5 / 1000, so price 2000 and 8 shots give
        // 80. Armor wear grows per counted hit: 364, 165 or 148 for armor ids 1, 2 and 3, and
        // nothing for any other id.
        if (player.GetUsingDefenseToolId() != 0)
        {
            if (player.GetUsingDefenseToolId() == 1)
            {
                ((PlayerDefenseToolModel)(player.defenseToolTable[player.GetUsingDefenseToolId()])).AddSunHao_num(364 * be_hit_num);
            }
            if (player.GetUsingDefenseToolId() == 2)
            {
                ((PlayerDefenseToolModel)(player.defenseToolTable[player.GetUsingDefenseToolId()])).AddSunHao_num(165 * be_hit_num);
            }
            if (player.GetUsingDefenseToolId() == 3)
            {
                ((PlayerDefenseToolModel)(player.defenseToolTable[player.GetUsingDefenseToolId()])).AddSunHao_num(148 * be_hit_num);
            }
        }
        PlayerLoadManager.SavePlayer();

        yield return new WaitForSeconds(1);
        st.ShowBackgound();
        st.EndTouchMove();
        propertyPanel.SetActive(false);
        touchPanel.SetActive(false);        
        InitFightSuccessPanel(award_money);
    }

    /// <summary>
    /// Applies the same gun and armor wear as a win but grants no rewards or progress, then shows
    /// the fail panel after a second.
    /// </summary>
    private IEnumerator FightFail()
    {
        Player player = Player.GetInstance();
        ((PlayerArmsModel)(player.armsTable[player.GetUsingArmsId()])).AddFray_num((ArmsLoadManager.GetInstance().GetArmsModelById(player.GetUsingArmsId()).GetPrice() * (max_pellet_num - pellet_num) * 5) / 1000);
        if (player.GetUsingDefenseToolId() != 0)
        {
            if (player.GetUsingDefenseToolId() == 1)
            {
                ((PlayerDefenseToolModel)(player.defenseToolTable[player.GetUsingDefenseToolId()])).AddSunHao_num(364 * be_hit_num);
            }
            if (player.GetUsingDefenseToolId() == 2)
            {
                ((PlayerDefenseToolModel)(player.defenseToolTable[player.GetUsingDefenseToolId()])).AddSunHao_num(165 * be_hit_num);
            }
            if (player.GetUsingDefenseToolId() == 3)
            {
                ((PlayerDefenseToolModel)(player.defenseToolTable[player.GetUsingDefenseToolId()])).AddSunHao_num(148 * be_hit_num);
            }
        }
        PlayerLoadManager.SavePlayer();

        yield return new WaitForSeconds(1);
        st.ShowBackgound();
        st.EndTouchMove();
        propertyPanel.SetActive(false);
        touchPanel.SetActive(false);
        fightFailPanel.SetActive(true);
    }

    /// <summary>
    /// Sets openPausePanel, so ExitGame or ExitGameCancel leaves the pause state alone while the
    /// pause panel is open. ContinueFight and EndHelp clear it again.
    /// </summary>
    public void PauseFight()
    {
        pause = true;
        openPausePanel = true;
        st.ShowBackgound();
        st.HideWall();
        touchPanel.SetActive(false);
        pausePanel.SetActive(true);
        // Enemy animators freeze along with the timer and damage. ContinueFight, EndHelp and
        // ExitGameCancel restart them.
        foreach (GameObject go in objs)
        {
            if (go != null)
            {
                go.transform.GetChild(0).GetComponent<SoldierMove>().StopAnimator();
            }
        }
    }

    public void ContinueFight()
    {
        pause = false;
        openPausePanel = false;
        touchPanel.SetActive(true);
        pausePanel.SetActive(false);
        foreach (GameObject go in objs)
        {
            if (go != null)
            {
                go.transform.GetChild(0).GetComponent<SoldierMove>().PlayAnimator();
            }
        }
    }

    /// <summary>
    /// Swaps the pause panel for the help panel; the fight stays paused until EndHelp.
    /// </summary>
    public void HelpFight()
    {
        pausePanel.SetActive(false);
        helpPanel.SetActive(true);
    }

    public void EndHelp()
    {
        pause = false;
        openPausePanel = false;
        touchPanel.SetActive(true);
        helpPanel.SetActive(false);
        foreach (GameObject go in objs)
        {
            if (go != null)
            {
                go.transform.GetChild(0).GetComponent<SoldierMove>().PlayAnimator();
            }
        }
    }

    /// <summary>
    /// When the pause panel is not open, this pauses the fight itself. Otherwise the fight is
    /// already paused and only the exit panel is added.
    /// </summary>
    public void ExitGame()
    {
        if (!openPausePanel)
        {
            pause = true;
            st.ShowBackgound();
            st.HideWall();
            touchPanel.SetActive(false);
            foreach (GameObject go in objs)
            {
                if (go != null)
                {
                    go.transform.GetChild(0).GetComponent<SoldierMove>().StopAnimator();
                }
            }
        }
        exitPanel.SetActive(true);
    }

    public void ExitGameSubmit()
    {
        // Quitting mid-fight still charges gun and armor wear for what was used so far, then saves
        // before the application exits.
        Player player = Player.GetInstance();
        ((PlayerArmsModel)(player.armsTable[player.GetUsingArmsId()])).AddFray_num((ArmsLoadManager.GetInstance().GetArmsModelById(player.GetUsingArmsId()).GetPrice() * (max_pellet_num - pellet_num) * 5) / 1000);
        if (player.GetUsingDefenseToolId() != 0)
        {
            if (player.GetUsingDefenseToolId() == 1)
            {
                ((PlayerDefenseToolModel)(player.defenseToolTable[player.GetUsingDefenseToolId()])).AddSunHao_num(364 * be_hit_num);
            }
            if (player.GetUsingDefenseToolId() == 2)
            {
                ((PlayerDefenseToolModel)(player.defenseToolTable[player.GetUsingDefenseToolId()])).AddSunHao_num(165 * be_hit_num);
            }
            if (player.GetUsingDefenseToolId() == 3)
            {
                ((PlayerDefenseToolModel)(player.defenseToolTable[player.GetUsingDefenseToolId()])).AddSunHao_num(148 * be_hit_num);
            }
        }
        PlayerLoadManager.SavePlayer();
        Application.Quit();
    }

    /// <summary>
    /// Resumes only the pause that ExitGame made itself. With the pause panel open, the fight stays
    /// paused under it.
    /// </summary>
    public void ExitGameCancel()
    {
        if (!openPausePanel)
        {
            pause = false;
            touchPanel.SetActive(true);
            foreach (GameObject go in objs)
            {
                if (go != null)
                {
                    go.transform.GetChild(0).GetComponent<SoldierMove>().PlayAnimator();
                }
            }
        }
        exitPanel.SetActive(false);
    }

    #region 战斗胜利结算相关方法
    private void InitFightSuccessPanel(int money)
    {
        fightSuccessPanel.SetActive(true);
        StartCoroutine(FightSuccessAnim(money));
    }

    /// <summary>
    /// Each stat counts up in at most 16 steps. Values above 15 show i * n / 15, so 30 shows 0, 2,
    /// 4 … 30, while smaller values count by one. The kill row is visible from the start, and each
    /// later row appears only after the previous count finishes.
    /// </summary>
    IEnumerator FightSuccessAnim(int money)
    {
        UISprite kill_num_sprite = fightSuccessPanel.transform.FindChild("background").FindChild("kill_num").GetComponent<UISprite>();
        UILabel kill_num_label = kill_num_sprite.transform.FindChild("label").GetComponent<UILabel>();
        kill_num_sprite.alpha = 1;
        UISprite head_num_sprite = fightSuccessPanel.transform.FindChild("background").FindChild("head_num").GetComponent<UISprite>();
        UILabel head_num_label = head_num_sprite.transform.FindChild("label").GetComponent<UILabel>();
        head_num_sprite.alpha = 0;
        UISprite shot_rate_sprite = fightSuccessPanel.transform.FindChild("background").FindChild("shot_rate").GetComponent<UISprite>();
        UILabel shot_rate_label = shot_rate_sprite.transform.FindChild("label").GetComponent<UILabel>();
        shot_rate_sprite.alpha = 0;
        UISprite time_sprite = fightSuccessPanel.transform.FindChild("background").FindChild("time").GetComponent<UISprite>();
        UILabel time_label = time_sprite.transform.FindChild("label").GetComponent<UILabel>();
        time_sprite.alpha = 0;
        UISprite money_sprite = fightSuccessPanel.transform.FindChild("background").FindChild("money").GetComponent<UISprite>();
        UILabel money_label = money_sprite.transform.FindChild("label").GetComponent<UILabel>();
        money_sprite.alpha = 0;
        UISprite icon_sprite = fightSuccessPanel.transform.FindChild("background").FindChild("icon").GetComponent<UISprite>();
        icon_sprite.alpha = 0;

        if (max_enemy_num > 15)
        {
            for (int i = 0; i <= 15; i++)
            {
                kill_num_label.text = (i * max_enemy_num / 15).ToString();
                yield return new WaitForSeconds(0.01f);
            }
        }
        else
        {
            for (int i = 0; i <= max_enemy_num; i++)
            {
                kill_num_label.text = i.ToString();
                yield return new WaitForSeconds(0.01f);
            }
        }
        yield return new WaitForSeconds(0.2f);

        head_num_sprite.alpha = 1;
        if (head_num > 15)
        {
            for (int i = 0; i <= 15; i++)
            {
                head_num_label.text = (i * head_num / 15).ToString();
                yield return new WaitForSeconds(0.01f);
            }
        }
        else
        {
            for (int i = 0; i <= head_num; i++)
            {
                head_num_label.text = i.ToString();
                yield return new WaitForSeconds(0.01f);
            }
        }
        yield return new WaitForSeconds(0.2f);

        shot_rate_sprite.alpha = 1;
        int rate = 100;
        // The hit rate is hits per shot fired as a percentage, e.g. 7 hits from 10 shots gives 70.
        // With no shots fired it shows 100.
        if (max_pellet_num - pellet_num != 0)
        {
            rate = (target_num * 100) / (max_pellet_num - pellet_num);
        }
        if (rate > 15)
        {
            for (int i = 0; i <= 15; i++)
            {
                shot_rate_label.text = (i * rate / 15).ToString() + " %";
                yield return new WaitForSeconds(0.01f);
            }
        }
        else
        {
            for (int i = 0; i <= rate; i++)
            {
                shot_rate_label.text = i.ToString() + " %";
                yield return new WaitForSeconds(0.01f);
            }
        }
        yield return new WaitForSeconds(0.2f);


        time_sprite.alpha = 1;
        int fight_time = max_time - time;
        if (fight_time > 15)
        {
            for (int i = 0; i <= 15; i++)
            {
                time_label.text = (i * fight_time / 15).ToString();
                yield return new WaitForSeconds(0.01f);
            }
        }
        else
        {
            for (int i = 0; i <= fight_time; i++)
            {
                time_label.text = i.ToString();
                yield return new WaitForSeconds(0.01f);
            }
        }
        yield return new WaitForSeconds(0.2f);

        money_sprite.alpha = 1;
        if (money > 15)
        {
            for (int i = 0; i <= 15; i++)
            {
                money_label.text = (i * money / 15).ToString();
                yield return new WaitForSeconds(0.01f);
            }
        }
        else
        {
            for (int i = 0; i <= money; i++)
            {
                money_label.text = i.ToString();
                yield return new WaitForSeconds(0.01f);
            }
        }
        yield return new WaitForSeconds(0.2f);

        // The icon shrinks from scale 6 to 1 in five steps while its alpha rises by 0.2 each step.
        icon_sprite.transform.localScale = new Vector3(6, 6, 6);
        int iconScale = 6;
        for (int i = 0; i < 5; i++)
        {
            iconScale--;
            icon_sprite.transform.localScale = new Vector3(iconScale, iconScale, iconScale);
            icon_sprite.alpha = icon_sprite.alpha + 0.2f;
            yield return new WaitForSeconds(0.01f);
        }

        audioSource.PlayOneShot(success_sound);
        // Fifteen shakes of 6 units down-left and back, leaving the panel at its starting
        // position.
        for (int i = 0; i < 15; i++)
        {
            fightSuccessPanel.transform.localPosition = new Vector3(fightSuccessPanel.transform.localPosition.x - 6, fightSuccessPanel.transform.localPosition.y - 6, fightSuccessPanel.transform.localPosition.z);
            yield return new WaitForSeconds(0.01f);
            fightSuccessPanel.transform.localPosition = new Vector3(fightSuccessPanel.transform.localPosition.x + 6, fightSuccessPanel.transform.localPosition.y + 6, fightSuccessPanel.transform.localPosition.z);
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Charges gun and armor wear for the fight, then records "exit_fight" = 2 before loading scene
    /// index 3.
    /// </summary>
    public void ExitFightToArms()
    {
        Player player = Player.GetInstance();
        ((PlayerArmsModel)(player.armsTable[player.GetUsingArmsId()])).AddFray_num((ArmsLoadManager.GetInstance().GetArmsModelById(player.GetUsingArmsId()).GetPrice() * (max_pellet_num - pellet_num) * 5) / 1000);
        if (player.GetUsingDefenseToolId() != 0)
        {
            if (player.GetUsingDefenseToolId() == 1)
            {
                ((PlayerDefenseToolModel)(player.defenseToolTable[player.GetUsingDefenseToolId()])).AddSunHao_num(364 * be_hit_num);
            }
            if (player.GetUsingDefenseToolId() == 2)
            {
                ((PlayerDefenseToolModel)(player.defenseToolTable[player.GetUsingDefenseToolId()])).AddSunHao_num(165 * be_hit_num);
            }
            if (player.GetUsingDefenseToolId() == 3)
            {
                ((PlayerDefenseToolModel)(player.defenseToolTable[player.GetUsingDefenseToolId()])).AddSunHao_num(148 * be_hit_num);
            }
        }
        PlayerLoadManager.SavePlayer();
        Player.GetInstance().playerOptions.Add("exit_fight", 2);
        Application.LoadLevel(3);
    }

    /// <summary>
    /// Records "exit_fight" = 1 and loads scene index 3 without charging any wear.
    /// </summary>
    public void ExitFightToLevel()
    {
        Player.GetInstance().playerOptions.Add("exit_fight", 1);
        Application.LoadLevel(3);
    }
    #endregion

    #region 战斗抖动层相关方法
    public void IncHead_num()
    {
        head_num++;
    }
    /// <summary>
    /// Counts at most one hit per shot, however many targets report a hit.
    /// </summary>
    public void IncTarget_num()
    {
        if (!shot_hit_recive)
        {
            shot_hit_recive = true;
            target_num++;
        }
    }

    /// <summary>
    /// Example: three headshot shots in a row give streaks 1, 2 and 3, playing shotSound[0], [1]
    /// and [2]. A ninth straight headshot wraps both counters to 1 and plays shotSound[0] again. A
    /// second headshot within the same shot matches neither branch and plays nothing.
    /// </summary>
    public void HeadShot(Vector3 position)
    {
        if (serialHeadShot + 1 == shotNum)
        {
            serialHeadShot++;
            if (serialHeadShot > 8)
            {
                serialHeadShot = 1;
                shotNum = 1;
            }
            audioSource.PlayOneShot(shotSound[serialHeadShot - 1]);
            StartCoroutine(createHeadShotAnim(position));
        }
        // A broken streak, such as 3 headshots over 5 shots, restarts both counters at 1, as if
        // this were the first shot.
        if (serialHeadShot < shotNum)
        {
            serialHeadShot = 1;
            shotNum = 1;
            audioSource.PlayOneShot(shotSound[serialHeadShot - 1]);
            StartCoroutine(createHeadShotAnim(position));
        }
    }

    /// <summary>
    /// Enemy instance ids 1–2, 3–4 and 5–6 share one firing sound per pair; other ids stay silent.
    /// </summary>
    public void EnemyFire(int id)
    {
        if (id == 1 || id == 2)
        {
            audioSource.PlayOneShot(fireSound[0]);
        }
        if (id == 3 || id == 4)
        {
            audioSource.PlayOneShot(fireSound[1]);
        }
        if (id == 5 || id == 6)
        {
            audioSource.PlayOneShot(fireSound[2]);
        }
    }

    /// <summary>
    /// Runs only for the first head or body report of a shot. It hides the body sprite and fades
    /// the head sprite out over one second in ten steps.
    /// </summary>
    IEnumerator createHeadShotAnim(Vector3 position)
    {
        if (!shot_anim_recive)
        {
            shot_anim_recive = true;
            bodyshot.gameObject.SetActive(false);
            headshot.gameObject.SetActive(true);
            headshot.alpha = 1;
            for (int i = 0; i < 10; i++)
            {
                headshot.alpha = headshot.alpha - 0.1f;
                yield return new WaitForSeconds(0.1f);
            }
            headshot.gameObject.SetActive(false);
        }
    }

    public void BodyShot(Vector3 position)
    {
        StartCoroutine(CreateBodyShotAnim(position));
    }

    /// <summary>
    /// Shares the once-per-shot flag with the headshot animation, so a body hit after a headshot in
    /// the same shot shows nothing new.
    /// </summary>
    IEnumerator CreateBodyShotAnim(Vector3 position)
    {
        if (!shot_anim_recive)
        {
            shot_anim_recive = true;
            headshot.gameObject.SetActive(false);
            bodyshot.gameObject.SetActive(true);
            bodyshot.alpha = 1;
            for (int i = 0; i < 10; i++)
            {
                bodyshot.alpha = bodyshot.alpha - 0.1f;
                yield return new WaitForSeconds(0.1f);
            }
            bodyshot.gameObject.SetActive(false);
        }
    }

    #endregion

    #region 战斗中道具相关方法
    /// <summary>
    /// Needs the cooldown to have run out and at least one tool owned. It adds 20 seconds and does
    /// not start the fight clock.
    /// </summary>
    public void UseToolSGZS()
    {
        PlayerToolModel sgk = ((PlayerToolModel)(Player.GetInstance().toolTable[11]));
        if (sgzs_cd <= 0 && sgk.GetNum() > 0)
        {
            sgk.DecNum();
            sgk.IncUseNum();
            sgzs_cd = sgzs_cd + 1;
            time = time + 20;
            uifpm.UpdateTime(time);
            uifpm.UpdateSGZSNum(sgk.GetNum());
            StartCoroutine(AddTimeAnim());
        }
    }

    /// <summary>
    /// Shows the bonus tip fully, then fades it out over one second.
    /// </summary>
    IEnumerator AddTimeAnim()
    {

        addTimeTip.alpha = 1;
        yield return new WaitForSeconds(0.1f);
        for (int i = 1; i <= 10; i++)
        {
            addTimeTip.alpha = 1 - 0.1f * i;
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void UseToolKZYJ()
    {
        // Using or even just pressing this tool starts the fight clock, even when the tool is on
        // cooldown or none are left.
        if (!begin)
        {
            begin = true;
            StartCoroutine(TimeRun());
            StartCoroutine(HPRun());
            audioSource.PlayOneShot(fight_warning);
        }

        PlayerToolModel kzyj = ((PlayerToolModel)(Player.GetInstance().toolTable[13]));
        if (kzyj_cd <= 0 && kzyj.GetNum() > 0)
        {   
            kzyj.DecNum();
            kzyj.IncUseNum();
            kzyj_cd = kzyj_cd + 1;
            uifpm.UpdateKZYJNum(kzyj.GetNum());
            StartCoroutine(PlayKZYJAnim());
        }
    }

    /// <summary>
    /// After the warning sound and 1.5 s, each enemy in turn (not hostages) gets an explosion at
    /// twice its scale, 0.3 s apart. The sorting base of 1006 puts the explosion above both enemies
    /// (1000) and hostages (1002) at the same height.
    /// </summary>
    IEnumerator PlayKZYJAnim()
    {
        audioSource.PlayOneShot(kzyj_warning);
        yield return new WaitForSeconds(1.5f);
        foreach (GameObject go in objs)
        {
            if (go != null)
            {
                if (go.transform.GetChild(0).GetComponent<SoldierMove>().GetEnemyModel().GetInstance_id() <= 10)
                {
                    GameObject obj = (GameObject)Instantiate(kzyj_boom);
                    audioSource.PlayOneShot(kzyj_sound);
                    obj.transform.parent = st.transform;
                    obj.transform.localPosition = go.transform.localPosition;
                    obj.transform.localScale = go.transform.localScale * 2;
                    obj.GetComponent<SpriteRenderer>().sortingOrder = 1006 - (int)(obj.transform.localPosition.y * 100);
                    StartCoroutine(DestroyKZYJAnim(go, obj));
                    yield return new WaitForSeconds(0.3f);
                }
            }
        }
    }

    /// <summary>
    /// Damage of 10000 lands one second after the explosion appears, and the effect is removed half
    /// a second later.
    /// </summary>
    IEnumerator DestroyKZYJAnim(GameObject go, GameObject anim)
    {
        yield return new WaitForSeconds(1);
        go.transform.GetChild(0).GetComponent<SoldierMove>().ToolHitEnemy(10000);
        yield return new WaitForSeconds(0.5f);
        Destroy(anim);
    }

    public void UseToolSGD()
    {
        // Like KZYJ, pressing this starts the clock; its sound also plays whether or not the tool
        // is used.
        if (!begin)
        {
            begin = true;
            StartCoroutine(TimeRun());
            StartCoroutine(HPRun());
            audioSource.PlayOneShot(fight_warning);
        }
        audioSource.PlayOneShot(kzyj_sound);

        PlayerToolModel sgd = ((PlayerToolModel)(Player.GetInstance().toolTable[12]));
        if (sgd_cd <= 0 && sgd.GetNum() > 0)
        {     
            sgd.DecNum();
            sgd.IncUseNum();
            sgd_cd = sgd_cd + 1;
            // Protection stacks: two uses a second apart leave about 15 seconds of protection.
            protectTime = protectTime + 8;
            uifpm.UpdateSGDNum(sgd.GetNum());
            StartCoroutine(PlaySGDAnim());
        }
    }

    /// <summary>
    /// Flashes white, fades at 0.3 per second down to 0.1 (about 3 s), then at 0.02 per second to
    /// zero (about 5 s more).
    /// </summary>
    IEnumerator PlaySGDAnim()
    {
        white.alpha = 1;
        yield return new WaitForSeconds(0.2f);
        while (true)
        {
            white.alpha = white.alpha - 0.3f * Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
            if (white.alpha <= 0.1f)
            {
                break;
            }
        }
        while (true)
        {
            white.alpha = white.alpha - 0.02f * Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
            if (white.alpha <= 0)
            {
                break;
            }
        }
    }
    #endregion

    #region 警告框相关方法
    /// <summary>
    /// Type 1 shows the select box, 2 the submit box, and 3 a floating note that closes itself; any
    /// other type only shows the empty container.
    /// </summary>
    public void ShowWarningPanel(int type, string content)
    {
        warningPanel.SetActive(true);
        if (type == 1)
        {
            warning_select.SetActive(true);
            warning_select.GetComponent<WarningInformation>().UpdateContent(content);
        }
        if (type == 2)
        {
            warning_submit.SetActive(true);
            warning_submit.GetComponent<WarningInformation>().UpdateContent(content);
        }
        if (type == 3)
        {
            warning_float.SetActive(true);
            warning_float.GetComponent<WarningInformation>().UpdateContent(content);
            StartCoroutine(ShowWarningFloatAnim());
        }
    }

    /// <summary>
    /// Grows from 0.1 to full scale at 10 per second, about 0.09 s, holds 1.5 s, then closes
    /// through HideWarningPanel. That close acts on whatever option is set at that moment.
    /// </summary>
    IEnumerator ShowWarningFloatAnim()
    {
        Vector3 scale = new Vector3(1, 1, 1);
        warning_float.transform.localScale = scale * 0.1f;
        while (true)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            warning_float.transform.localScale = warning_float.transform.localScale + scale * Time.deltaTime * 10;
            if (warning_float.transform.localScale.x >= 1)
            {
                yield return new WaitForSeconds(1.5f);
                HideWarningPanel();
                break;
            }
        }
    }

    /// <summary>
    /// Closing a revive prompt (option 2) counts as declining it and ends in a loss, unless the
    /// fight has already ended. Closing a gun prompt (option 1) without a repair leaves for level
    /// select, since the fight cannot start with an overheated gun. Closing an armor prompt
    /// (option 3) lets the next InitFightScence skip the armor check. The option is read before
    /// the options are cleared.
    /// </summary>
    public void HideWarningPanel()
    {
        bool leave = Player.GetInstance().playerOptions["option"] != null && int.Parse(Player.GetInstance().playerOptions["option"].ToString()) == 1;
        if (!stop && Player.GetInstance().playerOptions["option"] != null && int.Parse(Player.GetInstance().playerOptions["option"].ToString()) == 2)
        {
            stop = true;
            StartCoroutine(FightFail());
        }
        if (Player.GetInstance().playerOptions["option"] != null && int.Parse(Player.GetInstance().playerOptions["option"].ToString()) == 3)
        {
            firstInto = true;
        }
        // All three variants are hidden whichever one was shown.
        warning_select.SetActive(false);
        warning_submit.SetActive(false);
        warning_float.SetActive(false);
        warningPanel.SetActive(false);
        Player.GetInstance().playerOptions.Clear();
        if (leave)
        {
            ExitFightToLevel();
        }
    }

    public void WarningSubmitSubmit()
    {  
        // The option must be present, since int.Parse is applied to it directly.
        int option = int.Parse(Player.GetInstance().playerOptions["option"].ToString());
        if (option == 1)
        {
            // Options are cleared before HideWarningPanel, so closing the prompt here neither
            // leaves nor fails the fight.
            Player.GetInstance().playerOptions.Clear();
            ArmsModel arms = ArmsLoadManager.GetInstance().GetArmsModelById(Player.GetInstance().GetUsingArmsId());
            if (Player.GetInstance().money < arms.GetMax_fray_num())
            {
                HideWarningPanel();
                ShowWarningPanel(3, "金钱不足,请到充值界面充值!");
                // The note closes through HideWarningPanel, which then leaves the fight.
                Player.GetInstance().playerOptions.Add("option", 1);
            }
            else
            {
                HideWarningPanel();
                Player.GetInstance().money -= arms.GetMax_fray_num();
                Player.GetInstance().total_pay += arms.GetMax_fray_num();
                Player.GetInstance().today_pay += arms.GetMax_fray_num();
                // After the repair is paid and saved, InitFightScence reruns full setup, which
                // rechecks the gun with its updated fray.
                Player.GetInstance().UpdateArmsTable(arms.GetId(), 3);
                PlayerLoadManager.SavePlayer();
                InitFightScence();
            }
        }
        if (option == 2)
        {
            Player.GetInstance().playerOptions.Clear();
            // Without 10000 money the fight ends as a loss right away, while the shortage note is
            // still showing.
            if (Player.GetInstance().money < 10000)
            {
                HideWarningPanel();
                ShowWarningPanel(3, "金钱不足,请到充值界面充值!");
                stop = true;
                StartCoroutine(FightFail());
            }
            else
            {
                HideWarningPanel();
                Player.GetInstance().money -= 10000;
                Player.GetInstance().total_pay += 10000;
                Player.GetInstance().today_pay += 10000;
                PlayerLoadManager.SavePlayer();
                // The revive unpauses the existing loops rather than restarting them, because stop
                // was never set.
                pause = false;
                hp = maxhp;
                lowHp = false;
                time = time + 20;
                // Adds 10 pellets to both counts with a floor of 10. Example: pellet_num -1 after
                // empty clicks becomes 9 and is raised to 10, and max 10 becomes 20.
                max_pellet_num = max_pellet_num + 10;
                pellet_num = pellet_num + 10;
                if (pellet_num < 10)
                {
                    pellet_num = 10;
                }
                uifpm.UpdateHpNum(hp);
                uifpm.UpdateTime(time);
                uifpm.UpdatePellet(pellet_num);
            }
        }
        if (option == 3)
        {
            Player.GetInstance().playerOptions.Clear();
            DefenseToolModel defenseTool = DefenseToolLoadManager.GetInstance().GetDefenseToolModelById(Player.GetInstance().GetUsingDefenseToolId());
            // The armor's repair price is its maximum wear. Since the option is already cleared,
            // the shortage note closes without any further action.
            if (Player.GetInstance().money < defenseTool.GetMax_sunhao())
            {
                HideWarningPanel();
                ShowWarningPanel(3, "金钱不足,请到充值界面充值!");
            }
            else
            {
                HideWarningPanel();
                Player.GetInstance().money -= defenseTool.GetMax_sunhao();
                Player.GetInstance().total_pay += defenseTool.GetMax_sunhao();
                Player.GetInstance().today_pay += defenseTool.GetMax_sunhao();
                Player.GetInstance().UpdateDefenseToolTable(defenseTool.GetId(), 3);
                PlayerLoadManager.SavePlayer();
                // Reruns setup after the armor repair. firstInto is false here, so the armor check
                // runs again against the updated wear.
                InitFightScence();
            }
        }
    }
    #endregion
}
