// Engine stand-in (replaces Unity's UnityEngine): GameObject with a real hierarchy, components and activation.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal List<Component> Components = new List<Component>();
        internal Transform tr;
        internal SceneData sceneData;
        private bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, SceneManager.ActiveData)
        {
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, SceneData scene)
        {
            this.name = name;
            sceneData = scene;
            // Every GameObject gets a RectTransform here, whereas Unity gives a new GameObject a
            // plain Transform.
            tr = new RectTransform();
            tr.go = this;
            Components.Add(tr);
            All.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => tr;
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag and compared as it stands here, whereas Unity reports an
        /// error for a tag that is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        public Scene scene => new Scene(Root.sceneData);

        internal GameObject Root => tr.root.gameObject;
        internal bool IsLive => Root.sceneData != null && Root.sceneData.isLoaded && !destroyed;

        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            Lifecycle.Refresh(this);
        }

        internal void MoveToScene(SceneData scene)
        {
            Root.sceneData = scene;
            Lifecycle.Refresh(Root);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return tr;
            }
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: cannot add " + type);
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (r != null && !r.IsAbstract && FindOwn(r) == null)
                    {
                        AddComponent(r);
                    }
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            Components.Add(c);
            if (IsPlaceholder)
            {
                Placeholders.Fill(c, placeholderDepth);
            }
            if (c is MonoBehaviour mb)
            {
                Lifecycle.Refresh(mb);
            }
            return c;
        }

        private Component FindOwn(Type type)
        {
            foreach (var c in Components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        internal static Type Concrete(Type type) => type == typeof(Renderer) ? typeof(SpriteRenderer) : type == typeof(Collider2D) ? typeof(BoxCollider2D) : type;

        private Component AutoAdd(Type type)
        {
            type = Concrete(type);
            var ok = IsPlaceholder && !destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !typeof(Transform).IsAssignableFrom(type)
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour)
                && !(typeof(Collider2D).IsAssignableFrom(type) && FindOwn(typeof(Collider2D)) != null);
            return ok ? AddComponent(type) : null;
        }

        /// <summary>
        /// Unlike Unity, whose GetComponent returns null when nothing matches, a missing component
        /// may be added and returned here when AutoAdd allows it, with Renderer becoming
        /// SpriteRenderer and Collider2D becoming BoxCollider2D.
        /// </summary>
        public Component GetComponent(Type type) => FindOwn(type) ?? AutoAdd(type);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component[] GetComponents(Type type) => Components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();

        internal IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (var child in tr.Children.ToArray())
            {
                foreach (var d in child.gameObject.Descendants(includeInactive))
                {
                    yield return d;
                }
            }
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            foreach (var g in Descendants(includeInactive))
            {
                var c = g.FindOwn(type);
                if (c != null)
                {
                    return c;
                }
            }
            // As with GetComponent, a miss may add the component to this object here instead of
            // giving null as Unity does.
            return AutoAdd(type);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Descendants(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (var t = tr; t != null; t = t.parent)
            {
                var c = includeInactive || t.gameObject.activeInHierarchy ? t.gameObject.FindOwn(type) : null;
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)GetComponentInParent(typeof(T), includeInactive);

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split('/', 2);
                var root = All.FirstOrDefault(g => g.IsLive && g.activeInHierarchy && g.tr.parent == null && g.name == parts[0]);
                var t = root?.tr.Find(parts[1]);
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            return All.FirstOrDefault(g => !g.destroyed && g.IsLive && g.activeInHierarchy && g.name == name);
        }

        internal override void DestroyNow() => Lifecycle.DestroyGameObject(this);
    }
}
