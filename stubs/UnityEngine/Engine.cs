// Stand-in for the Unity player loop (Engine: object registry, lifecycle messages, coroutines, Invoke timers,
// destroys, scene loads, frames), and for Unity's Time, Application and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public static bool Quit;
		public static string ResourcesFolder;

		internal static readonly List<GameObject> objects = new List<GameObject>(); // creation order, assets too
		internal static readonly List<MonoBehaviour> live = new List<MonoBehaviour>(); // awoken behaviours
		internal static List<MonoBehaviour> building; // set while a scene builder runs
		internal static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		internal static readonly List<Timer> invokes = new List<Timer>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static int tick;

		internal class Timer { public MonoBehaviour owner; public string method; public double due; }

		const int AWAKE = 0, ONENABLE = 1, START = 2, FIXED = 3, UPDATE = 4, LATE = 5, ONDISABLE = 6, ONDESTROY = 7, EOF = 8;
		static readonly string[] names = { "Awake", "OnEnable", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDisable", "OnDestroy" };

		public static void Init(string dataPath, int seed)
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.comps) c.destroyed = true;
			}
			objects.Clear(); live.Clear(); doomed.Clear(); invokes.Clear(); routines.Clear();
			building = null;
			Quit = false;
			Time.Reset();
			SceneManager.Reset();
			Resources.Reset();
			Application.dataPath = dataPath;
			PlayerPrefs.Load();
			Systems.Reset();
			Random.InitState(seed);
		}

		// The root objects of the loaded scene(s), DontDestroyOnLoad ones included, in creation order.
		public static IEnumerable<GameObject> Roots
		{
			get { return objects.Where(g => !g.destroyed && (object)g.transform.parent == null && !g.prefab).ToList(); }
		}

		// A GameObject that is an asset: out of the scene, no lifecycle; Instantiate gives a live copy.
		public static GameObject NewPrefab(string name)
		{
			return new GameObject(name) { prefab = true };
		}

		public static void Frame()
		{
			Time.frameCount++;
			// Each frame advances time by exactly one sixtieth of a second (times timeScale for
			// Time.now). Unity measures the real time each frame took instead, so frame timing
			// here is repeatable.
			Time.unscaled += 1.0 / 60;
			Time.now += Time.timeScale / 60.0;
			SceneManager.LoadPending();
			for (int k = 0; k < 10; k++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in live.ToArray())
					if (mb.running && !mb.started && !mb.destroyed) { mb.started = any = true; Call(mb, START); }
				if (!any) break;
			}
			double step = Math.Max(Time.fixedDeltaTime, 0.0001f);
			Time.inFixed = true;
			for (int n = 0; Time.fixedNow + step <= Time.now + 1e-5; n++)
			{
				// After 50 fixed steps in one frame, this stub drops the rest of the backlog by
				// snapping fixed time to frame time. Unity limits this catch-up with
				// Time.maximumDeltaTime instead.
				if (n == 50) { Time.fixedNow = Time.now; break; }
				Time.fixedNow += step;
				Pass(FIXED);
				Physics.Step();
				Resume(FIXED);
			}
			Time.inFixed = false;
			Pass(UPDATE);
			Resume(UPDATE);
			foreach (Timer t in invokes.ToArray())
				if (Time.now + 1e-5 >= t.due && invokes.Remove(t) && t.owner) Send(t.owner, t.method, null, false);
			Pass(LATE);
			Resume(EOF);
			var due = doomed.Where(d => d.Value <= Time.now + 1e-5).ToList();
			doomed.RemoveAll(d => d.Value <= Time.now + 1e-5);
			foreach (var d in due) DestroyNow(d.Key);
			objects.RemoveAll(g => g.destroyed);
			live.RemoveAll(m => m.destroyed);
		}

		static void Pass(int which)
		{
			foreach (MonoBehaviour mb in live.ToArray())
				if (mb.Messages[which] != null && mb.started && mb.running && !mb.destroyed) Call(mb, which);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			for (int i = 0; i < objects.Count; i++)
				if (!objects[i].destroyed && !objects[i].IsAsset) yield return objects[i];
		}

		internal static void Drop<T>(List<T> list, object x)
		{
			int i = list.FindIndex(e => ReferenceEquals(e, x));
			if (i >= 0) list.RemoveAt(i);
		}

		// ---- messages, found by name on public or private methods of the class and its bases
		static readonly Dictionary<Type, MethodInfo[]> lifeCache = new Dictionary<Type, MethodInfo[]>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> namedCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		internal static MethodInfo[] Named(Type t, string name)
		{
			var key = new KeyValuePair<Type, string>(t, name);
			MethodInfo[] r;
			if (namedCache.TryGetValue(key, out r)) return r;
			var l = new List<MethodInfo>();
			for (Type x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(object); x = x.BaseType)
				foreach (MethodInfo m in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition) l.Add(m);
			return namedCache[key] = l.ToArray();
		}

		internal static MethodInfo[] Messages(Type t)
		{
			MethodInfo[] r;
			if (!lifeCache.TryGetValue(t, out r))
				lifeCache[t] = r = names.Select(n => Named(t, n).FirstOrDefault(m => m.GetParameters().Length == 0)).ToArray();
			return r;
		}

		static void Call(MonoBehaviour mb, int which)
		{
			MethodInfo m = mb.Messages[which];
			if (m != null) Run(mb, m, null);
		}

		static void Run(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				if (m.Invoke(mb, args) is IEnumerator e) StartRoutine(mb, e, null);
			}
			catch (TargetInvocationException ex) { Fail(ex.InnerException ?? ex, mb.GetType().Name + "." + m.Name); }
			catch (ArgumentException ex) { Fail(ex, mb.GetType().Name + "." + m.Name); }
		}

		internal static void Fail(Exception e, string where)
		{
			string at = (e.StackTrace ?? "").Split('\n').Select(s => s.Trim()).FirstOrDefault(s => s.Length > 0);
			Debug.LogError(e.GetType().Name + ": " + e.Message + " [" + where + "] " + at);
		}

		// A message by name with one argument (a method without parameters takes it too) or none; true if received.
		internal static bool Send(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo[] ms = Named(mb.GetType(), name);
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
				{
					Run(mb, m, new[] { arg });
					return true;
				}
			}
			foreach (MethodInfo m in ms)
				if (m.GetParameters().Length == 0) { Run(mb, m, null); return true; }
			return false;
		}

		// For Physics: OnTriggerEnter/Stay/Exit (or any message) with the other collider, to every behaviour of the object.
		internal static void SendTrigger(GameObject go, string message, Collider other)
		{
			if (!go) return;
			foreach (Component c in go.comps.ToArray())
				if (c is MonoBehaviour mb && mb) Send(mb, message, other, true);
		}

		// ---- activation
		internal static void Wake(Component c)
		{
			var mb = c as MonoBehaviour;
			if ((object)mb == null || mb.destroyed) return;
			if (!mb.awoken)
			{
				if (building != null) return;
				mb.awoken = true;
				live.Add(mb);
				Call(mb, AWAKE);
				if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			}
			if (mb.enabledSelf) Enable(mb);
		}

		internal static void Enable(MonoBehaviour mb)
		{
			if (mb.running) return;
			mb.running = true;
			Call(mb, ONENABLE);
		}

		internal static void Disable(MonoBehaviour mb)
		{
			if (!mb.running) return;
			mb.running = false;
			Call(mb, ONDISABLE);
		}

		internal static void Changed(GameObject g, bool was)
		{
			bool now = g.Live;
			if (now && !was) Activate(g);
			else if (was && !now) Deactivate(g);
		}

		internal static void Activate(GameObject g)
		{
			if (!g.Live) return;
			foreach (Component c in g.comps.ToArray())
			{
				if (!g.activeInHierarchy) return;
				Wake(c);
			}
			foreach (Transform t in g.transform.children.ToArray())
				if (t.gameObject.activeSelf) Activate(t.gameObject);
		}

		internal static void Deactivate(GameObject g)
		{
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour mb)
				{
					StopRoutines(mb, r => true);
					Disable(mb);
				}
			foreach (Transform t in g.transform.children.ToArray())
				if (t.gameObject.activeSelf) Deactivate(t.gameObject);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				Deactivate(g);
				g.transform.Link(null);
				Kill(g);
			}
			else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					StopRoutines(mb, r => true);
					Disable(mb);
					if (mb.awoken) Call(mb, ONDESTROY);
				}
				Drop(c.gameObject.comps, c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		static void Kill(GameObject g)
		{
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour mb && mb.awoken) Call(mb, ONDESTROY);
			foreach (Transform t in g.transform.children.ToArray()) Kill(t.gameObject);
			foreach (Component c in g.comps) c.destroyed = true;
			g.destroyed = true;
		}

		// After a scene builder: Awake then OnEnable for each new behaviour on an active object, in creation order.
		internal static void Build(Action build)
		{
			var made = building = new List<MonoBehaviour>();
			try { build(); }
			catch (Exception e) { Fail(e, "scene build"); }
			finally { building = null; }
			foreach (MonoBehaviour mb in made)
				if (!mb.destroyed && mb.gameObject.Live) Wake(mb);
		}

		// ---- coroutines
		internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator e, string methodName)
		{
			if (e == null) return null;
			if (!mb.gameObject.Live)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb, routine = e, methodName = methodName };
			routines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopRoutines(MonoBehaviour mb, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in routines)
				if (ReferenceEquals(c.owner, mb) && which(c)) c.done = true;
		}

		static void Step(Coroutine co)
		{
			if (co.done) return;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Fail(e, co.owner.GetType().Name + " coroutine"); more = false; }
			if (co.done) return;
			if (!more)
			{
				co.done = true;
				foreach (Coroutine r in routines.ToArray())
					if (r.wait == co && !r.done) Step(r);
				return;
			}
			object y = co.routine.Current;
			co.frame = Time.frameCount;
			co.tick = tick;
			if (y is IEnumerator nested) y = StartRoutine(co.owner, nested, null);
			if (y is Coroutine c && c.done) y = null;
			if (y is WaitForSeconds w) co.until = Time.now + w.seconds;
			co.wait = y;
		}

		static void Resume(int phase)
		{
			tick++;
			foreach (Coroutine co in routines.ToArray())
			{
				if (co.done) continue;
				if (!co.owner) { co.done = true; continue; }
				if (Ready(co, phase)) Step(co);
			}
			routines.RemoveAll(r => r.done);
		}

		static bool Ready(Coroutine co, int phase)
		{
			object w = co.wait;
			if (w is WaitForEndOfFrame) return phase == EOF && co.tick < tick;
			if (w is WaitForFixedUpdate) return phase == FIXED && co.tick < tick;
			if (phase != UPDATE || co.frame >= Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.now + 1e-5 >= co.until;
			if (w is Coroutine c) return c.done;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}
	}

	public static class Time
	{
		internal static double now, fixedNow, unscaled;
		internal static bool inFixed;
		static float scale = 1f, fixedStep = 0.02f;

		internal static void Reset()
		{
			now = fixedNow = unscaled = 0;
			inFixed = false;
			scale = 1f;
			fixedStep = 0.02f;
			frameCount = 0;
		}

		public static float deltaTime { get { return inFixed ? fixedStep : scale / 60f; } }
		public static float fixedDeltaTime { get { return fixedStep; } set { fixedStep = value; } }
		public static float time { get { return (float)(inFixed ? fixedNow : now); } }
		public static bool inFixedTimeStep { get { return inFixed; } }
		public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
		public static float unscaledDeltaTime { get { return 1f / 60f; } }
		public static float unscaledTime { get { return (float)unscaled; } }
		/// <summary>
		/// This counts frames like unscaledTime, so it stays the same within a frame. In Unity it
		/// reads the real clock and moves even during one frame.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)unscaled; } }
		public static int frameCount { get; internal set; }
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer }

	public static class Application
	{
		public static string dataPath { get; internal set; } = Path.GetFullPath("Data");
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// This is a fixed value in this stub; Unity reports the platform the player actually runs
		/// on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }
		public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }
		public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
		/// <summary>
		/// This only raises Engine.Quit for whatever drives Frame to act on; Unity's player ends
		/// itself.
		/// </summary>
		public static void Quit() { Engine.Quit = true; }
	}

	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
		/// <summary>
		/// All three levels go to standard output with a text prefix and no stack trace, unlike
		/// Unity, which writes them to its log.
		/// </summary>
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + Text(message)); }
	}
}
