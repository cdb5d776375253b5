// Helpers the scene builders share: objects, components, UI pieces and blank art.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Build
{
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var g = new GameObject(name);
		if (parent) g.transform.SetParent(parent, false);
		if (!active) g.SetActive(false);
		return g;
	}

	public static T Add<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }

	public static T Add<T>(string name, Transform parent = null) where T : Component { return Obj(name, parent).AddComponent<T>(); }

	public static Text Txt(string name, Transform p, string s = "")
	{
		var t = Add<Text>(name, p);
		t.text = s;
		return t;
	}

	public static Image Img(string name, Transform p) { return Add<Image>(name, p); }

	public static Button Btn(string name, Transform p, UnityAction a = null)
	{
		var b = Add<Button>(name, p);
		if (a != null) b.onClick.AddListener(a);
		return b;
	}

	public static Toggle[] Toggles(string prefix, Transform p, int n)
	{
		return Enumerable.Range(0, n).Select(i => Add<Toggle>(prefix + i, p)).ToArray();
	}

	/// <summary>A menu panel that MenuManager opens and closes: Animator (IsOpen, with MenuStates) and CanvasGroup.</summary>
	public static T Menu<T>(string name, Transform p) where T : Menu
	{
		var g = Obj(name, p);
		g.AddComponent<Animator>();
		g.AddComponent<MenuStates>();
		g.AddComponent<CanvasGroup>();
		return g.AddComponent<T>();
	}

	/// <summary>The scene's EventSystem with its input module.</summary>
	public static EventSystem Events()
	{
		var g = Obj("EventSystem");
		g.AddComponent<InputModule>();
		return g.AddComponent<EventSystem>();
	}

	public static Sprite Spr(string name) { return new Sprite { name = name }; }

	public static Sprite[] Sprs(params string[] names) { return Array.ConvertAll(names, Spr); }

	public static Sprite[] Sprs<E>() where E : Enum { return Sprs(Enum.GetNames(typeof(E))); }

	public static T[] Fill<T>(int n, Func<int, T> f) { return Enumerable.Range(0, n).Select(f).ToArray(); }

	/// <summary>An asset object (not in the scene), registered for Resources.Load when a path is given.</summary>
	public static GameObject Prefab(string name, string path = null)
	{
		var g = Engine.NewPrefab(name);
		if (path != null) Resources.Register(path, g);
		return g;
	}

	static readonly int[] skillStart = { 3, 0, 15, 6, 12, 9 };

	/// <summary>The scene's SpriteManager: blank sprites named after what they show.</summary>
	public static SpriteManager Sprites()
	{
		var s = Add<SpriteManager>("SpriteManager");
		s.pilotNames = Sprs<Characters>();
		s.pilotHappyFull = Sprs<Characters>();
		s.pilotSkillIcons = Fill(18, i => Spr(((PilotSkills)(skillStart[i / 3] + i % 3)).ToString()));
		s.planeNames = Sprs<PlaneType>();
		s.planeIcons = Sprs<PlaneType>();
		s.upgradeIcons = Sprs<UpgradeType>();
		s.wingmanIcons = Fill(6, i => Spr(((UpgradeType)(38 + i)).ToString()));
		s.weaponIcons = Sprs("BulletDefault", "BulletFlack", "BulletHot", "BulletHighImpact", "MissilesDefault", "MissilesCluster",
			"MissilesIncendiary", "MissilesGuided", "LaserBeam", "PrismBullet", "ElectricalLaser", "ChargeLaser");
		return s;
	}

	/// <summary>The menu plane models MainMenu and CustomGamesScreen load by path.</summary>
	public static void MenuPlanes()
	{
		foreach (var t in Enum.GetNames(typeof(PlaneType))) Prefab(t + "_Menu", "PlayerPlanes/_MainMenu/" + t + "_Menu");
	}
}

/// <summary>Stands in for a menu's animator controller: a change of IsOpen moves it to its Open or Closed state.</summary>
public class MenuStates : MonoBehaviour
{
	Animator a;
	bool? open;

	void Update()
	{
		if (!a) a = GetComponent<Animator>();
		bool o = a.GetBool("IsOpen");
		if (o == open) return;
		open = o;
		a.Play(o ? "Open" : "Closed");
	}
}

/// <summary>Stands in for the EventSystem's Rewired input module: UISubmit and UICancel go to the selected object.</summary>
public class InputModule : MonoBehaviour
{
	void Update()
	{
		var p = Rewired.ReInput.players.GetPlayer(0);
		var es = GetComponent<EventSystem>();
		var g = es.currentSelectedGameObject;
		if (!g || !g.activeInHierarchy) return;
		if (p.GetButtonDown("UISubmit"))
			foreach (var h in g.GetComponents<ISubmitHandler>()) h.OnSubmit(new BaseEventData(es));
		if (p.GetButtonDown("UICancel"))
			foreach (var h in g.GetComponents<ICancelHandler>()) h.OnCancel(new BaseEventData(es));
	}
}
