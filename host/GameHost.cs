// Unity's part at run time: loads a scene, runs frames, and carries out a player's input lines.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Host
{
	public class GameHost
	{
		/// <summary>Length of one frame in real (unscaled) seconds.</summary>
		public float frame_seconds = 1f / 60f;

		public bool QuitRequested => Engine.quitRequested;

		/// <summary>Resets the engine and loads the scene as the player's game would start it.</summary>
		public void Start(string scene = "main_menu")
		{
			// A game run before in this process quits first: its Steam session ends (lobbies left, P2P closed), as on a game's exit.
			Steamworks.GameServer.Shutdown();
			Steamworks.SteamAPI.Shutdown();
			Engine.Reset();
			SceneManager.sceneNames = new[] { "main_menu", "main_game", "loading_screen" };
			SceneManager.sceneBuilder = Scenes.Build;
			SceneManager.LoadScene(scene);
			Frame();
		}

		public void Frame()
		{
			Engine.Frame(frame_seconds);
			Steamworks.SteamAPI.RunCallbacks();
			Steamworks.GameServer.RunCallbacks();
		}

		/// <summary>Runs game frames for that much unscaled time (the game's speed changes Time.timeScale only).</summary>
		public void Wait(float seconds)
		{
			int frames = (int)Math.Round(seconds / frame_seconds);
			for (int i = 0; i < frames && !Engine.quitRequested; i++) Frame();
		}

		/// <summary>Runs frames at real-time pace (so another host process can act meanwhile) until the texts shown
		/// under the object contain the text, or the seconds run out; false on time out.</summary>
		public bool WaitFor(string name, string text, float seconds)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			double last = 0;
			while (clock.Elapsed.TotalSeconds < seconds && !Engine.quitRequested)
			{
				// A frame lasts as long as it really took (at least frame_seconds, at most 0.1 s as Unity caps a slow frame).
				double now = clock.Elapsed.TotalSeconds;
				Engine.Frame((float)Math.Min(Math.Max(now - last, frame_seconds), 0.1));
				last = now;
				Steamworks.SteamAPI.RunCallbacks();
				Steamworks.GameServer.RunCallbacks();
				try { if (Show(name).Contains(text)) return true; } catch (HostException) { }
				int rest = (int)((last + frame_seconds - clock.Elapsed.TotalSeconds) * 1000);
				if (rest > 0) System.Threading.Thread.Sleep(rest);
			}
			return false;
		}

		/// <summary>Carries out one input line; returns what a show line printed (else "").</summary>
		public string Run(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) return "";
			string[] words = Split(line);
			try
			{
				switch (words[0])
				{
					case "click": Click(words); return "";
					case "key":
						Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
						Frame();
						return "";
					case "text": Text(words[1], string.Join(" ", words.Skip(2))); return "";
					case "hold":
						Input.SetKeyHeld((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), words.Length < 3 || bool.Parse(words[2]));
						Frame();
						return "";
					case "drag": Drag(words); return "";
					case "mousedrag": MouseDrag(words); return "";
					case "hover": Hover(words.Length > 1 ? Shown(words[1]) : null); return "";
					case "scroll":
						Input.SetMouseScrollDelta(new Vector2(0f, float.Parse(words[1], CultureInfo.InvariantCulture)));
						Frame();
						return "";
					case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); return "";
					case "waitfor": return WaitFor(words[1], words[2], words.Length > 3 ? float.Parse(words[3], CultureInfo.InvariantCulture) : 30f) ? "" : TimedOut(line);
					case "show": return Show(words[1]);
					default: Console.Error.WriteLine("host: unknown input line: " + line); return "";
				}
			}
			catch (HostException e)
			{
				Console.Error.WriteLine("host: " + e.Message + " (" + line + ")");
				return "";
			}
		}

		GameObject hovered;

		/// <summary>The pointer moves onto the object (none: off everything): OnMouseExit on the one it leaves,
		/// OnMouseEnter and OnMouseOver on the new one's components, as Unity's mouse events call them.</summary>
		void Hover(GameObject go)
		{
			if (hovered != null && hovered != go) MouseEvent(hovered, "OnMouseExit");
			if (go != null && hovered != go) MouseEvent(go, "OnMouseEnter");
			hovered = go;
			if (go != null) MouseEvent(go, "OnMouseOver");
			Frame();
		}

		static void MouseEvent(GameObject go, string name)
		{
			foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
			{
				if (m == null || !m.enabled) continue;
				try { m.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(m, null); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			}
		}

		static string TimedOut(string line) { Console.Error.WriteLine("host: timed out (" + line + ")"); return ""; }

		class HostException : Exception { public HostException(string m) : base(m) { } }

		static string[] Split(string line)
		{
			var words = new System.Collections.Generic.List<string>();
			var sb = new StringBuilder();
			bool quoted = false, any = false;
			foreach (char ch in line)
			{
				if (ch == '"') { quoted = !quoted; any = true; }
				else if (char.IsWhiteSpace(ch) && !quoted) { if (any) words.Add(sb.ToString()); sb.Clear(); any = false; }
				else { sb.Append(ch); any = true; }
			}
			if (any) words.Add(sb.ToString());
			return words.ToArray();
		}

		/// <summary>A GameObject by name, inactive ones too: the scene's roots searched first, in hierarchy order.
		/// "Outer/inner" names an object inside another (e.g. a gate of one planet's spaceport), "Outer/inner[2]" the third such.</summary>
		public static GameObject Find(string name)
		{
			int slash = name.LastIndexOf('/');
			if (slash > 0)
			{
				string inner = name.Substring(slash + 1);
				int nth = 0, bracket = inner.LastIndexOf('[');
				if (bracket > 0 && inner.EndsWith("]") && int.TryParse(inner.Substring(bracket + 1, inner.Length - bracket - 2), out nth)) inner = inner.Substring(0, bracket);
				return Wiring.Descendants(Find(name.Substring(0, slash)).transform).Where(t => t.gameObject.name == inner).Skip(nth).FirstOrDefault()?.gameObject
					?? throw new HostException("no object named " + name);
			}
			var roots = SceneManager.GetActiveScene().GetRootGameObjects().ToList();
			if (Scenes.PersistentRoot != null) roots.Insert(0, Scenes.PersistentRoot);
			foreach (GameObject root in roots)
			{
				GameObject go = Wiring.FindNamed(root.transform, name);
				if (go != null) return go;
			}
			return GameObject.Find(name) ?? throw new HostException("no object named " + name);
		}

		/// <summary>An object the player can reach: input never reaches one that is not active in the hierarchy.</summary>
		static GameObject Shown(string name)
		{
			GameObject go = Find(name);
			if (!go.activeInHierarchy && !name.Contains('/')) go = GameObject.Find(name) ?? go;
			return go.activeInHierarchy ? go : throw new HostException(name + " is not shown");
		}

		void Click(string[] words)
		{
			if (words.Length < 3) throw new HostException("click OBJECT COMPONENT.METHOD [ARG...]");
			GameObject go = Shown(words[1]);
			int dot = words[2].LastIndexOf('.');
			if (dot < 0) throw new HostException("COMPONENT.METHOD expected");
			string type_name = words[2].Substring(0, dot), member = words[2].Substring(dot + 1);
			Component target = go.GetComponents<Component>().FirstOrDefault(c => c != null && (c.GetType().Name == type_name || c.GetType().FullName == type_name))
				?? go.GetComponent(Wiring.FindType(type_name) ?? typeof(void))
				?? (Wiring.FindType(type_name) is Type child_type ? go.GetComponentInChildren(child_type) : null)
				?? throw new HostException(words[1] + " has no component " + type_name);
			string[] args = words.Skip(3).ToArray();
			Type type = target.GetType();

			MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == member && m.GetParameters().Length == args.Length);
			try
			{
				if (method != null)
				{
					ParameterInfo[] ps = method.GetParameters();
					object[] values = new object[args.Length];
					for (int i = 0; i < args.Length; i++) values[i] = Convert(args[i], ps[i].ParameterType);
					method.Invoke(target, values);
				}
				else if (args.Length == 1 && type.GetProperty(member, BindingFlags.Instance | BindingFlags.Public) is PropertyInfo p && p.CanWrite)
					p.SetValue(target, Convert(args[0], p.PropertyType));
				else if (args.Length == 1 && type.GetField(member, BindingFlags.Instance | BindingFlags.Public) is FieldInfo f)
					f.SetValue(target, Convert(args[0], f.FieldType));
				else throw new HostException(type.Name + " has no " + member + " taking " + args.Length + " argument(s)");
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			Frame();
		}

		static object Convert(string s, Type t)
		{
			if (t == typeof(string)) return s;
			if (t == typeof(GameObject)) return Shown(s);
			if (typeof(Component).IsAssignableFrom(t))
				return Shown(s).GetComponent(t) ?? throw new HostException(s + " has no " + t.Name);
			if (t.IsEnum) return Enum.Parse(t, s, true);
			if (t == typeof(bool)) return bool.Parse(s);
			return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
		}

		/// <summary>A mouse drag from the object to the screen point X Y, as the event system and the physics
		/// raycaster deliver it: begin, drag and end handlers (from the object up), and OnMouseDrag on the object.</summary>
		void Drag(string[] words)
		{
			if (words.Length < 4) throw new HostException("drag OBJECT X Y");
			GameObject go = Shown(words[1]);
			Vector3 to = new Vector3(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture), 0f);
			var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = to };
			try
			{
				Handler<UnityEngine.EventSystems.IBeginDragHandler>(go)?.OnBeginDrag(data);
				Input.SetMousePosition(to);
				Handler<UnityEngine.EventSystems.IDragHandler>(go)?.OnDrag(data);
				foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
					m.GetType().GetMethod("OnMouseDrag", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(m, null);
				Handler<UnityEngine.EventSystems.IEndDragHandler>(go)?.OnEndDrag(data);
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e);
			}
			Frame();
		}

		/// <summary>A drag on the view (no object under the pointer): the mouse button is held while the pointer moves
		/// in even steps, one a frame for ten frames, from where it is to the screen point X Y, then released.</summary>
		void MouseDrag(string[] words)
		{
			if (words.Length < 4) throw new HostException("mousedrag BUTTON X Y");
			KeyCode button = KeyCode.Mouse0 + int.Parse(words[1], CultureInfo.InvariantCulture);
			Vector3 from = Input.mousePosition;
			Vector3 to = new Vector3(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture), 0f);
			Input.SetKeyHeld(button, true);
			Frame();
			for (int i = 1; i <= 10; i++)
			{
				Input.SetMousePosition(Vector3.Lerp(from, to, i / 10f));
				Frame();
			}
			Input.SetKeyHeld(button, false);
			Frame();
		}

		static T Handler<T>(GameObject go) where T : class
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				foreach (Component c in t.gameObject.GetComponents<Component>())
					if (c is T handler && (c is not Behaviour b || b.isActiveAndEnabled)) return handler;
			return null;
		}

		void Text(string name, string text)
		{
			GameObject go = Shown(name);
			Component field = go.GetComponentInChildren<TMPro.TMP_InputField>(true)
				?? throw new HostException(name + " has no input field");
			PropertyInfo p = field.GetType().GetProperty("text");
			p.SetValue(field, text);
			TMPro.TMP_Text shown = field.GetComponentInChildren<TMPro.TMP_Text>(true);
			if (shown != null) shown.text = text;
			object end = field.GetType().GetField("onEndEdit")?.GetValue(field);
			end?.GetType().GetMethod("Invoke", new[] { typeof(string) })?.Invoke(end, new object[] { text });
			Frame();
		}

		/// <summary>The texts shown under the object, active ones only, in hierarchy order, one a line.</summary>
		public static string Show(string name)
		{
			GameObject go = Find(name);
			StringBuilder sb = new StringBuilder();
			if (!go.activeInHierarchy) return "";
			foreach (Transform t in Wiring.Descendants(go.transform))
			{
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (Component c in t.gameObject.GetComponents<Component>())
				{
					string s = c is TMPro.TMP_Text tmp && tmp.enabled ? tmp.text
						: c is UnityEngine.UI.Text txt && txt.enabled ? txt.text : null;
					if (s != null) s = s.Replace("\0", "").TrimEnd();
					if (!string.IsNullOrEmpty(s)) sb.Append(s).Append('\n');
				}
			}
			return sb.ToString();
		}
	}
}
