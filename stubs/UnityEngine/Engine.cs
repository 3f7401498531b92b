// Stand-in for Unity's engine (UnityEngine): the player loop and the surface the start program and tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly List<Behaviour> animated = new List<Behaviour>();
		internal static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static List<Action> nextFrame = new List<Action>();
		// While the scene is being built, Awake/OnEnable wait: FillScene or the first Step runs them.
		internal static bool loading = true;
		public static bool quitRequested;

		internal class Invocation { public MonoBehaviour mb; public string method; public double at; public float repeat; }

		// ---- the surface ----
		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
			PlayerPrefs.Flush();
		}

		public static void NextFrame(Action a) => nextFrame.Add(a);

		// Makes go a prefab: kept inactive (no messages, not found, no physics) while Instantiate gives active copies.
		public static GameObject MakePrefab(GameObject go)
		{
			go.prefab = true;
			go.SetActive(false);
			return go;
		}

		// Every component of that type on any object, inactive ones included, prefabs too unless left out.
		public static List<Component> AllComponents(Type type, bool prefabs = true)
		{
			var list = new List<Component>();
			foreach (var go in objects.ToArray())
				foreach (var c in go.comps)
					if (type.IsInstanceOfType(c) && !c.destroyed && (prefabs || !InPrefab(go))) list.Add(c);
			return list;
		}

		static bool InPrefab(GameObject go)
		{
			for (var t = go._transform; t != null; t = t._parent)
				if (t.go.prefab) return true;
			return false;
		}

		public static void SetMouse(Vector3 screenPos) => Input.mouse = screenPos;
		public static void MouseDown() => Input.pendDown = true;
		public static void MouseUp() => Input.pendUp = true;
		public static void PressKey(KeyCode k) => Input.pendKeys.Add(k);

		public static void Pause(bool paused)
		{
			foreach (var mb in behaviours.ToArray())
				if (mb.awoken && !mb.destroyed && mb.go.activeInHierarchy) Message(mb, "OnApplicationPause", paused);
		}

		// Unloads the scene as Unity does (OnDisable, OnDestroy), then resets the engine.
		public static void Clear()
		{
			foreach (var go in objects.ToArray())
				if (!go.destroyed && go._transform._parent == null) DestroyNow(go);
			foreach (var go in objects)
			{
				go.destroyed = true;
				foreach (var c in go.comps) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); colliders.Clear(); cameras.Clear(); animated.Clear();
			destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); nextFrame.Clear();
			Physics.touching.Clear();
			loading = true;
			quitRequested = false;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Flush();
			PlayerPrefs.Unload();
			Application.Reset();
			Random.seed = 0;
		}

		// ---- the frame ----
		static void Frame()
		{
			if (loading) EndLoading();
			Time.Advance();
			Input.BeginFrame();
			var actions = nextFrame;
			nextFrame = new List<Action>();
			foreach (var a in actions)
			{
				try { a(); }
				catch (Exception ex) { Debug.LogException(ex); }
			}
			for (int pass = 0; pass < 10; pass++)
			{
				var pending = behaviours.FindAll(mb => mb.awoken && !mb.started && Runs(mb));
				if (pending.Count == 0) break;
				foreach (var mb in pending)
					if (!mb.started && Runs(mb)) { mb.started = true; Message(mb, "Start"); }
			}
			foreach (var mb in behaviours.ToArray())
				if (mb.started && Runs(mb)) Message(mb, "Update");
			RunCoroutines(false);
			foreach (var a in animated.ToArray())
				if (!a.destroyed && a.enabled && a.go.activeInHierarchy) ((IAnimated)a).Animate(Time.deltaTime);
			foreach (var mb in behaviours.ToArray())
				if (mb.started && Runs(mb)) Message(mb, "LateUpdate");
			RunInvokes();
			// Trigger contacts are handled here, after LateUpdate and the invokes, whereas Unity
			// handles them in its fixed physics step, which comes before Update.
			Physics.Triggers();
			RunCoroutines(true);
			for (int pass = 0; pass < 10 && destroyQueue.Count > 0; pass++)
			{
				var due = destroyQueue.FindAll(d => d.at <= Time.timeD + 1e-6);
				if (due.Count == 0) break;
				destroyQueue.RemoveAll(d => d.at <= Time.timeD + 1e-6);
				foreach (var d in due) DestroyNow(d.obj);
			}
			Input.EndFrame();
		}

		static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.go.activeInHierarchy;

		internal static void EndLoading()
		{
			loading = false;
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var c in go.comps.ToArray())
						if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed && go.activeInHierarchy) Awaken(mb);
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour mb) behaviours.Add(mb);
			else if (c is Collider col) colliders.Add(col);
			else if (c is Camera cam) cameras.Add(cam);
			else if (c is IAnimated) animated.Add((Behaviour)c);
		}

		static void Unregister(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				behaviours.Remove(mb);
				StopCoroutines(mb, null, null);
				invokes.RemoveAll(i => ReferenceEquals(i.mb, mb));
			}
			else if (c is Collider col) colliders.Remove(col);
			else if (c is Camera cam) cameras.Remove(cam);
			else if (c is IAnimated) animated.Remove((Behaviour)c);
		}

		internal static void Awaken(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Message(mb, "Awake");
			if (Runs(mb)) Message(mb, "OnEnable");
		}

		internal static List<GameObject> Subtree(GameObject g)
		{
			var list = new List<GameObject> { g };
			for (int i = 0; i < list.Count; i++)
				foreach (var ch in list[i]._transform.children) list.Add(ch.go);
			return list;
		}

		// Runs change (SetActive, a new parent) and sends Awake/OnEnable/OnDisable where activeInHierarchy flipped.
		internal static void ChangeActivation(GameObject g, Action change)
		{
			var nodes = Subtree(g);
			var before = nodes.ConvertAll(n => n.activeInHierarchy);
			change();
			for (int i = 0; i < nodes.Count; i++)
			{
				bool now = nodes[i].activeInHierarchy;
				if (now == before[i]) continue;
				foreach (var c in nodes[i].comps.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed || nodes[i].activeInHierarchy != now) continue;
					if (now)
					{
						if (loading) continue;
						if (!mb.awoken) Awaken(mb);
						else if (mb.enabled) Message(mb, "OnEnable");
					}
					else
					{
						if (mb.awoken && mb.enabled) Message(mb, "OnDisable");
						StopCoroutines(mb, null, null);
					}
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			if (obj is GameObject g)
			{
				var nodes = Subtree(g);
				if (g.activeInHierarchy)
					foreach (var n in nodes)
						foreach (var c in n.comps.ToArray())
							if (c is MonoBehaviour mb && mb.awoken && mb.enabled && !mb.destroyed) Message(mb, "OnDisable");
				foreach (var n in nodes)
					foreach (var c in n.comps.ToArray())
						if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Message(mb, "OnDestroy");
				g._transform._parent?.children.Remove(g._transform);
				g._transform._parent = null;
				foreach (var n in nodes)
				{
					n.destroyed = true;
					objects.Remove(n);
					foreach (var c in n.comps) { c.destroyed = true; Unregister(c); }
				}
			}
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component comp)
			{
				if (comp is MonoBehaviour mb && mb.awoken)
				{
					if (Runs(mb)) Message(mb, "OnDisable");
					Message(mb, "OnDestroy");
				}
				comp.go.comps.Remove(comp);
				comp.destroyed = true;
				Unregister(comp);
			}
			else obj.destroyed = true;
		}

		// ---- messages by reflection ----
		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Most derived method of that name (any access) with argCount parameters (-1: any), below MonoBehaviour.
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			if (methodCache.TryGetValue((type, name, argCount), out var found)) return found;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (var m in t.GetMethods(Declared))
					if (m.Name == name && !m.IsGenericMethodDefinition && (argCount < 0 || m.GetParameters().Length == argCount)) { found = m; break; }
				if (found != null) break;
			}
			methodCache[(type, name, argCount)] = found;
			return found;
		}

		internal static void Message(MonoBehaviour mb, string name, params object[] args)
		{
			var m = FindMethod(mb.GetType(), name, args.Length);
			if (m != null) Invoke(mb, m, args, true);
		}

		// Calls a game method; an exception is logged (LogType.Exception) and the loop goes on, as in Unity.
		internal static object Invoke(Component target, MethodInfo m, object[] args, bool startCoroutine)
		{
			try
			{
				var r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (startCoroutine && r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, m.Name);
				return r;
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
				return null;
			}
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue)
		{
			foreach (var c in go.comps.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				var t = mb.GetType();
				// A component without the method is skipped silently. Unity's SendMessage requires
				// a receiver by default and logs an error when no component takes the message.
				var m = hasValue ? FindMethod(t, name, 1) ?? FindMethod(t, name, 0) : FindMethod(t, name, 0) ?? FindMethod(t, name, 1);
				if (m == null) continue;
				var ps = m.GetParameters();
				var args = new object[ps.Length];
				if (ps.Length == 1)
				{
					var pt = ps[0].ParameterType;
					if (value == null || pt.IsInstanceOfType(value)) args[0] = value;
					else if (value is IConvertible && pt.IsPrimitive) args[0] = Convert.ChangeType(value, pt);
					else continue;
				}
				Invoke(mb, m, args, true);
			}
		}

		// ---- animation ----
		// Animation and Animator run their clips after Update, while enabled and active.
		internal interface IAnimated { void Animate(float dt); }

		// A clip `time` seconds in runs dt on: the functions of the events it passes are sent to go; false once it
		// has ended (a clip that loops starts over). A clip of no length is a placeholder that runs on.
		internal static bool RunClip(GameObject go, ref float time, float dt, float length, bool loop, List<(float at, string function)> events)
		{
			if (length <= 0) return true;
			for (float to = time + dt; ; to -= length, time = 0)
			{
				bool end = to >= length;
				foreach (var e in events)
					if (e.at >= time && (e.at < to || end && e.at <= length)) go.SendMessage(e.function);
				if (!end) { time = to; return true; }
				if (!loop) return false;
			}
		}

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			if (typeCache.TryGetValue(name, out var t)) return t;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (var c in types)
					if (c != null && (c.FullName == name || c.Name == name) && typeof(Component).IsAssignableFrom(c)) { t = c; break; }
				if (t != null) break;
			}
			if (t != null) typeCache[name] = t;
			return t;
		}

		// ---- coroutines and invokes ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb, routine = routine, methodName = name };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			if (co.done) return;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception ex) { Debug.LogException(ex); more = false; }
			if (co.done) return;
			if (!more) { Finish(co); return; }
			co.resumeAt = -1;
			co.endOfFrame = false;
			co.waitingOn = null;
			co.yieldFrame = Time.frameCount;
			switch (co.routine.Current)
			{
				case WaitForSeconds w: co.resumeAt = Time.timeD + w.seconds; break;
				case WaitForEndOfFrame _: co.endOfFrame = true; break;
				case Coroutine c: Wait(co, c); break;
				case IEnumerator e: Wait(co, StartCoroutine(co.owner, e, null)); break;
			}
		}

		static void Wait(Coroutine co, Coroutine on)
		{
			if (on == null || on.done) return;
			co.waitingOn = on;
			(on.waiters ??= new List<Coroutine>()).Add(co);
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
			if (co.waiters == null) return;
			foreach (var w in co.waiters)
				if (w.waitingOn == co && !w.done) { w.waitingOn = null; Advance(w); }
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done || co.waitingOn != null || co.endOfFrame != endOfFrame) continue;
				if (!endOfFrame && (co.yieldFrame >= Time.frameCount || co.resumeAt > Time.timeD + 1e-6)) continue;
				Advance(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour mb, string name, IEnumerator routine)
		{
			foreach (var co in coroutines.ToArray())
				if (ReferenceEquals(co.owner, mb) && (name == null || co.methodName == name) && (routine == null || co.routine == routine))
				{
					co.done = true;
					coroutines.Remove(co);
				}
		}

		static void RunInvokes()
		{
			foreach (var inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv) || inv.at > Time.timeD + 1e-6) continue;
				if (inv.repeat > 0) inv.at += inv.repeat;
				else invokes.Remove(inv);
				var m = FindMethod(inv.mb.GetType(), inv.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.method + " couldn't be called.");
				else Invoke(inv.mb, m, new object[0], true);
			}
		}
	}
}
