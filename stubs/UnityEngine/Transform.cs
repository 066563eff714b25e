// Stand-in for Unity's UnityEngine.Transform and RectTransform (engine not available here): parent chain, sibling order, world/local math.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parent_transform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] Vector3 local_position = new Vector3(0f, 0f, 0f);
        [NonSerialized] Quaternion local_rotation = new Quaternion(0f, 0f, 0f, 1f);
        [NonSerialized] Vector3 local_scale = new Vector3(1f, 1f, 1f);
        [NonSerialized] Vector3? euler_hint;

        internal Transform() { }

        public bool hasChanged { get; set; } = true;

        internal static void ReplaceWithRect(GameObject go)
        {
            Transform old = go.transform;
            RectTransform rt = new RectTransform();
            rt.game_object = go;
            rt.local_position = old.local_position;
            rt.local_rotation = old.local_rotation;
            rt.local_scale = old.local_scale;
            rt.parent_transform = old.parent_transform;
            if (old.parent_transform != null)
                old.parent_transform.children[old.parent_transform.children.IndexOf(old)] = rt;
            foreach (Transform c in old.children) { c.parent_transform = rt; rt.children.Add(c); }
            old.children.Clear();
            old.parent_transform = null;
            old.destroyed_flag = true;
            go.components[0] = rt;
        }

        // Self first, then depth-first through children; inactive branches skipped unless includeInactive.
        internal IEnumerable<Transform> AllDescendants(bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy) yield break;
            Stack<Transform> stack = new Stack<Transform>();
            stack.Push(this);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (t.destroyed_flag) continue;
                if (!includeInactive && !t.gameObject.active_self) continue;
                yield return t;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);

        static Quaternion Norm(Quaternion q)
        {
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            if (m < 1e-12f) return new Quaternion(0f, 0f, 0f, 1f);
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        static Vector3 NormalizeEuler(Vector3 e)
        {
            float N(float a) { a %= 360f; if (a < 0f) a += 360f; return a; }
            return new Vector3(N(e.x), N(e.y), N(e.z));
        }

        static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Vector3 a = from.normalized, b = to.normalized;
            float d = Vector3.Dot(a, b);
            if (d >= 1f - 1e-6f) return Quaternion.identity;
            if (d <= -1f + 1e-6f)
            {
                Vector3 axis = Vector3.Cross(new Vector3(1f, 0f, 0f), a);
                if (axis.sqrMagnitude < 1e-6f) axis = Vector3.Cross(new Vector3(0f, 1f, 0f), a);
                return Quaternion.AngleAxis(180f, axis.normalized);
            }
            Vector3 c = Vector3.Cross(a, b);
            float s = (float)Math.Sqrt((1f + d) * 2f);
            return Norm(new Quaternion(c.x / s, c.y / s, c.z / s, s * 0.5f));
        }

        void Changed()
        {
            hasChanged = true;
        }

        public Transform parent
        {
            get => parent_transform;
            set => SetParent(value, true);
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (destroyed_flag) return;
            if (Object.IsNull(p)) p = null;
            if (p == (object)parent_transform) return;
            if (p != null && p.IsChildOf(this))
            {
                Debug.LogError("Cannot make a transform a child of itself or of one of its children.");
                return;
            }
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            parent_transform?.children.Remove(this);
            parent_transform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                local_rotation = p == null ? wr : Norm(Quaternion.Inverse(p.rotation) * wr);
                local_position = p == null ? wp : p.InverseTransformPoint(wp);
                local_scale = p == null ? ws : Div(ws, p.lossyScale);
                euler_hint = null;
            }
            Changed();
            Engine.HierarchyChanged(gameObject);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children)
                    if (!c.destroyed_flag && c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parent_transform != null) t = t.parent_transform;
                return t;
            }
        }

        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parent_transform)
                if (t == (object)p) return true;
            return false;
        }

        /// <summary>
        /// Private here and a no-op for a root transform, unlike Unity, where SetSiblingIndex is
        /// public and also reorders root objects within the scene.
        /// </summary>
        void SetSiblingIndex(int index)
        {
            if (parent_transform == null) return;
            List<Transform> list = parent_transform.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void DetachChildren()
        {
            foreach (Transform c in children.ToArray()) c.SetParent(null, true);
        }

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 localPosition
        {
            get => local_position;
            set { local_position = value; Changed(); }
        }

        public Quaternion localRotation
        {
            get => local_rotation;
            set { local_rotation = Norm(value); euler_hint = null; Changed(); }
        }

        public Vector3 localScale
        {
            get => local_scale;
            set { local_scale = value; Changed(); }
        }

        public Vector3 localEulerAngles
        {
            get => euler_hint ?? local_rotation.eulerAngles;
            set
            {
                local_rotation = Norm(Quaternion.Euler(value));
                euler_hint = NormalizeEuler(value);
                Changed();
            }
        }

        public Vector3 position
        {
            get => parent_transform == null ? local_position : parent_transform.TransformPoint(local_position);
            set => localPosition = parent_transform == null ? value : parent_transform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent_transform == null ? local_rotation : Norm(parent_transform.rotation * local_rotation);
            set => localRotation = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => parent_transform == null ? localEulerAngles : rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 lossyScale => parent_transform == null ? local_scale : Mul(parent_transform.lossyScale, local_scale);

        public Vector3 forward
        {
            get => rotation * new Vector3(0f, 0f, 1f);
            set => rotation = Quaternion.LookRotation(value);
        }

        public Vector3 right
        {
            get => rotation * new Vector3(1f, 0f, 0f);
            set => rotation = FromToRotation(new Vector3(1f, 0f, 0f), value);
        }

        public Vector3 up
        {
            get => rotation * new Vector3(0f, 1f, 0f);
            set => rotation = FromToRotation(new Vector3(0f, 1f, 0f), value);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 r = local_position + local_rotation * Mul(local_scale, p);
            return parent_transform == null ? r : parent_transform.TransformPoint(r);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = parent_transform == null ? p : parent_transform.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(local_rotation) * (l - local_position), local_scale);
        }

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, new Vector3(0f, 1f, 0f));

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude < 1e-12f) return;
            rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = local_rotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        internal void CopyLocalFrom(Transform other)
        {
            local_position = other.local_position;
            local_rotation = other.local_rotation;
            local_scale = other.local_scale;
            euler_hint = other.euler_hint;
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        internal RectTransform() { }

        [NonSerialized] Vector2 size_delta = new Vector2(100f, 100f);
        /// <summary>
        /// No anchorMin or anchorMax property exists here, so anchors stay centred unless
        /// CopyRectFrom copies them; Unity exposes both.
        /// </summary>
        [NonSerialized] Vector2 anchor_min = new Vector2(0.5f, 0.5f);
        [NonSerialized] Vector2 anchor_max = new Vector2(0.5f, 0.5f);
        [NonSerialized] Vector2 pivot_value = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get => size_delta; set { size_delta = value; hasChanged = true; } }
        public Vector2 pivot { get => pivot_value; set { pivot_value = value; hasChanged = true; } }

        /// <summary>
        /// This is localPosition's x and y, with anchors and the parent rect ignored, unlike Unity,
        /// which measures it from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector3 anchoredPosition3D
        {
            get => localPosition;
            set => localPosition = value;
        }

        Vector2 ParentSize()
        {
            if (parent_transform is RectTransform p) { Rect r = p.rect; return new Vector2(r.width, r.height); }
            return new Vector2(0f, 0f);
        }

        Vector2 Size()
        {
            Vector2 ps = ParentSize();
            return new Vector2(size_delta.x + ps.x * (anchor_max.x - anchor_min.x), size_delta.y + ps.y * (anchor_max.y - anchor_min.y));
        }

        public Rect rect
        {
            get
            {
                Vector2 s = Size();
                return new Rect(-pivot_value.x * s.x, -pivot_value.y * s.y, s.x, s.y);
            }
        }

        public Vector2 offsetMin
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector2(a.x - size_delta.x * pivot_value.x, a.y - size_delta.y * pivot_value.y);
            }
            set
            {
                Vector2 cur = offsetMin;
                float ox = value.x - cur.x, oy = value.y - cur.y;
                Vector2 a = anchoredPosition;
                size_delta = new Vector2(size_delta.x - ox, size_delta.y - oy);
                anchoredPosition = new Vector2(a.x + ox * (1f - pivot_value.x), a.y + oy * (1f - pivot_value.y));
            }
        }

        public Vector2 offsetMax
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector2(a.x + size_delta.x * (1f - pivot_value.x), a.y + size_delta.y * (1f - pivot_value.y));
            }
            set
            {
                Vector2 cur = offsetMax;
                float ox = value.x - cur.x, oy = value.y - cur.y;
                Vector2 a = anchoredPosition;
                size_delta = new Vector2(size_delta.x + ox, size_delta.y + oy);
                anchoredPosition = new Vector2(a.x + ox * pivot_value.x, a.y + oy * pivot_value.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 ps = ParentSize();
            if (axis == Axis.Horizontal) size_delta = new Vector2(size - ps.x * (anchor_max.x - anchor_min.x), size_delta.y);
            else size_delta = new Vector2(size_delta.x, size - ps.y * (anchor_max.y - anchor_min.y));
            hasChanged = true;
        }

        internal void CopyRectFrom(RectTransform o)
        {
            size_delta = o.size_delta;
            anchor_min = o.anchor_min;
            anchor_max = o.anchor_max;
            pivot_value = o.pivot_value;
        }
    }
}
