// Stand-in for the Unity engine's player loop and its static services (Application, Time, Input,
// Screen, Debug, Random, Mathf, Camera). Engine is host-facing: the host registers a scene builder per
// build index, loads the first scene and steps frames; scripts reach it only through Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public readonly IEnumerator body;
            public double resumeAt;
            public int lastFrame;
            public bool done;
            public Routine(IEnumerator body) { this.body = body; }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        private static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static int pendingLevel = -1;
        private static AsyncOperation pendingOperation;
        private static double time;
        private static int frame;

        public static int loadedLevel { get; private set; } = -1;
        public static bool quitRequested { get; internal set; }

        // Every object of the loaded scene, prefabs left out, in creation order.
        public static IEnumerable<GameObject> SceneObjects
        {
            get { foreach (GameObject go in objects.ToArray()) if (!go.destroyed && !go.isPrefab) yield return go; }
        }

        public static void Register(int buildIndex, Action builder) { builders[buildIndex] = builder; }

        // Replaces the loaded scene with what the builder for buildIndex makes.
        public static void Load(int buildIndex)
        {
            foreach (GameObject go in objects) Kill(go);
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            loadedLevel = buildIndex;
            builders[buildIndex]();
        }

        internal static AsyncOperation RequestLoad(int buildIndex)
        {
            pendingLevel = buildIndex;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        // One frame: Start for behaviours not yet started, Update, coroutines, then the end of frame.
        public static void Step()
        {
            frame++;
            time += Time.deltaTime;
            // Only Start, Update and coroutines run here. Unity's player loop also sends Awake,
            // OnEnable, FixedUpdate and LateUpdate, which scripts never receive from this stub.
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!b.started && b.enabled && b.gameObject.live)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.started && b.enabled && b.gameObject.live) Call(b, "Update");
            }
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                foreach (Routine r in b.routines.ToArray())
                {
                    if (!r.done && r.lastFrame != frame && time >= r.resumeAt - 1e-6) Advance(b, r);
                }
                b.routines.RemoveAll(r => r.done);
            }
            foreach (GameObject go in destroyQueue.ToArray())
            {
                go.transform.SetParentLocal(null);
                go.ForSubtree(Kill);
            }
            destroyQueue.Clear();
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(go => go.destroyed);
            Input.EndFrame();
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                AsyncOperation operation = pendingOperation;
                pendingLevel = -1;
                Load(level);
                operation.isDone = true;
            }
        }

        // Runs frames for the given seconds of game time, or until the game quits.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames && !quitRequested; i++) Step();
        }

        private static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.Components)
            {
                c.destroyed = true;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) mb.StopCoroutines();
            }
        }

        internal static void Advance(MonoBehaviour owner, Routine r)
        {
            r.lastFrame = frame;
            try
            {
                if (!r.body.MoveNext()) { r.done = true; return; }
                WaitForSeconds wait = r.body.Current as WaitForSeconds;
                r.resumeAt = time + (wait == null ? 0 : wait.seconds);
            }
            catch (Exception e)
            {
                r.done = true;
                Report(e, owner);
            }
        }

        // Calls a message such as Start, Update or a bound handler on a behaviour, if it has one.
        public static void Call(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m;
            if (!messages.TryGetValue((b.GetType(), message), out m))
            {
                m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[(b.GetType(), message)] = m;
            }
            if (m == null || m.GetParameters().Length != args.Length) return;
            try
            {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, b);
            }
        }

        // Sends a message to every behaviour of the scene object with that name.
        public static void SendMessage(string objectName, string message, params object[] args)
        {
            foreach (GameObject go in SceneObjects)
            {
                if (go.name != objectName) continue;
                foreach (Component c in go.Components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) Call(mb, message, args);
                }
                return;
            }
        }

        private static void Report(Exception e, MonoBehaviour b)
        {
            Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message + " (in " + b.GetType().Name + " on " + b.name + ")");
            Console.Error.WriteLine(e.StackTrace);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Application
    {
        // Set by the host (its --data option), which also creates the folder.
        public static string persistentDataPath { get; set; }
        /// <summary>
        /// Unity gives the game's data folder here; this stub gives the base directory of the
        /// running application.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        /// <summary>
        /// Always LinuxPlayer, unlike Unity, which reports the platform actually running, so a
        /// check for RuntimePlatform.Android is always false here.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void LoadLevel(int index) { Engine.RequestLoad(index); }

        public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(index); }

        public static void Quit() { Engine.quitRequested = true; }
    }

    public static class Time
    {
        // The host's fixed frame step.
        public static float deltaTime { get; set; } = 0.02f;
    }

    public static class Screen
    {
        /// <summary>
        /// In Unity, Screen.width and height are read-only and follow the display; here they are
        /// fixed defaults that the host can set.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class Input
    {
        private static bool mouseUp;
        private static KeyCode heldKey;

        // Host-facing setter: where the pointer is, in screen pixels.
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// Always 0, unlike Unity, which counts the touches on the screen. GetTouch ignores its
        /// index and mirrors mousePosition, where Unity returns the touch at that index.
        /// </summary>
        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index) { return new Touch { position = new Vector2(mousePosition.x, mousePosition.y) }; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        public static bool GetKey(KeyCode key) { return key != KeyCode.None && key == heldKey; }

        // Host-facing: the pointer comes up; GetMouseButtonUp(0) is true for the next frame.
        public static void ReleaseMouse() { mouseUp = true; }

        // Host-facing: the key is held for the next frame.
        public static void HoldKey(KeyCode key) { heldKey = key; }

        internal static void EndFrame()
        {
            mouseUp = false;
            heldKey = KeyCode.None;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    public static class Random
    {
        private static readonly System.Random rng = new System.Random();

        // max is excluded.
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

        // Both ends included.
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }

        public static int Abs(int i) { return Math.Abs(i); }

        public static float Min(float a, float b) { return a < b ? a : b; }

        public static float DeltaAngle(float current, float target)
        {
            float d = (target - current) % 360f;
            if (d < 0) d += 360f;
            if (d > 180f) d -= 360f;
            return d;
        }
    }

    // Orthographic: orthographicSize is half the view height in world units.
    public class Camera : Behaviour
    {
        public float orthographicSize = 1f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras) if (c.tag == "MainCamera") return c;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> cameras = new List<Camera>();
                foreach (GameObject go in Engine.objects)
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled && go.live) cameras.Add(c);
                }
                return cameras.ToArray();
            }
        }

        private float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(((w.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((w.y - c.y) / orthographicSize + 1) / 2 * Screen.height, w.z - c.z);
        }
    }
}
