/*
 * Keeps a table of created objects keyed by slash-separated path, so scene code can build an
 * object tree by naming paths and then fetch objects and components back by the same path. O
 * creates any missing ancestors recursively, and Tag, Label and On all go through O, so each of
 * them also creates its object when needed. Begin replaces the table, so each scene build must
 * call it first; otherwise lookups would reach objects left from the previous scene. The remaining
 * helpers make the textures, sprites, clips and text assets that behaviour fields expect; text
 * assets are read from a Data folder beside the program.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// A button as NGUI would bind it: the target behaviour's public handlers for click, press and release.
public class Bind : MonoBehaviour
{
    public MonoBehaviour target;
    public string click, press, release;
}

// Declares a scene's object tree by path, as the editor would hold it.
public static class Build
{
    /// <summary>
    /// Full path to object; C, G and Off index this directly, so they throw KeyNotFoundException
    /// for any path that O has not made yet.
    /// </summary>
    private static Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
    /// <summary>
    /// Read once, at type initialization, so a later change in Screen.height does not alter it; at
    /// height 720 it is 2/720, about 0.00278, which maps 720 UI units onto 2 world units.
    /// </summary>
    public static readonly float UiScale = 2f / Screen.height;

    public static void Begin() { made = new Dictionary<string, GameObject>(); }

    // The object at path (its parent is the object at the path's prefix), with these components.
    public static GameObject O(string path, params Type[] components)
    {
        GameObject go;
        if (!made.TryGetValue(path, out go))
        {
            // For "UI Root/Camera" cut is 7: the parent path is "UI Root" and the name is
            // "Camera"; with no slash cut is -1, so the whole path becomes the name and there is
            // no parent.
            int cut = path.LastIndexOf('/');
            // The recursive call passes no components, so intermediate objects are created bare
            // and recorded under their own paths.
            GameObject parent = cut < 0 ? null : O(path.Substring(0, cut));
            go = new GameObject(path.Substring(cut + 1));
            if (parent != null)
            {
                go.transform.parent = parent.transform;
                // Each new child starts at its parent's origin; callers set positions afterwards
                // where needed.
                go.transform.localPosition = new Vector3(0, 0, 0);
            }
            made[path] = go;
        }
        // Runs on every call, also when the path already existed, so passing a type again adds
        // that component again; plain O(path) is the lookup form.
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static T C<T>(string path) where T : Component { return made[path].GetComponent<T>(); }

    public static GameObject G(string path) { return made[path]; }

    public static GameObject Tag(string path, string tag)
    {
        GameObject go = O(path);
        go.tag = tag;
        return go;
    }

    public static void Off(params string[] paths) { foreach (string p in paths) made[p].SetActive(false); }

    public static UILabel Label(string path, string text = "")
    {
        UILabel label = O(path, typeof(UILabel)).GetComponent<UILabel>();
        label.text = text;
        return label;
    }

    public static void On(string path, MonoBehaviour target, string click, string press = null, string release = null)
    {
        Bind b = O(path, typeof(Bind)).GetComponent<Bind>();
        b.target = target;
        b.click = click;
        b.press = press;
        b.release = release;
    }

    public static Texture2D Tex(string name, int width = 684, int height = 364)
    {
        Texture2D t = new Texture2D(width, height);
        t.name = name;
        return t;
    }

    public static Sprite Blank(int width = 684, int height = 364)
    {
        // The sprite covers the whole texture, and its pivot is at the centre.
        return Sprite.Create(Tex("blank", width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
    }

    public static AudioClip Clip(string name)
    {
        AudioClip c = new AudioClip();
        c.name = name;
        return c;
    }

    public static AudioClip[] Clips(params string[] names) { return Array.ConvertAll(names, Clip); }

    public static AudioClip[] Clips(string prefix, int count)
    {
        AudioClip[] clips = new AudioClip[count];
        // Numbering starts at 1: Clips("count_", 3) gives count_1, count_2 and count_3.
        for (int i = 0; i < count; i++) clips[i] = Clip(prefix + (i + 1));
        return clips;
    }

    public static TextAsset Data(string file)
    {
        // Reads from the program's own folder, not the save folder; File.ReadAllText throws if the
        // file is missing.
        return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file)));
    }

    // The map textures 1_1 .. 4_4 that levels name.
    public static Texture2D[] Maps()
    {
        List<Texture2D> maps = new List<Texture2D>();
        // Sixteen textures, a outer and b inner, so 2_3 lands at index (2-1)*4 + (3-1) = 6.
        for (int a = 1; a <= 4; a++) for (int b = 1; b <= 4; b++) maps.Add(Tex(a + "_" + b));
        return maps.ToArray();
    }
}
