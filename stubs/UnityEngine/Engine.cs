// Stand-in for Unity's player loop (engine not available here): the lifecycle calls, frames, destroys and Instantiate's cloning, driven by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public static class Engine
    {
        public static bool quitRequested;

        static int loading;
        static int suspended;
        static bool in_frame;
        static float fixed_accumulator;
        static int next_order;

        static readonly List<Component> components = new List<Component>();
        static bool components_dirty;
        static readonly List<MonoBehaviour> pending_starts = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> pending_destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Action> end_of_frame_actions = new List<Action>();

        public static bool IsLoading => loading > 0;
        public static bool InFrame => in_frame;

        enum Cb { Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationQuit, OnGUI }
        static readonly string[] cb_names = Enum.GetNames(typeof(Cb));
        static readonly Dictionary<Type, MethodInfo[]> cb_cache = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<(Type, string), MethodInfo[]> named_cache = new Dictionary<(Type, string), MethodInfo[]>();

        // ---- host API ----

        public static void BeginLoad() => loading++;

        public static void EndLoad()
        {
            if (loading == 0) return;
            loading--;
            if (loading > 0 || suspended > 0) return;
            Activate(components.ToArray());
        }

        public static void Frame(float deltaTime)
        {
            in_frame = true;
            try
            {
                Time.BeginFrame(deltaTime);
                Input.BeginFrame();
                RunStarts();

                fixed_accumulator += Time.deltaTime;
                while (Time.fixedDeltaTime > 0f && fixed_accumulator >= Time.fixedDeltaTime)
                {
                    fixed_accumulator -= Time.fixedDeltaTime;
                    Time.BeginFixed();
                    try
                    {
                        RunStarts();
                        CallAll(Cb.FixedUpdate);
                        Coroutines.RunWaiting(Coroutine.Wait.Fixed);
                    }
                    finally { Time.EndFixed(); }
                }

                RunStarts();
                CallAll(Cb.Update);
                Coroutines.RunFramePhase();
                CallAll(Cb.LateUpdate);
                foreach (Event ev in Input.GuiEvents())
                {
                    Event.current = ev;
                    CallAll(Cb.OnGUI);
                }
                Event.current = null;

                Coroutines.RunWaiting(Coroutine.Wait.EndOfFrame);
                foreach (Action a in end_of_frame_actions.ToArray())
                {
                    try { a(); } catch (Exception e) { Debug.LogException(e); }
                }
                end_of_frame_actions.Clear();
                // Pending destroys run only after end-of-frame coroutines and actions. Unity
                // destroys before rendering, so before WaitForEndOfFrame resumes.
                RunDestroys();
                SceneManagement.SceneManager.RunPendingLoad();
                Input.EndFrame();
            }
            finally { in_frame = false; }
        }

        public static void Reset()
        {
            foreach (GameObject go in GameObject.registry.ToArray())
            {
                foreach (Component c in go.components) c.destroyed_flag = true;
                go.destroyed_flag = true;
            }
            GameObject.registry.Clear();
            components.Clear();
            Array.Clear(by_kind);
            pending_starts.Clear();
            pending_destroys.Clear();
            end_of_frame_actions.Clear();
            Coroutines.Clear();
            loading = 0;
            suspended = 0;
            fixed_accumulator = 0f;
            quitRequested = false;
            Time.Reset();
            Input.Reset();
            SceneManagement.SceneManager.Reset();
        }

        // ---- lifecycle ----

        internal static void Created(Object o)
        {
            if (o is Component c && !(c is Transform))
            {
                c.created_order = ++next_order;
                components.Add(c);
                Array.Clear(by_kind);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (loading > 0 || suspended > 0) return;
            Sync(c);
        }

        internal static void HierarchyChanged(GameObject go)
        {
            if (loading > 0 || suspended > 0 || Object.IsNull(go)) return;
            foreach (Transform t in go.transform.AllDescendants(true))
                foreach (Component c in t.gameObject.components.ToArray())
                    Sync(c);
        }

        internal static void ComponentEnabledChanged(Behaviour b)
        {
            if (loading > 0 || suspended > 0) return;
            Sync(b);
        }

        internal static void Suspend() => suspended++;

        internal static void Resume(List<Component> built)
        {
            suspended--;
            if (loading > 0 || suspended > 0) return;
            Activate(built.ToArray());
        }

        // Awake for all, then OnEnable for all (scene load, Instantiate).
        static void Activate(Component[] list)
        {
            foreach (Component c in list)
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed_flag && mb.gameObject.activeInHierarchy)
                {
                    mb.awoken = true;
                    Call(mb, Cb.Awake);
                }
            foreach (Component c in list) Sync(c);
        }

        static void Sync(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            bool active = !mb.destroyed_flag && mb.gameObject != null && mb.gameObject.activeInHierarchy;
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, Cb.Awake);
                active = !mb.destroyed_flag && mb.gameObject.activeInHierarchy;
            }
            bool should_enable = active && mb.awoken && mb.enabled_raw;
            if (should_enable && !mb.enable_called)
            {
                mb.enable_called = true;
                Call(mb, Cb.OnEnable);
                if (!mb.started && !mb.start_queued)
                {
                    mb.start_queued = true;
                    pending_starts.Add(mb);
                }
            }
            else if (!should_enable && mb.enable_called)
            {
                mb.enable_called = false;
                Call(mb, Cb.OnDisable);
            }
            if (!active) Coroutines.StopAll(mb);
        }

        static void RunStarts()
        {
            while (pending_starts.Count > 0)
            {
                MonoBehaviour[] batch = pending_starts.ToArray();
                pending_starts.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    mb.start_queued = false;
                    if (mb.destroyed_flag || mb.started || !mb.enable_called) continue;
                    mb.started = true;
                    object r = Call(mb, Cb.Start);
                    if (r is IEnumerator e && !mb.destroyed_flag) Coroutines.Start(mb, e, "Start");
                }
            }
        }

        // Per callback, the behaviours that have it, in creation order; rebuilt when components come or go.
        static readonly MonoBehaviour[][] by_kind = new MonoBehaviour[cb_names.Length][];

        static void CallAll(Cb kind)
        {
            Compact();
            MonoBehaviour[] list = by_kind[(int)kind] ??= components.OfType<MonoBehaviour>().Where(mb => Method(mb, kind) != null).ToArray();
            foreach (MonoBehaviour mb in list)
                if (mb.started && mb.enable_called && !mb.destroyed_flag)
                    Call(mb, kind);
        }

        static void Compact()
        {
            if (!components_dirty) return;
            Array.Clear(by_kind);
            components.RemoveAll(c => c.destroyed_flag);
            GameObject.registry.RemoveAll(g => g.destroyed_flag);
            components_dirty = false;
        }

        static MethodInfo Method(MonoBehaviour mb, Cb kind)
        {
            Type type = mb.GetType();
            if (!cb_cache.TryGetValue(type, out MethodInfo[] methods))
            {
                methods = new MethodInfo[cb_names.Length];
                for (int i = 0; i < cb_names.Length; i++)
                    for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        MethodInfo m = t.GetMethod(cb_names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                        if (m != null && !m.IsGenericMethodDefinition) { methods[i] = m; break; }
                    }
                cb_cache[type] = methods;
            }
            return methods[(int)kind];
        }

        static object Call(MonoBehaviour mb, Cb kind)
        {
            MethodInfo m = Method(mb, kind);
            if (m == null) return null;
            try { return m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
            catch (Exception e) { Debug.LogException(e, mb); }
            return null;
        }

        static MethodInfo[] Named(Type type, string name)
        {
            if (!named_cache.TryGetValue((type, name), out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                found = list.ToArray();
                named_cache[(type, name)] = found;
            }
            return found;
        }

        static bool TryArg(ParameterInfo p, object value, out object arg)
        {
            arg = value;
            if (value == null) return !p.ParameterType.IsValueType;
            if (p.ParameterType.IsInstanceOfType(value)) return true;
            if (value is IConvertible && (p.ParameterType.IsPrimitive || p.ParameterType.IsEnum))
            {
                try
                {
                    arg = p.ParameterType.IsEnum ? Enum.ToObject(p.ParameterType, value) : Convert.ChangeType(value, p.ParameterType);
                    return true;
                }
                catch { return false; }
            }
            return false;
        }

        internal static bool CallMessage(MonoBehaviour mb, string name, object value)
        {
            MethodInfo zero = null, one = null;
            object arg = null;
            foreach (MethodInfo m in Named(mb.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (zero == null) zero = m; }
                else if (one == null && TryArg(ps[0], value, out object a)) { one = m; arg = a; }
            }
            MethodInfo target = one ?? zero;
            if (target == null) return false;
            try { target.Invoke(mb, target == one ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
            return true;
        }

        internal static void ApplicationQuit()
        {
            // Unlike Unity, which ends the player, nothing stops here. OnApplicationQuit runs at
            // once, and the host must check quitRequested.
            quitRequested = true;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed_flag && mb.awoken) Call(mb, Cb.OnApplicationQuit);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pending_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void RunDestroys()
        {
            if (pending_destroys.Count == 0) return;
            List<Object> due = new List<Object>();
            for (int i = 0; i < pending_destroys.Count; i++)
                if (pending_destroys[i].Value <= Time.time)
                {
                    due.Add(pending_destroys[i].Key);
                    pending_destroys.RemoveAt(i);
                    i--;
                }
            foreach (Object o in due) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed_flag = true;
            Compact();
        }

        static void DestroyGameObject(GameObject go)
        {
            List<Transform> all = new List<Transform>(go.transform.AllDescendants(true));
            foreach (Transform t in all)
                foreach (Component c in t.gameObject.components.ToArray())
                    if (c is MonoBehaviour mb && mb.enable_called)
                    {
                        mb.enable_called = false;
                        Call(mb, Cb.OnDisable);
                    }
            foreach (Transform t in all)
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        Coroutines.StopAll(mb);
                        if (mb.awoken && !mb.destroyed_flag) Call(mb, Cb.OnDestroy);
                    }
                }
            Transform parent = go.transform.parent_transform;
            parent?.children.Remove(go.transform);
            go.transform.parent_transform = null;
            foreach (Transform t in all)
            {
                foreach (Component c in t.gameObject.components) c.destroyed_flag = true;
                t.gameObject.destroyed_flag = true;
            }
            components_dirty = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.enable_called)
                {
                    mb.enable_called = false;
                    Call(mb, Cb.OnDisable);
                }
                Coroutines.StopAll(mb);
                if (mb.awoken) Call(mb, Cb.OnDestroy);
            }
            c.gameObject?.components.Remove(c);
            c.destroyed_flag = true;
            components_dirty = true;
        }
    }

    internal static class Cloner
    {
        static readonly HashSet<Type> engine_types = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform)
        };
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly Dictionary<Type, FieldInfo[]> field_cache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (Object.IsNull(parent)) parent = null;
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.NewIdentity();
                copy.destroyed_flag = false;
                copy.name = original.name + "(Clone)";
                Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                CopyFields(original, copy, original.GetType(), map, 0, false);
                return copy;
            }

            Engine.Suspend();
            List<Component> built = new List<Component>();
            GameObject clone;
            try
            {
                Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
                clone = BuildTree(source, null, map, pairs);
                clone.name = source.name + "(Clone)";
                foreach (KeyValuePair<Component, Component> p in pairs)
                {
                    CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0, true);
                    if (p.Key is Behaviour ob) ((Behaviour)p.Value).enabled_raw = ob.enabled_raw;
                    built.Add(p.Value);
                }
                Transform ct = clone.transform, st = source.transform;
                if (position.HasValue)
                {
                    ct.SetParent(parent, false);
                    ct.position = position.Value;
                    ct.rotation = rotation.Value;
                }
                else if (parent != null && !worldStays)
                {
                    ct.SetParent(parent, false);
                }
                else
                {
                    ct.localPosition = st.position;
                    ct.localRotation = st.rotation;
                    ct.localScale = st.lossyScale;
                    if (parent != null) ct.SetParent(parent, true);
                }
            }
            finally { Engine.Resume(built); }

            if (original is Component oc)
            {
                int index = oc.gameObject.components.IndexOf(oc);
                return index >= 0 && index < clone.components.Count ? clone.components[index] : clone.GetComponent(oc.GetType());
            }
            return clone;
        }

        static GameObject BuildTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.isStatic = src.isStatic;
            go.active_self = src.active_self;
            map[src] = go;
            Transform t = go.transform;
            map[src.transform] = t;
            t.CopyLocalFrom(src.transform);
            if (src.transform is RectTransform srt) ((RectTransform)t).CopyRectFrom(srt);
            t.hasChanged = src.transform.hasChanged;
            if (parent != null)
            {
                t.parent_transform = parent;
                parent.children.Add(t);
            }
            foreach (Component c in src.components)
            {
                if (c is Transform || Object.IsNull(c)) continue;
                Component nc;
                try { nc = (Component)Activator.CreateInstance(c.GetType(), true); }
                catch (Exception) { nc = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(c.GetType()); }
                go.Attach(nc);
                Engine.Created(nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in src.transform.children.ToArray())
                if (!child.destroyed_flag) BuildTree(child.gameObject, t, map, pairs);
            return go;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (!field_cache.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && !engine_types.Contains(t); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        list.Add(f);
                fields = list.ToArray();
                field_cache[type] = fields;
            }
            return fields;
        }

        /// <summary>
        /// Every instance field below the engine types is copied, private and NonSerialized ones
        /// included. Unity's Instantiate copies only serialized fields and leaves the rest at their
        /// initial values.
        /// </summary>
        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth, bool keepFresh)
        {
            foreach (FieldInfo f in Fields(type))
            {
                object value = f.GetValue(src);
                object fresh = keepFresh ? f.GetValue(dst) : null;
                f.SetValue(dst, Remap(value, fresh, map, depth + 1));
            }
        }

        static bool DeepCopyable(Type t)
        {
            if (t.Assembly == typeof(Object).Assembly) return !typeof(YieldInstruction).IsAssignableFrom(t);
            if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
            return t.IsSerializable;
        }

        static object Remap(object value, object fresh, Dictionary<object, object> map, int depth)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (t.IsValueType || value is string || value is Type) return value;
            if (value is Object o) return map.TryGetValue(o, out object m) ? m : value;
            if (value is Delegate) return fresh;
            if (map.TryGetValue(value, out object done)) return done;
            if (depth > 12) return value;

            if (value is Array arr)
            {
                Type et = t.GetElementType();
                if (typeof(Delegate).IsAssignableFrom(et)) return Array.CreateInstance(et, 0);
                Array copy = (Array)arr.Clone();
                map[value] = copy;
                if (arr.Rank == 1 && !(et.IsPrimitive || et.IsEnum || et == typeof(string)))
                    for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), null, map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.Namespace == "System.Collections.Generic")
            {
                Type[] args = t.GetGenericArguments();
                bool delegates = Array.Exists(args, a => typeof(Delegate).IsAssignableFrom(a));
                object copy;
                try { copy = Activator.CreateInstance(t); }
                catch (Exception) { return value; }
                map[value] = copy;
                if (delegates) return copy;
                if (value is IDictionary dict)
                {
                    IDictionary nd = (IDictionary)copy;
                    foreach (DictionaryEntry e in dict) nd[Remap(e.Key, null, map, depth + 1)] = Remap(e.Value, null, map, depth + 1);
                    return copy;
                }
                if (value is IList list)
                {
                    IList nl = (IList)copy;
                    foreach (object e in list) nl.Add(Remap(e, null, map, depth + 1));
                    return copy;
                }
                MethodInfo add = t.GetMethod("Add", args) ?? t.GetMethod("Enqueue", args);
                if (add != null)
                {
                    foreach (object e in (IEnumerable)value) add.Invoke(copy, new[] { Remap(e, null, map, depth + 1) });
                    return copy;
                }
                map[value] = value;
                return value;
            }
            if (value is IEnumerator && !(value is ICollection)) return fresh;
            if (DeepCopyable(t))
            {
                object copy = memberwise.Invoke(value, null);
                map[value] = copy;
                CopyFields(value, copy, t, map, depth, false);
                return copy;
            }
            return fresh ?? value;
        }
    }
}
