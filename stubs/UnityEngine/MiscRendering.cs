// Stand-in for Unity's renderers, Light, Material and Shader (engine not available here): values kept, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared;

        public bool enabled { get; set; } = true;

        Material[] Shared => shared ?? (shared = new[] { new Material { name = "Default-Material" } });

        public Material sharedMaterial
        {
            get => Shared.Length > 0 ? Shared[0] : null;
            set
            {
                Material[] a = (Material[])Shared.Clone();
                if (a.Length == 0) a = new Material[1];
                a[0] = value;
                shared = a;
            }
        }

        public Material material
        {
            get { MakeInstance(0); return sharedMaterial; }
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < Shared.Length; i++) MakeInstance(i);
                return (Material[])Shared.Clone();
            }
            set => shared = value == null ? new Material[0] : (Material[])value.Clone();
        }

        void MakeInstance(int i)
        {
            if (i >= Shared.Length || Shared[i] == null || ReferenceEquals(Shared[i].instance_owner, this)) return;
            Material[] a = (Material[])Shared.Clone();
            a[i] = new Material(Shared[i]) { name = Shared[i].name + " (Instance)", instance_owner = this };
            shared = a;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };
        LineRenderer positions_owner;

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;

        Vector3[] Own()
        {
            if (!ReferenceEquals(positions_owner, this))
            {
                positions = (Vector3[])positions.Clone();
                positions_owner = this;
            }
            return positions;
        }

        public int positionCount
        {
            get => positions.Length;
            set { Own(); System.Array.Resize(ref positions, value < 0 ? 0 : value); }
        }

        /// <summary>
        /// An index outside positionCount throws here, unlike Unity, which logs an error.
        /// </summary>
        public void SetPosition(int index, Vector3 position) { Own()[index] = position; }

        public void SetPositions(Vector3[] newPositions)
        {
            int n = System.Math.Min(newPositions.Length, positions.Length);
            System.Array.Copy(newPositions, Own(), n);
        }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            lock (ids)
            {
                if (!ids.TryGetValue(name, out int id)) { id = ids.Count + 1; ids[name] = id; }
                return id;
            }
        }

        internal static string NameOf(int id)
        {
            lock (ids) { foreach (var kv in ids) if (kv.Value == id) return kv.Key; }
            return "#" + id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        internal Renderer instance_owner;

        public Shader shader { get; set; }

        public Material() { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public void SetColor(int nameID, Color value) { colors[Shader.NameOf(nameID)] = value; }
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
    }
}
