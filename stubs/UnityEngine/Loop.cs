// Stand-in for the Unity engine (UnityEngine): the frame loop the host drives (EngineLoop), messages,
// invokes, coroutines, the destroy queue, Time, Input, Debug and Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class EngineLoop {
		public const float FrameTime = 0.02f;
		// Every exception a game callback threw, in order; each was also printed.
		public static readonly List<Exception> Exceptions = new List<Exception>();

		const double Eps = 1e-6;
		internal static double now;
		internal static float deltaTime, timeScale = 1f;
		internal static int frame, pendingScene = -1;
		internal static bool busy;

		sealed class Invocation {
			public MonoBehaviour target;
			public string method;
			public double due;
			public float repeat;
			public long order;
		}
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static long invokeOrder;

		// One frame: fixed step (triggers, FixedUpdate) unless time is frozen, Start, Update, the host's
		// input (a player's touch, handled as the UI handles it in Update), due invokes and coroutines,
		// LateUpdate, the destroy queue, then a scene load asked for during the frame.
		public static void Frame(Action input = null) {
			busy = true;
			try {
				frame++;
				Input.BeginFrame();
				// Every frame lasts a fixed 0.02 s before scaling, unlike Unity, where deltaTime
				// is the real time the last frame took.
				deltaTime = FrameTime * timeScale;
				now += deltaTime;
				RunStarts();
				// Physics and FixedUpdate run once per frame whenever timeScale is above 0, unlike
				// Unity, which runs them once per 0.02 s of scaled time; at timeScale 0.5, Unity
				// would run them every other frame, but this stub runs them every frame.
				if (timeScale > 0f) {
					Physics.Step();
					Broadcast("FixedUpdate");
				}
				RunStarts();
				Broadcast("Update");
				if (input != null) Guard(input);
				RunInvokes();
				RunCoroutines();
				Broadcast("LateUpdate");
				RunDestroys();
				Input.EndFrame();
				if (pendingScene >= 0) {
					int index = pendingScene;
					pendingScene = -1;
					SceneManager.Load(index);
				}
			}
			finally {
				busy = false;
			}
		}

		// Destroys every scene object at once without callbacks and clears all timers; assets and scenes stay.
		public static void Reset() {
			foreach (var go in GameObject.all.ToArray()) {
				if (go.isAsset) continue;
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
				GameObject.all.Remove(go);
			}
			Physics.Reset();
			invokes.Clear();
			coroutines.Clear();
			doomed.Clear();
			Input.Reset();
			Exceptions.Clear();
			pendingScene = -1;
			now = 0;
			deltaTime = 0f;
			timeScale = 1f;
			frame = 0;
			busy = false;
			Social.Active = null;
		}

		static List<MonoBehaviour> Behaviours() {
			var list = new List<MonoBehaviour>();
			foreach (var go in GameObject.all)
				if (go.InScene) foreach (var c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		static void RunStarts() {
			foreach (var mb in Behaviours()) {
				if (mb.started || !mb.isOn || mb.destroyed) continue;
				mb.started = true;
				Send(mb, "Start", null, false);
			}
		}

		static void Broadcast(string message) {
			foreach (var mb in Behaviours()) if (mb.started && mb.isOn && !mb.destroyed) Send(mb, message, null, false);
		}

		// Calls the named method (public or private, own or inherited) with the argument if it takes one.
		// False if there is no such method. A returned IEnumerator runs as a coroutine, as in Unity.
		internal static bool Send(object target, string name, object arg, bool withArg) {
			var m = FindMethod(target.GetType(), name, withArg);
			if (m is null) return false;
			var args = m.GetParameters().Length == 0 ? null : new[] { arg };
			try {
				var result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			catch (Exception e) {
				Report(e);
			}
			return true;
		}

		internal static MethodInfo FindMethod(Type type, string name, bool withArg) {
			var key = (type, name, withArg);
			if (methods.TryGetValue(key, out var known)) return known;
			MethodInfo best = null;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = type; t != null && best is null; t = t.BaseType) {
				foreach (var m in t.GetMethods(flags)) {
					int count = m.GetParameters().Length;
					if (m.Name != name || m.ContainsGenericParameters || count > 1) continue;
					if (count == (withArg ? 1 : 0)) { best = m; break; }
					best = best ?? m;
				}
			}
			return methods[key] = best;
		}

		internal static void Guard(Action action) {
			try { action(); }
			catch (Exception e) { Report(e); }
		}

		// Printed on one line as Unity logs it: type, message and where it was thrown.
		internal static void Report(Exception e) {
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			var site = e.TargetSite;
			Console.WriteLine(e.GetType().Name + ": " + e.Message + (site is null ? "" : " at " + site.DeclaringType?.FullName + "." + site.Name + " ()"));
			Exceptions.Add(e);
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat) {
			invokes.Add(new Invocation { target = target, method = method, due = now + time, repeat = repeat, order = ++invokeOrder });
		}

		internal static bool IsInvoking(MonoBehaviour target, string method) {
			return invokes.Exists(i => ReferenceEquals(i.target, target) && i.method == method);
		}

		static void RunInvokes() {
			var due = invokes.FindAll(i => i.due <= now + Eps);
			due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.order.CompareTo(b.order));
			foreach (var inv in due) {
				if (!invokes.Contains(inv)) continue;
				if (inv.repeat > 0f && inv.target) inv.due += inv.repeat;
				else invokes.Remove(inv);
				if (!inv.target) continue;
				if (!Send(inv.target, inv.method, null, false))
					Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (routine is null) throw new NullReferenceException("routine is null");
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner) {
			foreach (var co in coroutines) if (ReferenceEquals(co.owner, owner)) co.done = true;
		}

		static void Step(Coroutine co) {
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more) {
				co.done = true;
				return;
			}
			co.wait = co.routine.Current;
			co.yieldFrame = frame;
			if (co.wait is WaitForSeconds w) co.resumeAt = now + w.seconds;
		}

		// `yield return null` resumes next frame; WaitForSeconds when scaled time has passed.
		// A coroutine waiting on another one resumes in the frame that one ends.
		static void RunCoroutines() {
			for (bool resumed = true; resumed; ) {
				resumed = false;
				foreach (var co in coroutines.ToArray()) {
					if (co.done) continue;
					if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
					if (co.yieldFrame >= frame) continue;
					if (co.wait is WaitForSeconds && now + Eps < co.resumeAt) continue;
					if (co.wait is Coroutine inner && !inner.done) continue;
					Step(co);
					resumed = true;
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void QueueDestroy(Object obj, float t) {
			if (obj) doomed.Add((obj, now + t));
		}

		static void RunDestroys() {
			for (int pass = 0; pass < 100; pass++) {
				var due = doomed.FindAll(d => d.due <= now + Eps);
				if (due.Count == 0) return;
				doomed.RemoveAll(d => d.due <= now + Eps);
				foreach (var d in due) DestroyNow(d.obj);
			}
		}

		// OnDisable then OnDestroy (children included), after which the object equals null.
		internal static void DestroyNow(Object obj) {
			if (!obj) return;
			if (obj is GameObject go) {
				var tree = new List<GameObject>();
				Collect(go, tree);
				if (!go.isAsset) {
					foreach (var g in tree) foreach (var c in g.components.ToArray()) Disable(c as MonoBehaviour);
					foreach (var g in tree) foreach (var c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy", null, false);
				}
				go.transform.parentT?.children.Remove(go.transform);
				foreach (var g in tree) {
					g.destroyed = true;
					foreach (var c in g.components) c.destroyed = true;
					GameObject.all.Remove(g);
				}
			}
			else if (obj is Component c) {
				// Destroying a Transform does nothing here and prints nothing, unlike Unity, which
				// logs an error and keeps the Transform.
				if (c is Transform) return;
				if (c is MonoBehaviour mb && !c.go.isAsset) {
					Disable(mb);
					if (mb.awoken) Send(mb, "OnDestroy", null, false);
				}
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Disable(MonoBehaviour mb) {
			if (mb is null || !mb.isOn) return;
			mb.isOn = false;
			Send(mb, "OnDisable", null, false);
		}

		static void Collect(GameObject go, List<GameObject> tree) {
			tree.Add(go);
			foreach (var child in go.transform.children) Collect(child.gameObject, tree);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal double resumeAt;
		internal int yieldFrame;
		internal bool done;
	}

	public static class Time {
		public static float time { get { return (float)EngineLoop.now; } }
		public static float deltaTime { get { return EngineLoop.deltaTime; } }
		// Multiplies game time, Invoke delays and WaitForSeconds; 0 holds them.
		public static float timeScale {
			get { return EngineLoop.timeScale; }
			set { EngineLoop.timeScale = Math.Max(0f, value); }
		}
	}

	public enum KeyCode { Escape = 27 }

	public static class Input {
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		// Stand-in: GetKeyDown(key) is true during the next frame only.
		public static void PressKey(KeyCode key) { pressed.Add(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		internal static void BeginFrame() {
			down.Clear();
			down.UnionWith(pressed);
			pressed.Clear();
		}
		internal static void EndFrame() { down.Clear(); }
		internal static void Reset() { pressed.Clear(); down.Clear(); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
		public static void LogError(object message) { Console.WriteLine("Error: " + (message ?? "Null")); }
		/// <summary>
		/// Draws nothing here, unlike Unity, which shows the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Application {
		/// <summary>
		/// Prints the address instead of opening it in the system browser as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
	}
}
