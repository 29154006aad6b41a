// Stand-in for the Unity engine's object model (UnityEngine.Object, Component, Behaviour,
// MonoBehaviour, GameObject, Transform): only what the game's scripts call, plus the host-facing
// members (new GameObject, AddComponent, MakePrefab) that the host in example/ uses to build scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = string.Empty;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        // Clones a GameObject with its subtree into the loaded scene; references that point inside
        // the cloned subtree are pointed at the clones, as Unity does.
        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be cloned, since any other Object fails this cast; Unity's
            // Instantiate also accepts a component and returns the copied component.
            GameObject source = (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = source.CloneTree(map);
            clone.name = source.name + "(Clone)";
            foreach (Object copy in map.Values)
            {
                if (copy is Transform) continue;
                for (Type t = copy.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Object value = f.GetValue(copy) as Object;
                        Object mapped;
                        if (!ReferenceEquals(value, null) && map.TryGetValue(value, out mapped)) f.SetValue(copy, mapped);
                    }
                }
            }
            return clone;
        }

        // Removes the object and its subtree at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            // Given a component, this destroys its whole GameObject, whereas Unity's Destroy
            // removes only that component.
            if (go == null) go = ((Component)obj).gameObject;
            Engine.destroyQueue.Add(go);
        }

        internal Object Copy() { return (Object)MemberwiseClone(); }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }

        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal List<Engine.Routine> routines = new List<Engine.Routine>();

        internal override void OnCloned()
        {
            started = false;
            routines = new List<Engine.Routine>();
        }

        // Runs the body to its first yield at once; later steps come from the frame loop.
        public void StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return;
            }
            Engine.Routine r = new Engine.Routine(routine);
            routines.Add(r);
            Engine.Advance(this, r);
        }

        internal void StopCoroutines()
        {
            foreach (Engine.Routine r in routines) r.done = true;
            routines.Clear();
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;
        internal bool isPrefab;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool live { get { return !destroyed && !isPrefab && activeInHierarchy; } }

        public Collider collider { get { return GetComponent<Collider>(); } }

        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            // No Awake or OnEnable is sent, unlike Unity, which calls them during AddComponent on
            // an active object; Start waits for the next Engine.Step.
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            return c;
        }

        private void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) Engine.behaviours.Add(mb);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                T t = c as T;
                if (t != null) return t;
            }
            return null;
        }

        internal IEnumerable<Component> Components { get { return components; } }

        // Deactivating stops the coroutines of every behaviour in the subtree.
        public void SetActive(bool value)
        {
            // Unity sends OnDisable and OnEnable when activity changes; this stub sends neither
            // and only stops coroutines.
            active = value;
            if (!value) ForSubtree(go => { foreach (Component c in go.components) { MonoBehaviour mb = c as MonoBehaviour; if (mb != null) mb.StopCoroutines(); } });
        }

        // Host-facing: keeps this subtree out of the scene (never started, updated or found).
        public void MakePrefab()
        {
            ForSubtree(go => go.isPrefab = true);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An unknown tag gives null here, unlike Unity, which throws for a tag that is not
            // defined.
            foreach (GameObject go in Engine.objects)
            {
                if (go.live && go.tag == tag) return go;
            }
            return null;
        }

        internal void ForSubtree(Action<GameObject> action)
        {
            action(this);
            for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.ForSubtree(action);
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(name);
            clone.tag = tag;
            clone.active = active;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            clone.transform.rotationZ = transform.rotationZ;
            map[this] = clone;
            map[transform] = clone.transform;
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                // MemberwiseClone shares reference fields such as lists with the original unless
                // OnCloned replaces them, whereas Unity copies serialized fields, lists included,
                // by value.
                Component copy = (Component)c.Copy();
                copy.OnCloned();
                clone.Attach(copy);
                map[c] = copy;
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject child = transform.GetChild(i).gameObject.CloneTree(map);
                child.transform.SetParentLocal(clone.transform);
            }
            return clone;
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        internal float rotationZ;

        // Setting the parent keeps the world position.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Only the world position is kept; rotationZ and localScale stay local, while
                // Unity keeps world rotation and scale as well.
                Vector3 world = position;
                SetParentLocal(value);
                position = world;
            }
        }

        internal void SetParentLocal(Transform value)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 eulerAngles
        {
            get
            {
                float z = rotationZ;
                for (Transform t = parentTransform; t != null; t = t.parentTransform) z += t.rotationZ;
                z %= 360f;
                if (z < 0) z += 360f;
                return new Vector3(0, 0, z);
            }
        }

        private Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + Rotate(new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z), rotationZ);
            return parentTransform == null ? q : parentTransform.TransformPoint(q);
        }

        private Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 q = (parentTransform == null ? world : parentTransform.InverseTransformPoint(world)) - localPosition;
            q = Rotate(q, -rotationZ);
            return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
        }

        private static Vector3 Rotate(Vector3 p, float degrees)
        {
            double a = degrees * Math.PI / 180.0;
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            return new Vector3(p.x * c - p.y * s, p.x * s + p.y * c, p.z);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        // A direct child by name, or a path "a/b".
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }

        // Rotates about the z axis through point.
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            // Only the sign of axis.z is read, so every turn is about z, whereas Unity rotates
            // about the full axis given.
            float a = axis.z < 0 ? -angle : angle;
            position = point + Rotate(position - point, a);
            rotationZ += a;
        }
    }
}
