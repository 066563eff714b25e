// Stand-in for Unity's UnityEngine.GameObject (engine not available here): components, hierarchy activity, Find, tags, messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> registry = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool active_self = true;
        internal bool dont_destroy_on_load;
        internal int scene_handle;
        string tag_value = "Untagged";

        /// <summary>
        /// Any int is stored as the layer; Unity accepts only layers 0 to 31 and reports an error
        /// for anything else.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Array.Empty<Type>()) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Transform t = rect ? new RectTransform() : new Transform();
            Attach(t);
            registry.Add(this);
            scene_handle = SceneManagement.SceneManager.active_scene_handle;
            Engine.Created(this);
            foreach (Type type in components)
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        internal void Attach(Component c)
        {
            c.game_object = this;
            components.Add(c);
        }

        public Transform transform => components.Count > 0 ? components[0] as Transform : null;

        public GameObject gameObject => this;

        public string tag
        {
            get => tag_value;
            // Any string is accepted here, and null or empty becomes "Untagged"; Unity throws for
            // a tag that is not defined in the project.
            set => tag_value = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }

        /// <summary>
        /// A tag that is not defined just gives false in this stub, where Unity also reports an
        /// error.
        /// </summary>
        public bool CompareTag(string tag) => tag_value == tag;

        public bool activeSelf => active_self;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed_flag) return false;
                for (Transform t = transform; t != null; t = t.parent_transform)
                    if (!t.gameObject.active_self) return false;
                return true;
            }
        }

        [Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }

        public SceneManagement.Scene scene => SceneManagement.SceneManager.SceneForHandle(dont_destroy_on_load ? -1 : scene_handle);

        public void SetActive(bool value)
        {
            if (active_self == value || destroyed_flag) return;
            active_self = value;
            Engine.HierarchyChanged(this);
        }

        [Obsolete]
        public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in transform.AllDescendants(true)) t.gameObject.active_self = state;
            Engine.HierarchyChanged(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform))
                    Transform.ReplaceWithRect(this);
                return transform;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            Engine.Created(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!IsNull(c) && c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!IsNull(c) && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in components)
                if (!IsNull(c) && c is T t) result.Add(t);
            return result.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> result = new List<Component>();
            foreach (Component c in components)
                if (!IsNull(c) && type.IsInstanceOfType(c)) result.Add(c);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            // The object it is called on is searched whether active or not; only inactive children are skipped.
            Component own = GetComponent(type);
            if (own != null) return own;
            foreach (Transform t in transform.AllDescendants(includeInactive))
            {
                Component found = t.gameObject.GetComponent(type);
                if (found != null) return found;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            foreach (Transform t in transform.AllDescendants(includeInactive))
                result.AddRange(t.gameObject.GetComponents<T>());
            return result.ToArray();
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            for (Transform t = transform; t != null; t = t.parent_transform)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !IsNull(mb) && Engine.CallMessage(mb, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            string last = parts[parts.Length - 1];
            foreach (GameObject go in registry)
            {
                if (go.destroyed_flag || go.name != last || !go.activeInHierarchy) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.parent_transform;
                    if (t == null || t.gameObject.name != parts[i]) { match = false; break; }
                }
                if (match && rooted && t.parent_transform != null) match = false;
                if (match) return go;
            }
            return null;
        }

    }
}
