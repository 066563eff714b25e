// The Unity editor's part for a built scene: inspector values from data/*.json put onto components by
// field name, and the serialized references the scene table leaves unset wired as the editor would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
	/// <summary>The files of data/: scenes, prefabs, wiring rules and per-component inspector values.</summary>
	public class Data
	{
		public readonly string dir;
		/// <summary>
		/// Stay null without a wiring.json; Rule returns null for a null table.
		/// </summary>
		public readonly JObject scenes, prefabs, fields, needs, under;
		public readonly Dictionary<string, JToken> values = new Dictionary<string, JToken>();

		public Data(string dir)
		{
			this.dir = dir;
			// Any file other than scenes, prefabs and wiring is keyed by its file name, which
			// Finish and Placeholder match against a short type name.
			foreach (string file in Directory.GetFiles(dir, "*.json"))
			{
				string key = Path.GetFileNameWithoutExtension(file);
				JToken token = JToken.Parse(File.ReadAllText(file));
				if (key == "scenes") scenes = (JObject)token;
				else if (key == "prefabs") prefabs = (JObject)token;
				else if (key == "wiring") { fields = (JObject)token["fields"]; needs = (JObject)token["needs"]; under = (JObject)token["under"]; }
				else values[key] = token;
			}
		}

		public static string Locate()
		{
			// The working directory's ancestors are searched before the executable's; the first
			// data/scenes.json found wins.
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (File.Exists(Path.Combine(d.FullName, "data", "scenes.json"))) return Path.Combine(d.FullName, "data");
			throw new DirectoryNotFoundException("data/scenes.json not found");
		}
	}

	public class Wiring
	{
		static Dictionary<string, Type> types;
		static readonly Assembly game_assembly = typeof(Simulation_Master).Assembly;
		static readonly Assembly engine_assembly = typeof(GameObject).Assembly;

		readonly Data data;
		readonly List<GameObject> built = new List<GameObject>();
		readonly List<GameObject> existing = new List<GameObject>();
		readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
		readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		readonly List<(Component, JToken)> pending = new List<(Component, JToken)>();
		readonly Queue<(Component, int)> to_wire = new Queue<(Component, int)>();
		readonly HashSet<Component> wired = new HashSet<Component>(ReferenceEqualityComparer.Instance);
		readonly JsonSerializer serializer;
		GameObject scene_prefab_root;
		Component context;

		readonly HashSet<string> elsewhere = new HashSet<string>();

		/// <summary>scene: the scene being built; components that only other scenes carry are left unlinked.</summary>
		public Wiring(Data data, string scene)
		{
			this.data = data;
			var here = new HashSet<string>();
			// "persistent" counts as part of main_menu only. Types seen in any other scene go to
			// elsewhere, so Resolve leaves such singletons null instead of creating one.
			foreach (var pair in data.scenes)
				foreach (JToken c in pair.Value.SelectTokens("..c[*]"))
					if (pair.Key == scene || (pair.Key == "persistent" && scene == "main_menu")) here.Add((string)c);
					else elsewhere.Add((string)c);
			// A type present here and in another scene is not treated as elsewhere.
			elsewhere.ExceptWith(here);
			// Replace makes lists from JSON overwrite existing ones instead of appending to them.
			serializer = JsonSerializer.Create(new JsonSerializerSettings
			{
				ContractResolver = new FieldResolver(),
				Converters = { new ObjectReferenceConverter(this) },
				ObjectCreationHandling = ObjectCreationHandling.Replace,
			});
		}

		public static Type FindType(string name)
		{
			if (types == null)
			{
				types = new Dictionary<string, Type>();
				foreach (Assembly asm in new[] { game_assembly, engine_assembly })
					foreach (Type t in asm.GetTypes())
					{
						if (!t.IsPublic && !t.IsNestedPublic) continue;
						// TryAdd keeps the first type, and the game assembly is scanned first, so
						// a game type shadows an engine type with the same short name.
						types.TryAdd(t.FullName.Replace('+', '.'), t);
						types.TryAdd(t.Name, t);
					}
			}
			types.TryGetValue(name, out Type found);
			return found;
		}

		/// <summary>A root object of the scene table: its components get values and wiring.</summary>
		public void AddSceneObject(GameObject go)
		{
			built.Add(go);
			foreach (Transform t in Descendants(go.transform)) named.TryAdd(t.gameObject.name, t.gameObject);
		}

		public void AddNames(GameObject go)
		{
			foreach (Transform t in Descendants(go.transform)) named.TryAdd(t.gameObject.name, t.gameObject);
		}

		/// <summary>A persistent root kept from the last scene: found by name and type, left as it is.</summary>
		public void AddExisting(GameObject go)
		{
			existing.Add(go);
			foreach (Transform t in Descendants(go.transform)) named.TryAdd(t.gameObject.name, t.gameObject);
		}

		public GameObject Named(string name) => named.TryGetValue(name, out GameObject go) ? go : null;

		// ---------- building objects from specs ----------

		public GameObject Build(JObject spec, Transform parent)
		{
			int repeat = (int?)spec["repeat"] ?? 1;
			GameObject first = null;
			for (int i = 0; i < repeat; i++)
			{
				JObject s = spec;
				if (spec["repeat"] != null)
					s = JObject.Parse(spec.ToString().Replace("\"{i}\"", i.ToString()).Replace("{i}", i.ToString()));
				GameObject go = BuildOne(s, parent);
				first ??= go;
			}
			return first;
		}

		GameObject BuildOne(JObject spec, Transform parent)
		{
			string name = (string)spec["name"];
			List<string> comps = spec["c"]?.ToObject<List<string>>() ?? new List<string>();
			// A child of a RectTransform gets one too, as UI objects do in the editor.
			bool rect = comps.Contains("RectTransform") || (parent != null && parent is RectTransform);
			GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			if (spec["active"] != null && !(bool)spec["active"]) go.SetActive(false);
			if (spec["tag"] != null) go.tag = (string)spec["tag"];
			if (spec["scale"] != null) { float k = (float)spec["scale"]; go.transform.localScale = new Vector3(k, k, k); }
			foreach (string c in comps)
			{
				if (c == "RectTransform") continue;
				Type t = FindType(c);
				if (t == null) { Debug.LogError("host: no component type " + c); continue; }
				go.AddComponent(t);
			}
			if (spec["layer"] != null) go.layer = (int)spec["layer"];
			if (spec["text"] != null) (go.GetComponent<TMPro.TextMeshProUGUI>() ?? go.AddComponent<TMPro.TextMeshProUGUI>()).text = (string)spec["text"];
			if (spec["off"] != null)
				foreach (string c in spec["off"].ToObject<List<string>>())
					if (go.GetComponent(FindType(c)) is Behaviour b) b.enabled = false;
			if (spec["children"] is JArray kids)
				foreach (JObject k in kids) Build(k, go.transform);
			if (spec["v"] is JObject values)
				foreach (var pair in values)
				{
					Component c = go.GetComponent(FindType(pair.Key));
					// Deferred so a value may name an object that is built later.
					if (c != null) pending.Add((c, pair.Value));
				}
			return go;
		}

		/// <summary>Values of the specs, put on once every object they may name exists.</summary>
		void ApplyPending()
		{
			// Copied and cleared first, because Populate can build a prefab, and Prefab saves and
			// restores pending around it.
			var list = pending.ToArray();
			pending.Clear();
			foreach (var (c, v) in list) Populate(c, v);
		}

		public void Populate(object target, JToken values)
		{
			// The converter resolves names relative to context. It is restored in finally because
			// Populate nests through Reference and Prefab.
			Component previous = context;
			if (target is Component c) context = c;
			try
			{
				if (values is JArray array)
				{
					// A top-level array fills the first array or list field, base class first.
					// Without such a field it is ignored.
					FieldInfo f = SerializedFields(target.GetType()).FirstOrDefault(x => x.FieldType.IsArray || IsList(x.FieldType));
					if (f != null) f.SetValue(target, array.ToObject(f.FieldType, serializer));
				}
				else
				{
					using JsonReader reader = values.CreateReader();
					serializer.Populate(reader, target);
				}
			}
			finally { context = previous; }
		}

		// ---------- the editor's serialization rules ----------

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;

		static bool IsObjectType(Type t) => typeof(Object).IsAssignableFrom(t);

		static bool IsSerializableClass(Type t) =>
			t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && !IsObjectType(t) && t != typeof(string) && !t.IsArray;

		static bool CanSerialize(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && CanSerializeElement(t.GetElementType());
			if (IsList(t)) return CanSerializeElement(t.GetGenericArguments()[0]);
			return CanSerializeElement(t);
		}

		/// <summary>
		/// Engine structs such as Vector3 count without [Serializable].
		/// </summary>
		static bool CanSerializeElement(Type t) =>
			t.IsPrimitive || t.IsEnum || t == typeof(string) || IsObjectType(t) || IsSerializableClass(t) || (t.IsValueType && (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == engine_assembly));

		public static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			var stack = new List<Type>();
			// Base-most type first, so inherited fields come before declared ones. Engine base
			// classes are not walked.
			for (; t != null && t != typeof(object) && t.Assembly != engine_assembly; t = t.BaseType) stack.Insert(0, t);
			foreach (Type k in stack)
				foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsDefined(typeof(CompilerGeneratedAttribute))
						&& (f.IsPublic || f.IsDefined(typeof(SerializeField))) && CanSerialize(f.FieldType))
						yield return f;
		}

		/// <summary>Unity's deserializer leaves no serialized string, array, list or [Serializable] class null.</summary>
		static void Normalize(object obj, int depth)
		{
			// The depth cap stops a class that holds its own type from creating instances without
			// end.
			if (obj == null || depth > 7) return;
			foreach (FieldInfo f in SerializedFields(obj.GetType()))
			{
				Type t = f.FieldType;
				object v = f.GetValue(obj);
				if (t == typeof(string)) { if (v == null) f.SetValue(obj, ""); }
				else if (IsSerializableClass(t))
				{
					// New runs a parameterless constructor if there is one, even a private one.
					// Otherwise field initializers do not run.
					if (v == null) { v = New(t); f.SetValue(obj, v); }
					Normalize(v, depth + 1);
				}
				else if (t.IsArray || IsList(t))
				{
					Type e = ElementType(t);
					if (v == null) { v = t.IsArray ? Array.CreateInstance(e, 0) : Activator.CreateInstance(t); f.SetValue(obj, v); }
					if (IsSerializableClass(e))
					{
						IList list = (IList)v;
						for (int i = 0; i < list.Count; i++)
						{
							if (list[i] == null) list[i] = New(e);
							Normalize(list[i], depth + 1);
						}
					}
					else if (e == typeof(string))
					{
						IList list = (IList)v;
						for (int i = 0; i < list.Count; i++) list[i] ??= "";
					}
				}
			}
		}

		static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true)
				: RuntimeHelpers.GetUninitializedObject(t);
		}

		// ---------- wiring ----------

		/// <summary>Applies data/&lt;Component&gt;.json to each component, then wires every built object's components.</summary>
		public void Finish()
		{
			// Spec values are applied first and per-type files second, so a per-type file
			// overwrites the same field. Wiring then fills only references that are still null.
			ApplyPending();
			foreach (GameObject go in built.ToArray())
				foreach (Transform t in Descendants(go.transform))
					foreach (Component c in t.gameObject.GetComponents<Component>())
						if (c != null && data.values.TryGetValue(c.GetType().Name, out JToken v) && v is JObject) Populate(c, v);
			foreach (GameObject go in built.ToArray())
				foreach (Transform t in Descendants(go.transform))
					Queue(t.gameObject, 0);
			// Create and AddNeeds enqueue more components while this loop runs; the depth limit in
			// Create ends the chain.
			while (to_wire.Count > 0)
			{
				var (c, depth) = to_wire.Dequeue();
				if (c == null) continue;
				Normalize(c, 0);
				Wire(c, c, c.GetType(), depth, 0);
			}
		}

		void Queue(GameObject go, int depth)
		{
			foreach (Component c in go.GetComponents<Component>())
				if (c != null && c.GetType().Assembly == game_assembly && wired.Add(c)) to_wire.Enqueue((c, depth));
		}

		void Wire(Component owner, object container, Type type, int depth, int nesting)
		{
			if (nesting > 5) return;
			foreach (FieldInfo f in SerializedFields(type))
			{
				Type ft = f.FieldType;
				string key = type.Name + "." + f.Name;
				object v = f.GetValue(container);
				if (IsObjectType(ft))
				{
					// A reference set from JSON is kept; Unity's null test also treats a destroyed
					// object as unset.
					if ((Object)v == null) f.SetValue(container, v = Resolve(owner, key, f.Name, ft, depth));
					AddNeeds(key, v as Object);
				}
				else if ((ft.IsArray || IsList(ft)) && IsObjectType(ElementType(ft)))
				{
					Type e = ElementType(ft);
					IList list = (IList)v;
					// Only a null or empty list takes names from a fields rule.
					if ((list == null || list.Count == 0) && Rule(data.fields, key) is JArray names)
					{
						context = owner;
						f.SetValue(container, list = (IList)names.ToObject(ft, serializer));
					}
					if (list == null) continue;
					for (int i = 0; i < list.Count; i++)
					{
						// Entry 2 of Ship.slots resolves under the key Ship.slots_2 and the name
						// slots_2.
						if ((Object)list[i] == null) list[i] = Resolve(owner, key + "_" + i, f.Name + "_" + i, e, depth);
						AddNeeds(key, list[i] as Object);
					}
				}
				else if (IsSerializableClass(ft)) Wire(owner, v, ft, depth, nesting + 1);
				else if ((ft.IsArray || IsList(ft)) && IsSerializableClass(ElementType(ft)) && v is IList items)
					foreach (object item in items) if (item != null) Wire(owner, item, item.GetType(), depth, nesting + 1);
			}
		}

		void AddNeeds(string key, Object target)
		{
			// The needs table lists the components a referenced object must carry. One already
			// anywhere beneath it, inactive included, is enough.
			if (target == null || Rule(data.needs, key) is not JArray list) return;
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			foreach (string name in list.ToObject<List<string>>())
			{
				Type t = FindType(name);
				if (t != null && go.GetComponentInChildren(t, true) == null) go.AddComponent(t);
			}
			Queue(go, 2);
		}

		Object Resolve(Component owner, string key, string name, Type type, int depth)
		{
			// A non-array rule overrides every lookup; array rules only serve list fields.
			if (Rule(data.fields, key) is JToken rule && rule.Type != JTokenType.Array) return FromRule(owner, rule, name, type, depth);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = Local(owner, name) ?? (named.TryGetValue(name, out GameObject n) ? n : null);
				if (go != null) return As(go, type);
				// A singleton is taken only if it is unique, first within the owner's root, then
				// across all roots. A type that only other scenes carry stays null.
				if (typeof(Component).IsAssignableFrom(type) && !typeof(Transform).IsAssignableFrom(type) && Singleton(type))
				{
					Object one = One(type, Root(owner.transform)) ?? One(type, null);
					if (one != null) return one;
					if (elsewhere.Contains(type.Name)) return null;
				}
			}
			// As a last resort a new object named after the field is made. Names containing
			// "prefab" go under a __prefabs container.
			return Create(owner, name, type, IsPrefabName(name), true, null, depth);
		}

		Object FromRule(Component owner, JToken rule, string name, Type type, int depth)
		{
			// An explicit null rule leaves the field unset.
			if (rule.Type == JTokenType.Null) return null;
			if (rule.Type == JTokenType.String)
				return Reference((string)rule, type, owner, false) ?? Create(owner, name, type, IsPrefabName(name), true, null, depth);
			JObject o = (JObject)rule;
			return Create(owner, (string)o["name"] ?? name, type, (bool?)o["prefab"] ?? IsPrefabName(name), (bool?)o["active"] ?? true,
				o["c"]?.ToObject<List<string>>(), depth);
		}

		/// <summary>A rule of a wiring table for Class.field: exact, then *.field, then a Class.prefix* entry.</summary>
		static JToken Rule(JObject table, string key)
		{
			if (table == null) return null;
			if (table[key] is JToken exact) return exact;
			// The dot is kept, so "Ship.engine" is looked up as "*.engine".
			if (table["*" + key.Substring(key.IndexOf('.'))] is JToken any) return any;
			foreach (var pair in table)
				if (pair.Key.EndsWith("*") && key.StartsWith(pair.Key.Substring(0, pair.Key.Length - 1))) return pair.Value;
			return null;
		}

		static bool Singleton(Type t) => t.Assembly == game_assembly || t == typeof(Camera) || t == typeof(AudioListener);

		static bool IsPrefabName(string name) => name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;

		Object One(Type type, Transform root)
		{
			Object found = null;
			int count = 0;
			IEnumerable<GameObject> where = root != null ? new[] { root.gameObject } : built.Concat(existing);
			foreach (GameObject go in where)
				foreach (Transform t in Descendants(go.transform))
					foreach (Component c in t.gameObject.GetComponents(type)) { found = c; count++; }
			// Zero or several matches both give null, so an ambiguous singleton is never picked.
			return count == 1 ? found : null;
		}

		static Object As(GameObject go, Type type)
		{
			if (type == typeof(GameObject)) return go;
			if (type == typeof(Transform)) return go.transform;
			if (type == typeof(RectTransform)) return go.transform as RectTransform ?? go.AddComponent<RectTransform>();
			return go.GetComponent(type) ?? go.AddComponent(type);
		}

		Object Create(Component owner, string name, Type type, bool prefab, bool active, List<string> comps, int depth)
		{
			// Other Object types, such as ScriptableObjects, get a placeholder outside the
			// hierarchy.
			if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return Placeholder(type, name);
			Transform parent = prefab ? PrefabRoot(owner) : owner.transform;
			// The under table moves a new non-prefab object below a named object instead of the
			// owner.
			if (!prefab && Rule(data.under, owner.GetType().Name + "." + name) is JToken under && Named((string)under) is GameObject u) parent = u.transform;
			GameObject go = parent is RectTransform || owner.transform is RectTransform || type == typeof(RectTransform) ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
			go.transform.SetParent(parent, false);
			if (!active) go.SetActive(false);
			if (typeof(Component).IsAssignableFrom(type) && !typeof(Transform).IsAssignableFrom(type)) go.AddComponent(type);
			if (comps != null)
				foreach (string c in comps)
				{
					Type t = FindType(c);
					if (t != null && go.GetComponent(t) == null) go.AddComponent(t);
				}
			// Objects made while wiring a depth-3 component are not queued, which bounds the
			// chain.
			if (depth < 4) Queue(go, depth + 1);
			return As(go, type);
		}

		Object Placeholder(Type type, string name)
		{
			Object o;
			if (typeof(ScriptableObject).IsAssignableFrom(type)) o = ScriptableObject.CreateInstance(type);
			else
			{
				ConstructorInfo ctor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.OrderBy(c => c.GetParameters().Length).First();
				// The constructor with the fewest parameters is used: int parameters get 1, other
				// value types their default, and references null.
				o = (Object)ctor.Invoke(ctor.GetParameters().Select(p => p.ParameterType == typeof(int) ? 1
					: p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
			}
			o.name = name;
			if (data.values.TryGetValue(type.Name, out JToken v)) Populate(o, v);
			Normalize(o, 0);
			return o;
		}

		Transform PrefabRoot(Component owner)
		{
			Transform root = owner.transform.root;
			// A root already named __prefabs is a prefab container itself.
			if (root.gameObject.name == "__prefabs") return root;
			if (root.GetComponent<PersistenceBetweenScenes>() != null)
			{
				Transform p = root.Find("__prefabs");
				if (p == null)
				{
					GameObject h = new GameObject("__prefabs");
					h.transform.SetParent(root, false);
					h.SetActive(false);
					p = h.transform;
				}
				return p;
			}
			if (scene_prefab_root == null)
			{
				scene_prefab_root = new GameObject("__prefabs");
				// Inactive, so behaviours on template objects do not run.
				scene_prefab_root.SetActive(false);
			}
			return scene_prefab_root.transform;
		}

		/// <summary>A name in data: an object of the owner's hierarchy, a prefab of prefabs.json, a scene object, or art.</summary>
		public Object Reference(string name, Type type, Component owner, bool must = true)
		{
			// "Parent/Child": the child of that name under the named object (for names used more than once, e.g. "Content").
			int slash = name.IndexOf('/');
			// When the parent or child is not found, lookup falls back to the whole name.
			if (slash > 0 && Reference(name.Substring(0, slash), typeof(GameObject), owner, must) is GameObject top)
			{
				GameObject child = FindNamed(top.transform, name.Substring(slash + 1));
				if (child != null) return As(child, type);
			}
			// The owner's hierarchy comes first, then prefabs.json (built on first use), then
			// scene names.
			GameObject go = (owner != null ? Local(owner, name) : null) ?? Prefab(name, owner)
				?? (named.TryGetValue(name, out GameObject n) ? n : null);
			if (go != null) return As(go, type);
			if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return Placeholder(type, name);
			if (must) Debug.LogError("host: data names unknown object " + name);
			return null;
		}

		GameObject Prefab(string name, Component owner)
		{
			if (prefabs.TryGetValue(name, out GameObject p) && p != null) return p;
			if (data.prefabs?[name] is not JObject spec) return null;
			JObject s = (JObject)spec.DeepClone();
			s["name"] = name;
			// Saved and cleared so building the prefab applies only its own values. Outer values
			// are restored to run at their usual time.
			var outer = pending.ToArray();
			pending.Clear();
			// Without an owner, the first scene object decides the prefab container, so one must
			// have been added.
			GameObject go = Build(s, PrefabRoot(owner ?? built[0].transform));
			prefabs[name] = go;
			ApplyPending();
			pending.AddRange(outer);
			foreach (Transform t in Descendants(go.transform))
			{
				foreach (Component c in t.gameObject.GetComponents<Component>())
					if (c != null && data.values.TryGetValue(c.GetType().Name, out JToken v) && v is JObject && c.GetType().Assembly == game_assembly) Populate(c, v);
				Queue(t.gameObject, 1);
			}
			return go;
		}

		/// <summary>An object of that name under the owner, or anywhere in the owner's prefab.</summary>
		static GameObject Local(Component owner, string name)
		{
			GameObject go = FindNamed(owner.transform, name);
			if (go != null) return go;
			Transform root = Root(owner.transform);
			// Only inside a prefab is the whole root searched; a scene object searches only below
			// the owner.
			return root.parent != null ? FindNamed(root, name) : null;
		}

		/// <summary>The scene root above t, or the prefab root when t is inside a prefab.</summary>
		public static Transform Root(Transform t)
		{
			while (t.parent != null && t.parent.gameObject.name != "__prefabs") t = t.parent;
			return t;
		}

		public static GameObject FindNamed(Transform root, string name)
		{
			foreach (Transform t in Descendants(root))
				if (t.gameObject.name == name) return t.gameObject;
			return null;
		}

		/// <summary>root and everything under it, inactive included, prefab containers left out.</summary>
		public static IEnumerable<Transform> Descendants(Transform root)
		{
			yield return root;
			for (int i = 0; i < root.childCount; i++)
			{
				Transform c = root.GetChild(i);
				// Skipped so that templates are neither found by name nor counted by One.
				if (c.gameObject.name == "__prefabs") continue;
				foreach (Transform t in Descendants(c)) yield return t;
			}
		}

		// ---------- JSON: fields by name, references by object name ----------

		class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				// Game types follow Unity's field rules; engine types such as Vector3 use
				// Json.NET's defaults.
				if (objectType.Assembly == game_assembly) return SerializedFields(objectType).Cast<MemberInfo>().ToList();
				return base.GetSerializableMembers(objectType);
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				// Lets private [SerializeField] fields be read and written.
				if (member is FieldInfo) { p.Readable = true; p.Writable = true; }
				return p;
			}
		}

		class ObjectReferenceConverter : JsonConverter
		{
			readonly Wiring wiring;
			public ObjectReferenceConverter(Wiring wiring) { this.wiring = wiring; }
			public override bool CanConvert(Type objectType) => IsObjectType(objectType);
			public override bool CanWrite => false;
			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				if (reader.TokenType == JsonToken.Null) return null;
				if (reader.TokenType == JsonToken.String) return wiring.Reference((string)reader.Value, objectType, wiring.context);
				// An object literal fills an existing instance in place. With no instance it falls
				// through to the exception.
				if (reader.TokenType == JsonToken.StartObject && existingValue != null)
				{
					serializer.Populate(reader, existingValue);
					return existingValue;
				}
				throw new JsonSerializationException("object reference expected for " + objectType.Name);
			}
		}
	}
}
