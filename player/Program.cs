// The engine player's part: builds the scenes, runs the frame loop and takes typed commands (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Thrown for an input the player refuses. Command catches it and prints only its message on
	/// one "error:" line. Hold also turns an ArgumentException raised while holding input into one.
	/// </summary>
	class Bad : Exception { public Bad(string m) : base(m) { } }

	/// <summary>
	/// Every number in commands and in printed output uses the invariant culture, so "0.5" always
	/// means one half.
	/// </summary>
	static readonly CultureInfo IC = CultureInfo.InvariantCulture;

	public static int Main(string[] args)
	{
		string data = "Data";
		int seed = 0;
		// Arguments are read in flag/value pairs. An odd trailing argument and unknown flags are
		// ignored. A bad seed throws from int.Parse before anything starts.
		for (int i = 0; i + 1 < args.Length; i += 2)
			if (args[i] == "--data") data = args[i + 1];
			else if (args[i] == "--seed") seed = int.Parse(args[i + 1], IC);
		// The folder is made absolute and created first, so Engine.Init always gets an existing
		// full path.
		data = Path.GetFullPath(data);
		Directory.CreateDirectory(data);
		Start(data, seed);
		string line;
		// Quit is checked before each read, so no line is taken once the game has asked to exit.
		// End of input or the quit command also ends the loop.
		while (!Engine.Quit && (line = Console.ReadLine()) != null)
			if (!Command(line)) break;
		return 0;
	}

	/// <summary>Resets the engine, registers the scenes and loads the boot scene.</summary>
	public static void Start(string data, int seed)
	{
		// Init comes first, so the registrations and the Boot load below apply to a freshly reset
		// engine.
		Engine.Init(data, seed);
		var res = Path.Combine(AppContext.BaseDirectory, "Resources");
		// The Resources folder beside the executable is optional. Without it, ResourcesFolder
		// keeps whatever Init set.
		if (Directory.Exists(res)) Engine.ResourcesFolder = res;
		SceneManager.RegisterScene("Boot", BootScene.Build);
		SceneManager.RegisterScene("IntroVideoScene", IntroVideoScene.Build);
		SceneManager.RegisterScene("MainMenu", MainMenuScene.Build);
		SceneManager.RegisterScene("Hangar", HangarScene.Build);
		SceneManager.RegisterScene("Gameplay Scene", GameplayScene.Build);
		// Loading Boot runs game code, so it is guarded: an exception prints one line and commands
		// are still accepted.
		Guard(() => SceneManager.LoadScene("Boot"));
	}

	/// <summary>Runs one command line; false once the run should end.</summary>
	public static bool Command(string line)
	{
		// A null separator array splits on any whitespace, and dropping empty entries makes runs
		// of spaces count as one.
		var a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines whose first word starts with # are skipped and keep the run going.
		if (a.Length == 0 || a[0].StartsWith("#")) return true;
		try
		{
			int n = 1;
			switch (a[0])
			{
				case "quit": return false;
				case "frames": Frames(Int(a[1])); break;
				// Seconds become frames at 60 per second, rounded, so "seconds 1.5" runs 90
				// frames.
				case "seconds": Frames((int)Math.Round(float.Parse(a[1], IC) * 60)); break;
				// In "press Roll Left 3" the trailing 3 is the frame count and "Roll Left" is the
				// action. Without a number the count stays 1.
				case "press": var pn = Numbers(a, 1); if (pn.Length > 0) n = (int)pn[0]; Hold(() => Rewired.ReInput.Hold(Action(a, pn), n)); break;
				case "axis":
					// Up to two trailing numbers: the axis value, then an optional frame count. So
					// "axis Pitch -0.5 10" holds -0.5 for 10 frames.
					var an = Numbers(a, 2);
					if (an.Length == 0) throw new Bad("want axis ACTION VALUE [N]");
					if (an.Length > 1) n = (int)an[1];
					Hold(() => Rewired.ReInput.HoldAxis(Action(a, an), an[0], n));
					break;
				case "key":
					if (a.Length > 2) n = Int(a[2]);
					// Enum.TryParse also accepts numeric strings such as "5", so those are refused
					// and only key names pass.
					if (!Enum.TryParse(a[1], true, out KeyCode k) || int.TryParse(a[1], out _)) throw new Bad("no key " + a[1]);
					Input.Hold(k, n);
					break;
				case "mouse": Input.SetMouse(float.Parse(a[1], IC), float.Parse(a[2], IC)); break;
				case "mousebutton": if (a.Length > 2) n = Int(a[2]); Input.HoldMouseButton(Int(a[1]), n); break;
				case "click": Click(Find(a[1])); break;
				case "select":
					var g = Find(a[1]);
					if (EventSystem.current == null) throw new Bad("no EventSystem");
					Guard(() => EventSystem.current.SetSelectedGameObject(g));
					break;
				case "call": Call(Find(a[1]), a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null); break;
				case "screen": ShowScreen(); break;
				case "tree":
					var tg = a.Length > 1 ? Find(a[1]) : null;
					// A null GameObject converts to false, so with no path every active root is
					// printed instead.
					if (tg && !tg.activeInHierarchy) throw new Bad("not active: " + a[1]);
					foreach (var r in tg ? new[] { tg } : Roots()) Tree(r, "");
					break;
				default: throw new Bad("unknown command " + a[0]);
			}
		}
		catch (Bad e) { Console.WriteLine("error: " + e.Message); }
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
		{
			// Missing words raise IndexOutOfRangeException from a[1] and the like, and bad numbers
			// raise FormatException or OverflowException. Both print the whole line instead of
			// ending the run.
			Console.WriteLine("error: bad arguments: " + line.Trim());
		}
		// A command that made the game quit ends Main's loop through this false.
		return !Engine.Quit;
	}

	static int Int(string s) { return int.Parse(s, IC); }

	/// <summary>Up to max numbers at the end of a command line (an action name may hold spaces: "Roll Left").</summary>
	static float[] Numbers(string[] a, int max)
	{
		// Scans back from the last word while it parses as a float, taking at most max words and
		// never a[1]. So "press 5" takes no number and its action is "5".
		int i = a.Length;
		while (i > 2 && a.Length - i < max && float.TryParse(a[i - 1], NumberStyles.Float, IC, out _)) i--;
		return a.Skip(i).Select(x => float.Parse(x, IC)).ToArray();
	}

	static string Action(string[] a, float[] numbers) { return string.Join(" ", a.Skip(1).Take(a.Length - 1 - numbers.Length)); }

	static void Hold(Action a)
	{
		// An ArgumentException while holding, such as for an unknown action, becomes a command
		// error rather than a game exception.
		try { a(); }
		catch (ArgumentException e) { throw new Bad(e.Message); }
	}

	static void Frames(int n)
	{
		// Each frame is guarded on its own, so after an exception the following frames still run.
		for (int i = 0; i < n && !Engine.Quit; i++) Guard(Engine.Frame);
	}

	/// <summary>Runs game code; an exception is logged as one line and the run goes on, as Unity does.</summary>
	public static void Guard(Action a)
	{
		// Exceptions raised through reflection, as by Call's Invoke, arrive wrapped in
		// TargetInvocationException. The catch unwraps them to report the game's own exception.
		try { a(); }
		catch (Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			var fs = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
			// Reports the first stack frame outside System, or the first frame if all are in
			// System. Nothing is appended when there is no trace.
			var at = fs.FirstOrDefault(l => !l.StartsWith("at System.")) ?? fs.FirstOrDefault() ?? "";
			Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " " + at : ""));
		}
	}

	static IEnumerable<GameObject> Roots() { return Engine.Roots.Where(r => r && r.activeInHierarchy).ToList(); }

	static IEnumerable<GameObject> Children(GameObject g)
	{
		var l = new List<GameObject>();
		foreach (Transform t in g.transform) l.Add(t.gameObject);
		return l;
	}

	static GameObject Find(string path)
	{
		// Paths start from all of Engine.Roots, active or not, and split on '/'.
		var g = Resolve(Engine.Roots.ToList(), path.Split('/'), 0);
		if (!g) throw new Bad("no object " + path);
		return g;
	}

	/// <summary>The object at path p from i on; a name ending in #N takes the N-th of same-named siblings.</summary>
	static GameObject Resolve(IEnumerable<GameObject> c, string[] p, int i)
	{
		string name = p[i];
		int h = name.LastIndexOf('#'), nth = 0;
		// Only a '#' after the first character, followed by a plain positive number, selects a
		// sibling. "Item#2" takes the second sibling named Item. "#2", "Item#0" and "Item#-1" are
		// matched as whole names.
		if (h > 0 && int.TryParse(name.Substring(h + 1), NumberStyles.None, IC, out nth) && nth > 0) name = name.Substring(0, h);
		var same = c.Where(g => g && g.name == name);
		if (nth > 0) same = same.Skip(nth - 1).Take(1);
		// Active candidates are tried first. A candidate whose subtree lacks the rest of the path
		// is dropped in favour of the next one with the same name.
		foreach (var g in same.OrderBy(g => g.activeInHierarchy ? 0 : 1))
		{
			var r = i == p.Length - 1 ? g : Resolve(Children(g), p, i + 1);
			if (r) return r;
		}
		return null;
	}

	static string PathOf(GameObject g)
	{
		var s = g.name;
		for (var t = g.transform.parent; t; t = t.parent) s = t.name + "/" + s;
		return s;
	}

	/// <summary>A left pointer click as Unity's input module gives it: the press selects a Selectable, then every
	/// IPointerClickHandler on the object (Button, Toggle, EventTrigger, ...) gets OnPointerClick.</summary>
	static void Click(GameObject g)
	{
		if (!g.activeInHierarchy) throw new Bad("not active: " + PathOf(g));
		var hs = g.GetComponents<IPointerClickHandler>();
		if (hs.Length == 0) throw new Bad("nothing to click on " + PathOf(g));
		var es = EventSystem.current;
		var s = g.GetComponent<Selectable>();
		if (s && !s.IsInteractable()) throw new Bad("not interactable: " + PathOf(g));
		// The press selects the object before any click handler runs, so handlers see it already
		// selected.
		if (s && es != null) Guard(() => es.SetSelectedGameObject(g, new PointerEventData(es)));
		// Each handler gets its own event data and its own Guard, so one throwing handler does not
		// stop the rest.
		foreach (var h in hs) Guard(() => h.OnPointerClick(new PointerEventData(es) { button = PointerEventData.InputButton.Left }));
	}

	static bool Is(Type t, string name)
	{
		// Matches the simple name on the type or any base class, so "Button" also finds a subclass
		// of Button. Interfaces don't count.
		for (; t != null; t = t.BaseType) if (t.Name == name) return true;
		return false;
	}

	static void Call(GameObject g, string what, string arg)
	{
		// The last dot splits component from method. A leading dot, or no dot at all, is refused.
		int dot = what.LastIndexOf('.');
		if (dot < 1) throw new Bad("want Component.Method, got " + what);
		string cn = what.Substring(0, dot), mn = what.Substring(dot + 1);
		var c = g.GetComponents<Component>().FirstOrDefault(x => x && Is(x.GetType(), cn));
		if (!c) throw new Bad("no " + cn + " on " + PathOf(g));
		foreach (var m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
		{
			var ps = m.GetParameters();
			// With no argument only parameterless methods qualify. With one, only one-parameter
			// methods qualify, and the rest of the line is that single argument.
			if (m.Name != mn || ps.Length != (arg == null ? 0 : 1)) continue;
			object[] v = new object[ps.Length];
			// Overloads whose parameter can't take the text are skipped, so the first convertible
			// one in GetMethods order runs.
			if (ps.Length == 1 && !Arg(ps[0].ParameterType, arg, out v[0])) continue;
			Guard(() => m.Invoke(m.IsStatic ? null : c, v));
			return;
		}
		throw new Bad("no public " + mn + (arg == null ? "()" : "(" + arg + ")") + " on " + c.GetType().Name);
	}

	static bool Arg(Type t, string s, out object v)
	{
		v = null;
		if (t == typeof(string)) v = s;
		else if (t == typeof(int) && int.TryParse(s, NumberStyles.Integer, IC, out var i)) v = i;
		else if (t == typeof(float) && float.TryParse(s, NumberStyles.Float, IC, out var f)) v = f;
		else if (t == typeof(bool) && (s == "true" || s == "false" || s == "1" || s == "0")) v = s == "true" || s == "1";
		else if (t.IsEnum && Enum.TryParse(t, s, true, out var e)) v = e;
		else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
		{
			// For a component parameter, the path is resolved as Find does and the first component
			// of that type on the object is used.
			var g = Resolve(Engine.Roots.ToList(), s.Split('/'), 0);
			if (!g) return false;
			v = t == typeof(GameObject) ? (object)g : g.GetComponent(t);
		}
		// Fails on null and on a destroyed Unity object, so Call moves on to the next overload.
		return v != null && !(v is UnityEngine.Object o && !o);
	}

	/// <summary>
	/// Prints at most three decimals with no trailing zeros: 0.5 gives "0.5", 1.23456 gives "1.235"
	/// and 2 gives "2".
	/// </summary>
	static string F(float f) { return f.ToString("0.###", IC); }

	static void ShowScreen()
	{
		Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
		foreach (var r in Roots()) Show(r);
		var sel = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
		Console.WriteLine("selected: " + (sel ? PathOf(sel) : "(none)"));
	}

	static void Show(GameObject g)
	{
		var menu = g.GetComponent<Menu>();
		// A Menu whose animator is in its Closed state is skipped along with its whole subtree,
		// even while active.
		if (menu && menu._animator && menu._animator.GetCurrentAnimatorStateInfo(0).IsName("Closed")) return;
		string p = null;
		foreach (var c in g.GetComponents<Component>())
		{
			// Disabled behaviours print nothing. The path is built once, on the first component
			// that gets past this check.
			if (!c || c is Behaviour bh && !bh.enabled) continue;
			p = p ?? PathOf(g);
			if (c is Text t && !string.IsNullOrEmpty(t.text)) Console.WriteLine(p + ": " + t.text.Replace("\n", "\\n"));
			else if (c is Slider s) Console.WriteLine(p + ": slider " + F(s.value));
			else if (c is Toggle o) Console.WriteLine(p + ": toggle " + (o.isOn ? "on" : "off"));
			else if (c is Image i)
			{
				// Only a partly filled image prints its fill, so a full bar adds no line.
				if (i.fillAmount < 1) Console.WriteLine(p + ": fill " + F(i.fillAmount));
				if (i.sprite && !string.IsNullOrEmpty(i.sprite.name)) Console.WriteLine(p + ": sprite " + i.sprite.name);
			}
		}
		foreach (var ch in Children(g)) if (ch.activeSelf) Show(ch);
	}

	static void Tree(GameObject g, string ind)
	{
		// Lists every component type except Transform, then the world position, indented two
		// spaces per level.
		var names = g.GetComponents<Component>().Where(c => c && !(c is Transform)).Select(c => c.GetType().Name);
		var p = g.transform.position;
		Console.WriteLine(ind + g.name + " [" + string.Join(", ", names) + "] (" + F(p.x) + ", " + F(p.y) + ", " + F(p.z) + ")");
		foreach (var ch in Children(g)) if (ch.activeSelf) Tree(ch, ind + "  ");
	}
}
