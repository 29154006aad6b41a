// Stand-in for Unity's asset and renderer classes: Texture2D and AudioClip are named blank
// placeholders, Sprite, SpriteRenderer, AudioSource (records what it played), Animator (keeps its
// bool parameters), TextAsset (text the host reads from src/Data/) and Collider (bounds set by the host).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public readonly int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null) throw new ArgumentException("Sprite.Create: texture is null");
            if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
                throw new ArgumentException("Sprite.Create: rect is outside texture " + texture.name);
            return new Sprite { rect = rect, name = texture.name };
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public int sortingOrder;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        // Host-facing: the names of the clips played, in order.
        public List<string> played = new List<string>();

        public void PlayOneShot(AudioClip clip) { played.Add(clip == null ? null : clip.name); }

        internal override void OnCloned() { played = new List<string>(); }
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }

        internal override void OnCloned() { bools = new Dictionary<string, bool>(bools); }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Collider : Component
    {
        public Bounds bounds { get; set; }
    }
}
