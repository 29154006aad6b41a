/*
 * Drives the game from a text script: Main reads standard input, and Command turns each line into
 * engine calls that advance time, move the mouse, fire a named button's handlers, press Escape, or
 * print what is on screen. Buttons are looked up by object name among active scene objects and
 * fired through the handler names on their Bind. The pressed field carries a button from a press
 * to its release, so release only runs a handler after a press. Show prints a snapshot that covers
 * money, open panels, centred carousel cards, labels, sprites, sounds heard since the last show,
 * and enemies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// The host: does the engine's part (scenes, frame loop) and turns typed commands into a player's taps.
public static class Program
{
    /// <summary>
    /// Set by "press" and cleared by "release"; it is null when the press named no active object or
    /// a non-button.
    /// </summary>
    private static Bind pressed;

    public static int Main(string[] args)
    {
        string data = "save";
        // The last "--data DIR" pair wins; a trailing "--data" with no value is ignored because of
        // the i + 1 bound.
        for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--data") data = args[i + 1];
        Start(data);
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit") Command(line.Trim());
        return 0;
    }

    // The save folder, the scene table, then scene 0.
    public static void Start(string data)
    {
        // With the invariant culture, the float.Parse calls in wait and mouse and all number
        // printing use '.' as the decimal point on any machine locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Directory.CreateDirectory(data);
        Application.persistentDataPath = System.IO.Path.GetFullPath(data);
        // Registration comes first so that index 0 already has its builder when Load(0) runs.
        Scenes.Register();
        Engine.Load(0);
    }

    public static void Command(string line)
    {
        // Splits at the first space only: "press level_1 2" gives the command "press" and the
        // argument "level_1 2".
        string[] words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "": break;
            // float.Parse throws on a missing or malformed number, and nothing here catches it.
            case "wait": Engine.Run(float.Parse(arg)); break;
            case "mouse":
                // RemoveEmptyEntries allows repeated spaces between x and y; fewer than two
                // numbers throws IndexOutOfRangeException.
                string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Input.mousePosition = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0);
                break;
            case "press":
                pressed = Button(arg);
                // Only the press handler runs now; the release handler waits for a later
                // "release".
                if (pressed != null && pressed.press != null) Engine.Call(pressed.target, pressed.press);
                break;
            case "release":
                Input.ReleaseMouse();
                if (pressed != null && pressed.release != null) Engine.Call(pressed.target, pressed.release);
                pressed = null;
                Engine.Step();
                break;
            case "click":
                Bind b = Button(arg);
                // An unknown name or a non-button makes click do nothing more, with no step.
                if (b == null) break;
                // A click replays a full tap in this order: press, mouse release, release, click,
                // then one step. Any null handler is skipped.
                if (b.press != null) Engine.Call(b.target, b.press);
                Input.ReleaseMouse();
                if (b.release != null) Engine.Call(b.target, b.release);
                if (b.click != null) Engine.Call(b.target, b.click);
                Engine.Step();
                break;
            case "key":
                // Only "escape" is supported; any other key falls through to the unknown-command
                // message.
                if (arg != "escape") goto default;
                Input.HoldKey(KeyCode.Escape);
                Engine.Step();
                break;
            case "show": Show(arg); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    // "NAME [N]": the Nth active object of that name (the first by default).
    private static GameObject Find(string arg)
    {
        string[] words = arg.Split(' ');
        // N is 1-based; int.Parse throws on a non-number, and N of 0 or less makes Skip skip
        // nothing, which yields the first match.
        int n = words.Length > 1 ? int.Parse(words[1]) : 1;
        GameObject go = Engine.SceneObjects.Where(o => o.activeInHierarchy && o.name == words[0]).Skip(n - 1).FirstOrDefault();
        if (go == null) Console.WriteLine("no active " + arg);
        return go;
    }

    private static Bind Button(string arg)
    {
        GameObject go = Find(arg);
        if (go == null) return null;
        // A non-button gets a message, and null is returned because GetComponent finds no Bind.
        if (go.GetComponent<Bind>() == null) Console.WriteLine(arg + " is not a button");
        return go.GetComponent<Bind>();
    }

    // What a player would see: money, open panels, centred cards, labels and sprites, enemies.
    private static void Show(string under)
    {
        // The optional argument limits only the label and sprite listing to that object's subtree;
        // money, panels, cards, sounds and enemies are always scene-wide.
        GameObject root = under.Length == 0 ? null : Find(under);
        if (under.Length > 0 && root == null) return;
        List<GameObject> live = Engine.SceneObjects.Where(o => o.activeInHierarchy).ToList();
        Console.WriteLine("scene " + Engine.loadedLevel);
        GameObject money = GameObject.FindGameObjectWithTag("money");
        if (money != null) Console.WriteLine("money " + money.GetComponent<UILabel>().text);
        // A panel counts as open when any active object anywhere has that exact name.
        string[] panels = Engine.loadedLevel == 4 ? Scenes.FightPanels : Scenes.MenuPanels;
        Console.WriteLine("open: " + string.Join(" ", panels.Where(p => live.Any(o => o.name == p))));
        foreach (GameObject go in live)
        {
            // Only carousels are checked, meaning objects that carry one of the four move
            // managers.
            if (go.GetComponent<LevelMoveManager>() == null && go.GetComponent<ArmsMoveManager>() == null && go.GetComponent<ToolMoveManager>() == null && go.GetComponent<DefenseToolMoveManager>() == null) continue;
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Transform card = go.transform.GetChild(i);
                // A card is centred when its world x is within 0.1 of zero, and locked when its
                // sprite's red channel is below 1.
                if (Math.Abs(card.position.x) <= 0.1f) Console.WriteLine("centre " + go.name + ": " + card.name + (card.GetComponent<UISprite>().color.r < 1 ? " locked" : ""));
            }
        }
        foreach (GameObject go in live.Where(o => root == null || Under(o.transform, root.transform)))
        {
            UILabel label = go.GetComponent<UILabel>();
            if (label != null && label.text.Length > 0 && label.alpha > 0) Console.WriteLine("label " + Path(go.transform) + ": " + label.text);
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite != null && sprite.spriteName != null) Console.WriteLine("sprite " + Path(go.transform) + ": " + sprite.spriteName);
        }
        // Sounds are collected from active sources, and the lists are then cleared, so each show
        // reports only what played since the previous show.
        List<string> heard = live.Select(o => o.GetComponent<AudioSource>()).Where(a => a != null).SelectMany(a => a.played).ToList();
        live.ForEach(o => o.GetComponent<AudioSource>()?.played.Clear());
        if (heard.Count > 0) Console.WriteLine("heard: " + string.Join(" ", heard));
        // Enemies are listed only when the main camera has a FightManager; null entries in objs
        // are skipped.
        FightManager fm = Camera.main == null ? null : Camera.main.GetComponent<FightManager>();
        foreach (GameObject enemy in fm == null ? new GameObject[0] : fm.objs)
        {
            if (enemy == null) continue;
            Transform soldier = enemy.transform.GetChild(0);
            EnemyModel model = soldier.GetComponent<SoldierMove>().GetEnemyModel();
            Vector3 at = Camera.main.WorldToScreenPoint(soldier.position);
            // Math.Round rounds halves to even, so a screen x of 10.5 prints as 10.
            Console.WriteLine("enemy " + model.GetId() + " kind " + model.GetInstance_id() + " at " + Math.Round(at.x) + " " + Math.Round(at.y)
                + (soldier.GetComponent<Animator>().GetBool("dead") ? " dead" : " alive"));
        }
        Console.WriteLine();
    }

    private static bool Under(Transform t, Transform root)
    {
        // The object itself counts as under root.
        for (; t != null; t = t.parent) if (t == root) return true;
        return false;
    }

    // The names from the root down, "UI Root" left out; "#k" tells same-named siblings apart.
    private static string Path(Transform t)
    {
        string name = t.name;
        if (t.parent != null)
        {
            // Same-named active siblings get a 1-based index: the second of three active "level"
            // siblings prints as level#2.
            List<Transform> twins = Enumerable.Range(0, t.parent.childCount).Select(t.parent.GetChild).Where(c => c.name == t.name && c.gameObject.activeSelf).ToList();
            if (twins.Count > 1) name += "#" + (twins.IndexOf(t) + 1);
            string up = Path(t.parent);
            return up.Length == 0 ? name : up + "/" + name;
        }
        // The "UI Root" name is dropped, so "UI Root/TopBar/money" prints as TopBar/money; other
        // roots, such as "Main Camera", keep their names.
        return name == "UI Root" ? "" : name;
    }
}
