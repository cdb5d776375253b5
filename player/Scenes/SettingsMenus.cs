// The settings menus' objects, the same on MainMenu (SettingsMenu) and in game (IGSettingsMenu, from the pause menu): entry
// buttons that open the audio, gameplay, language, graphics and controls panels (the submenus the menu toggles), the
// control mapper, replay intro and back.
using System;
using Rewired.UI.ControlMapper;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Builds the settings menu's objects in code and hooks every slider, toggle and button to a
/// handler on the menu or on its submenu components.
/// </summary>
public static class SettingsMenus
{
	/// <summary>MainMenu: fills Canvas/Settings, which the main menu's Settings button sb opens.</summary>
	public static void InMainMenu(SettingsMenu st, MainMenu mm, GameObject sb, MenuManager mgr)
	{
		// Panels returns the Audio entry button, which becomes the menu's starting button.
		st.startingButton = Panels(st, mgr, sb);
		st.mainMenu = mm;
		st.quickSelect = mm.nextButton.gameObject;
		st.quickSelectPrev = mm.prevButton.gameObject;
	}

	/// <summary>Gameplay Scene: Canvas/Settings, opened by the pause menu's Settings button.</summary>
	public static void InGame(Transform canvas, PauseMenu pause, MenuManager mgr)
	{
		var ig = Menu<IGSettingsMenu>("Settings", canvas);
		ig.pauseMenu = pause;
		// The click lambda below captures first while it is still null. Panels assigns it on the
		// next line, before any click can arrive, so a click shows the menu and selects the Audio
		// entry.
		GameObject first = null;
		var sb = Btn("Settings", pause.transform, () => { mgr.ShowMenu(ig); EventSystem.current.SetSelectedGameObject(first); });
		first = Panels(ig, mgr, sb.gameObject);
	}

	/// <summary>The panels under menu m (SettingsMenu or IGSettingsMenu: the same fields and handlers); returns the first entry.</summary>
	static GameObject Panels(Menu m, MenuManager mgr, GameObject sb)
	{
		// Both menu types are reached through dynamic, so each member used on s is bound by name
		// at run time. A menu type lacking one throws a RuntimeBinderException when that line
		// runs, not at compile time.
		dynamic s = m;
		var t = m.transform;
		s.manager = mgr;
		s.settingsButton = sb;
		// Adds a panel object from Obj and an entry button from Btn under the menu. A click passes
		// both to the menu, first SetButton and then ToggleSubMenu. The panel's transform is
		// returned so each submenu component goes on its own panel.
		Func<string, Transform> entry = n =>
		{
			var p = Obj(n + "Panel", t, false);
			var b = Btn(n, t).gameObject;
			b.AddComponent<Animator>();
			b.GetComponent<Button>().onClick.AddListener(() => { s.SetButton(b); s.ToggleSubMenu(p); });
			return p.transform;
		};
		Func<string, Transform, Action<bool>, Toggle> tog = (n, p, a) =>
		{
			var o = Add<Toggle>(n, p);
			o.onValueChanged.AddListener(v => a(v));
			return o;
		};

		var au = Add<AudioMenu>(entry("Audio").gameObject);
		// The menu s gets the slider events, and both s and au hold the slider.
		s.music = au.musicSlider = Add<Slider>("Music", au.transform);
		au.musicSlider.onValueChanged.AddListener(v => s.ChangeMusicVolume(v));
		s.sfx = au.soundSlider = Add<Slider>("Sfx", au.transform);
		au.soundSlider.onValueChanged.AddListener(v => s.ChangeSoundVolume(v));
		au.isMuted = tog("Mute", au.transform, v => s.MuteAll(v));

		var gp = Add<GameplayMenu>(entry("Gameplay").gameObject);
		var g = gp.transform;
		s.zoom = gp.autoZoom = tog("Zoom", g, v => s.SetZoom(v));
		s.brake = tog("Brake", g, v => s.SetBrake(v));
		s.special = gp.fastSpecial = tog("FastSpecial", g, v => s.FastSpecial(v));
		tog("SpaceMode", g, v => s.SpaceMode(v));
		gp.mouseAim = tog("MouseAim", g, v => s.MouseControl(v));
		gp.DamNumbers = tog("DamageNumbers", g, v => s.PlayerDN(v));
		gp.EnemyNumbers = tog("EnemyNumbers", g, v => s.EnemyNumbers(v));
		gp.description = Txt("Description", g);

		var lm = Add<LanguageMenu>(entry("Language").gameObject);
		var grp = Add<ToggleGroup>(lm.gameObject);
		// Each toggle's name comes from its index cast to Localization. In the group, turning one
		// on turns another off, which also raises onValueChanged with false, so only the call with
		// true sets the language.
		lm.langToggles = Fill(7, i => tog(((Localization)i).ToString(), lm.transform, v => { if (v) lm.SetLanguage(i); }));
		foreach (var o in lm.langToggles) o.group = grp;
		Btn("Save", lm.transform, lm.SaveLanguage);
		lm.description = Txt("Description", lm.transform);

		var gm = Add<GraphicsMenu>(entry("Graphics").gameObject);
		var r = gm.transform;
		Add<SelectedObject>(gm.gameObject).menu = gm;
		gm.manager = mgr;
		gm.supportedAA = new[] { 0, 2, 4, 8 };
		// Adds label n with Previous and Next buttons as its children. The label's Text is
		// returned and stored in the graphics menu's field.
		Func<string, Action, Action, Text> step = (n, prev, next) =>
		{
			var x = Txt(n, r);
			Btn("Previous", x.transform, () => prev());
			Btn("Next", x.transform, () => next());
			return x;
		};
		gm.screenResolutionText = step("Resolution", gm.PreviousResolution, gm.NextResolution);
		gm.refreshRateText = step("RefreshRate", gm.PreviousRefreshRate, gm.NextRefreshRate);
		gm.AAText = step("AntiAliasing", gm.PreviousAA, gm.NextAA);
		gm.screenQualityText = step("Quality", gm.PreviousQualitySetting, gm.NextQualitySetting);
		gm.FSToggle = tog("Fullscreen", r, gm.SetFullscreen);
		gm.vSynchToggle = tog("VSync", r, gm.ToggleVSynch);
		gm.trippleBufferToggle = tog("TripleBuffer", r, gm.SetTripleBuffer);
		gm.ansioFilterToggle = tog("AnisotropicFiltering", r, gm.SetAnisotropicFiltering);
		Btn("Apply", r, gm.SaveSettings);
		gm.description = Txt("Description", r);

		var c = entry("Controls");
		var cm = Add<ControlsMenu>(c.gameObject);
		cm.keyboardScreen = Img("Keyboard", c).gameObject;
		cm.keyboardScreen.GetComponent<Image>().sprite = Spr("KeyboardLayout");
		cm.controllerScreen = Img("Controller", c).gameObject;
		cm.controllerScreen.GetComponent<Image>().sprite = Spr("ControllerLayout");
		cm.manager = mgr;
		cm.mainMenu = m;
		// This is a lookup by child name, so it must match the name Btn gives the Controls entry.
		// The same holds for the Audio lookup in the return, where a miss makes Find give null and
		// the line throw.
		cm.settingsButton = t.Find("Controls").gameObject;
		var remap = Btn("Remap", c).gameObject;
		remap.GetComponent<Button>().onClick.AddListener(() => s.ToggleControlMapper(remap));
		s.map = Add<ControlMapper>("ControlMapper", t);

		Btn("ReplayIntro", t, () => s.ReplayIntro());
		Btn("Back", t, () => s.ExitButton());
		return t.Find("Audio").gameObject;
	}
}
