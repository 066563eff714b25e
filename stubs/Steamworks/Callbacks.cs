// Stand-in for Steamworks.NET's Callback<T>, CallResult<T> and its callback dispatcher; Steam is not available here.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	/// <summary>
	/// Holds every Callback&lt;T&gt; and pending CallResult&lt;T&gt;. Events are queued by Post/PostResult
	/// (from any thread) and handed out by SteamAPI.RunCallbacks (user side) or GameServer.RunCallbacks
	/// (game-server side), as the real client does on the next pump.
	/// </summary>
	public static class CallbackDispatcher
	{
		private static readonly object gate = new object();
		private static readonly List<object> user_callbacks = new List<object>();
		private static readonly List<object> server_callbacks = new List<object>();
		private static readonly Dictionary<ulong, object> pending_call_results = new Dictionary<ulong, object>();
		private static readonly Queue<Action> user_queue = new Queue<Action>();
		private static readonly Queue<Action> server_queue = new Queue<Action>();
		private static ulong next_call = 1;

		internal static SteamAPICall_t NewCall()
		{
			lock (gate) { return new SteamAPICall_t(next_call++); }
		}

		/// <summary>Queues a callback for the user side (gameServer false) or the game-server side.</summary>
		public static void Post<T>(T value, bool gameServer = false)
		{
			lock (gate) { (gameServer ? server_queue : user_queue).Enqueue(() => Dispatch(value, gameServer)); }
		}

		/// <summary>Queues the result of an API call: it goes to the CallResult set on that call, and to the Callback listeners of T.</summary>
		public static void PostResult<T>(SteamAPICall_t call, T value, bool gameServer = false)
		{
			lock (gate) {
				(gameServer ? server_queue : user_queue).Enqueue(() => {
					DispatchResult(call, value);
					Dispatch(value, gameServer);
				});
			}
		}

		/// <summary>Hands a callback at once to every Callback&lt;T&gt; registered on that side.</summary>
		public static void Dispatch<T>(T value, bool gameServer = false)
		{
			List<Callback<T>> targets = new List<Callback<T>>();
			lock (gate) {
				List<object> list = gameServer ? server_callbacks : user_callbacks;
				for (int i = list.Count - 1; i >= 0; i--) {
					if (list[i] is Callback<T> cb) {
						if (IsDeadTarget(cb.func)) { list.RemoveAt(i); continue; }
						targets.Insert(0, cb);
					}
				}
			}
			foreach (Callback<T> cb in targets) {
				cb.func(value);
			}
		}

		internal static void DispatchResult<T>(SteamAPICall_t call, T value)
		{
			CallResult<T> target = null;
			lock (gate) {
				if (pending_call_results.TryGetValue(call.m_SteamAPICall, out object o) && o is CallResult<T> cr) {
					pending_call_results.Remove(call.m_SteamAPICall);
					if (cr.m_hAPICall.m_SteamAPICall == call.m_SteamAPICall) {
						cr.m_hAPICall = SteamAPICall_t.Invalid;
						target = cr;
					}
				}
			}
			if (target != null && target.func != null && !IsDeadTarget(target.func)) {
				target.func(value, false);
			}
		}

		internal static void RunFrame(bool gameServer)
		{
			int count;
			Queue<Action> queue = gameServer ? server_queue : user_queue;
			lock (gate) { count = queue.Count; }
			for (int i = 0; i < count; i++) {
				Action a;
				lock (gate) {
					if (queue.Count == 0) return;
					a = queue.Dequeue();
				}
				// As Steamworks.NET does, a handler's exception is reported and the other callbacks still run.
				try { a(); } catch (Exception e) { UnityEngine.Debug.LogException(e); }
			}
		}

		internal static void Register<T>(Callback<T> cb)
		{
			lock (gate) {
				List<object> list = cb.game_server ? server_callbacks : user_callbacks;
				// A component that registers the same handler again (OnEnable after OnDisable) replaces its old registration.
				list.RemoveAll(o => o is Callback<T> old && old.func != null && cb.func != null && ReferenceEquals(old.func.Target, cb.func.Target) && old.func.Method == cb.func.Method);
				list.Add(cb);
			}
		}

		internal static void SetCallResult<T>(CallResult<T> cr, SteamAPICall_t call)
		{
			lock (gate) {
				if (cr.m_hAPICall.m_SteamAPICall != 0) pending_call_results.Remove(cr.m_hAPICall.m_SteamAPICall);
				cr.m_hAPICall = call;
				if (call.m_SteamAPICall != 0) pending_call_results[call.m_SteamAPICall] = cr;
			}
		}

		internal static void Clear(bool gameServer)
		{
			lock (gate) { (gameServer ? server_queue : user_queue).Clear(); }
		}

		private static bool IsDeadTarget(Delegate d)
		{
			// A handler on a destroyed component no longer hears anything.
			return d.Target is UnityEngine.Object o && o == null;
		}
	}

	public sealed class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		internal DispatchDelegate func;
		internal bool game_server;

		public static Callback<T> Create(DispatchDelegate func) { return new Callback<T>(func, false); }
		public static Callback<T> CreateGameServer(DispatchDelegate func) { return new Callback<T>(func, true); }

		public Callback(DispatchDelegate func, bool bGameServer = false)
		{
			this.func = func;
			game_server = bGameServer;
			CallbackDispatcher.Register(this);
		}
	}

	public sealed class CallResult<T>
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		internal APIDispatchDelegate func;
		internal SteamAPICall_t m_hAPICall = SteamAPICall_t.Invalid;

		public static CallResult<T> Create(APIDispatchDelegate func = null) { return new CallResult<T>(func); }

		public CallResult(APIDispatchDelegate func = null) { this.func = func; }

		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null) this.func = func;
			CallbackDispatcher.SetCallResult(this, hAPICall);
		}
	}
}
