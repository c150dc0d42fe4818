// Stand-in for the game engine (Unity): objects, the hierarchy and the component lifecycle. No rendering.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }
        public HideFlags hideFlags { get; set; }

        static bool Alive(Object o) => (object)o != null && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => (object)a == null || (object)b == null ? !Alive(a) && !Alive(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies a GameObject with its whole hierarchy; the copy's root is renamed "Name(Clone)".</summary>
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            // Only GameObjects can be copied here; Unity also takes a component and returns that
            // component on the copy.
            GameObject source = (GameObject)(Object)original;
            GameObject copy = source.Copy(parent, source.name + "(Clone)");
            copy.SetActive(source.activeSelf);
            return (T)(Object)copy;
        }

        public static void Destroy(Object obj)
        {
            // Destroys at once, sends no OnDestroy and ignores a lone component; Unity defers
            // destruction to the end of the frame, calls OnDestroy and can destroy a single
            // component.
            if (obj is GameObject go && !go.destroyed)
            {
                if (go.activeInHierarchy) go.Propagate(false);
                go.transform.SetParent(null);
                go.MarkDestroyed();
            }
        }

        public static void DontDestroyOnLoad(Object target) => EngineHost.kept.Add((GameObject)target);
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) : this(name, true) { }

        /// <summary>An asset (a bundle's prefab) is kept out of the scene: it gets no messages.</summary>
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            if (inScene) live.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) c.Activated(true);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            (includeInactive || activeInHierarchy ? components.OfType<T>() : Enumerable.Empty<T>())
                .Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Propagate(!was);
        }

        internal void Propagate(bool active)
        {
            foreach (Component c in components.ToArray()) c.Activated(active);
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.Propagate(active);
        }

        internal GameObject Copy(Transform parent, string copyName)
        {
            GameObject copy = new GameObject(copyName) { activeSelf = false };
            copy.transform.SetParent(parent);
            RectTransform from = (RectTransform)transform, to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition;
            to.rotation = from.rotation;
            to.sizeDelta = from.sizeDelta;
            foreach (Component c in components.Skip(1))
            {
                Component clone = c.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform, child.gameObject.name).activeSelf = child.gameObject.activeSelf;
            return copy;
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            live.Remove(this);
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in transform.children) child.gameObject.MarkDestroyed();
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>A copy for Instantiate; controls give their copy event objects of its own.</summary>
        internal virtual Component Clone()
        {
            Component c = (Component)MemberwiseClone();
            c.awoken = false;
            return c;
        }

        internal void Activated(bool active)
        {
            if (active && !awoken)
            {
                awoken = true;
                EngineHost.Send(this, "Awake");
            }
            if (this is Behaviour b && b.enabled) EngineHost.Send(this, active ? "OnEnable" : "OnDisable");
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (gameObject != null && gameObject.activeInHierarchy) EngineHost.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // Adds the parents' offsets only; Unity also applies the parents' rotation and scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        /// <summary>Finds a descendant by a "a/b/c" path of names.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Rect rect => new Rect { height = sizeDelta.y };
    }
}
