// The scenes main_menu and main_game, built from the game's own classes as data/scenes.json lists them:
// each object with its name, parent and components, in the order their Awake and Start must run.
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		static Data data;
		static GameObject persistent_root;

		public static Data Data => data ??= new Data(Data.Locate());

		public static GameObject PersistentRoot => persistent_root;

		/// <summary>
		/// Builds a scene. The "persistent" objects (the networking object with the settings and save
		/// manager, kept by PersistenceBetweenScenes) belong to main_menu; another scene builds them
		/// only when none was kept, as when a test starts there.
		/// </summary>
		public static void Build(string scene)
		{
			Wiring wiring = new Wiring(Data, scene);
			if (Data.scenes[scene] == null) { Debug.LogError("host: no scene " + scene); return; }
			if (scene == "main_menu" || persistent_root == null)
			{
				foreach (JObject spec in (JArray)Data.scenes["persistent"])
				{
					GameObject go = wiring.Build(spec, null);
					wiring.AddSceneObject(go);
					persistent_root = go;
				}
			}
			else wiring.AddExisting(persistent_root);

			foreach (JObject spec in (JArray)Data.scenes[scene])
			{
				string parent = (string)spec["parent"];
				GameObject p = parent != null ? wiring.Named(parent) : null;
				if (parent != null && p == null) Debug.LogError("host: scene " + scene + " has no parent " + parent);
				GameObject go = wiring.Build(spec, p != null ? p.transform : null);
				if (p == null) wiring.AddSceneObject(go);
				else wiring.AddNames(go);
			}
			wiring.Finish();
		}
	}
}
