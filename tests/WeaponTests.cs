/*
 * Plays quick play, hardcore, custom games and story levels through Play.Run and checks weapons,
 * active upgrades, pilot specials and XP from the printed screens, object trees and sound lines.
 * Each test edits a fresh save through Play.NewSave, mostly the selected preset's weapon, its
 * upgrade slots or the pilot. Fly then boots to the main menu, starts a game and runs the test's
 * commands. Output is split on "scene: ", where index 0 is what came before the first screen and
 * each later slice holds one screen plus everything printed up to the next one, or on
 * "PlaneCollection [" to separate tree dumps.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Issue 8: the player's weapons, upgrades in play, pilot specials and XP, in quick play.</summary>
public class WeaponTests
{
	/// <summary>
	/// The plane entry that the save's selectedPreset picks; edits through it change the plane the
	/// next game flies.
	/// </summary>
	static PlaneStats Preset(SaveData s) { return s.planeStats[s.selectedPreset]; }

	/// <summary>Boots to the main menu, starts quick play (or start), then runs the commands (separated by ';').</summary>
	static string Fly(string data, string commands, string start = "call Canvas/MainMenu MainMenu.PlayButton")
	{
		// The whole string is split on ';', so no single command may contain one; three seconds
		// before the start command and five after it come ahead of the test's own commands.
		return Play.Run(data, ("seconds 3;" + start + ";seconds 5;" + commands).Split(';'));
	}

	static string Fly(int weapon, string commands) { return Fly(Play.NewSave(s => Preset(s).selectedWeapon = weapon), commands); }

	/// <summary>
	/// Escaped so that '.' or '[' in a name is matched literally, not read as regex syntax.
	/// </summary>
	static int Count(string s, string what) { return Regex.Matches(s, Regex.Escape(what)).Count; }

	[Fact]
	public void HoldingFireShootsPooledBulletsThatHitAndKillAnEnemy()
	{
		string run = Fly(Play.NewSave(), "press Fire 120;frames 20;tree;frames 100;screen");
		Assert.Contains("PAPER_BulletDefault [Rigidbody, SphereCollider, PlayerBullet]", run);
		Assert.Contains("PlaySFX Enemy Explosion", run);
		Assert.DoesNotContain("Score: 000000", Play.LastScreen(run));
		Assert.Contains("Weapon0/Overheat: fill 0.2", run);
	}

	[Theory]
	[InlineData(0, "PAPER_BombExplosion", "10", "seconds 2;call Player_0 Plane.RecievePowerUp BOMB_EXTRA;press UseItem 3", 1)]
	[InlineData(2, "PAPER_BulletHot", "6", "press Fire 180", 3)]
	[InlineData(4, "PAPER_MissilesDefault", "10", "press Fire 240", 4)]
	[InlineData(8, "PAPER_LaserBeam [LineRenderer, LaserBeam, AudioSource]", "4", "press Fire 600", 10)]
	[InlineData(9, "PAPER_PrismBullet", "8", "press Fire 180", 3)]
	[InlineData(10, "PAPER_ElectricalLaser", "4", "press Fire 900", 15)]
	[InlineData(11, "PAPER_ChargeLaser", "10", "press Fire 30;frames 60;press Fire 30;frames 60;press Fire 30", 4)]
	public void EachWeaponKindPickedInTheHangarHitsAnEnemy(int weapon, string shot, string damage, string fire, int seconds)
	{
		// Each second adds two thirty-frame steps and a screen. The damage text is matched up to
		// its newline, so "4" does not also pass on "40".
		string run = Fly(weapon, fire + ";frames 10;tree" + string.Concat(Enumerable.Repeat(";frames 30;screen", seconds * 2)));
		Assert.Contains(shot, run);
		Assert.Contains("DamagePopup(Clone)/Text: " + damage + "\n", run);
	}

	[Fact]
	public void BulletsOverheatAfterTenSecondsOfFireAndCoolDownBeforeFiringAgain()
	{
		string[] run = Fly(Play.NewSave(), "press Fire 1080;seconds 10.2;screen;seconds 4;screen;seconds 3.8;screen").Split("scene: ");
		Assert.Contains("Popup5/Text: Overheated!", run[1]);
		Assert.Contains("Weapon0/Cooldown: fill 0.9", run[1]);
		// Each slice also holds the output up to the next screen. Zero shots here therefore covers
		// the four seconds after overheating, and a nonzero count in run[2] covers the 3.8 s after
		// that.
		Assert.Equal(0, Count(run[1], "B.Shot"));
		Assert.NotEqual(0, Count(run[2], "B.Shot"));
		Assert.DoesNotContain("Overheated!", run[3]);
	}

	[Fact]
	public void MissilesSpendTwoAVolleyRegainTheClipAfterTheCooldownAndAPickupRaisesTheirLevel()
	{
		string[] run = Fly(Play.NewSave(s => Preset(s).selectedWeapon = 4), "press Fire 300;frames 300;screen;seconds 2.5;screen;seconds 3;screen;"
			+ "call Player_0 Plane.RecievePowerUp WEAPON_UPG;call Player_0 Plane.RecievePowerUp WEAPON_UPG;press Fire 3;frames 10;screen;tree;"
			+ "press Pause 3;frames 5;click Canvas/PauseMenu/Quit;seconds 4;screen;call Canvas/MainMenu MainMenu.PlayButton;seconds 5;press Fire 300;frames 300;screen").Split("scene: ");
		// run[0] spans the 300 frames of held fire and must hold five level 1 launches; run[1]
		// starts right after, with an empty bar and no launch in the next 2.5 s.
		Assert.Equal(5, Count(run[0], "M.Launch 1"));
		Assert.Contains("Weapon1/Overheat: fill 0\n", run[1]);
		Assert.Equal(0, Count(run[1], "M.Launch"));
		Assert.Contains("Weapon1/Cooldown: fill 0.4", run[2]);
		Assert.DoesNotContain("Weapon1/Overheat", run[3]);
		Assert.Contains("Popup0/Text: Weapon Upgrade!", run[4]);
		Assert.Contains("Weapon1/Overheat: fill 0.467", run[4]);
		Assert.Equal(3, Count(run[4], "PAPER_MissilesDefault ["));
		Assert.Equal(5, Count(run[5], "M.Launch 1")); // the next game starts with the clip of level 1
		Assert.Contains("Weapon1/Overheat: fill 0\n", run[6]);
	}

	static Vector3[] At(string run, string name)
	{
		// Takes x and z of every tree line whose name matches exactly, with y set to 0, so
		// distances lie on the ground plane: "Clone_-20 [A] (1.5, 2, -3)" gives (1.5, 0, -3).
		return Regex.Matches(run, "^" + Regex.Escape(name) + @" \[.*\] \((.*), (.*), (.*)\)$", RegexOptions.Multiline).Select(m => new Vector3(
			float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), 0, float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture))).ToArray();
	}

	/// <summary>
	/// Story level start: {0} is the objective index set before the level select's Play; then the
	/// dialogue is skipped and the pre-game Start is clicked.
	/// </summary>
	const string Level = "call ObjectiveManager ObjectiveManager.SetActiveIndex {0};call Canvas/LevelSelect LevelSelectMenu.PlayButton;seconds 1;"
		+ "click Canvas/Dialogue/Skip;frames 2;click Canvas/ObjectivePreGame/Start";

	[Fact]
	public void HighImpactBulletsFlyOnAfterAHitAndStillGoBackToThePool()
	{
		// own[1] is the tree right after 300 frames of fire, and own[2] the one ten seconds later,
		// by when every high-impact bullet must be gone.
		string[] own = Fly(3, "press Fire 300;frames 300;tree;seconds 10;tree").Split("PlaneCollection [");
		Assert.Contains("PAPER_BulletHit [Explosion]", own[1]);
		Assert.DoesNotContain("PAPER_BulletHigh Impact [", own[2]);
		string clone = Fly(Play.NewSave(), "seconds 11;tree", string.Format(Level, 60)); // the clone fires them at the player
		Vector3 at = At(clone, "Clone_-20").Last();
		Assert.NotEmpty(At(clone, "PAPER_BulletHigh Impact"));
		// Bullets fired by the clone must stay within 1000 units of its last position on the
		// ground plane.
		Assert.All(At(clone, "PAPER_BulletHigh Impact"), b => Assert.True(Vector3.Distance(b, at) < 1000, b + " far from " + at));
	}

	[Fact]
	public void AChargeBallHeldPastItsFullChargeBurstsAtTheNoseAndIsNotLaunchedAgain()
	{
		// 122 frames of held fire pass the full charge; the trees around the next four frames must
		// show the burst and no line starting with the charge ball's name.
		string run = Fly(11, "press Fire 200;frames 122;tree;frames 4;tree");
		Assert.Contains("PAPER_LaserHitEffect [Explosion]", run);
		Assert.DoesNotContain("\nPAPER_ChargeLaser [", run);
	}

	[Fact]
	public void EnemyBulletsKeepTheirShootersVelocity()
	{
		// Thirty tree dumps six frames apart while slowing; Skip(1) drops the text before the
		// first dump.
		string[] trees = Fly(Play.NewSave(), "press Decellerate 480" + string.Concat(Enumerable.Repeat(";frames 6;tree", 30)), string.Format(Level, 15))
			.Split("PlaneCollection [").Skip(1).ToArray();
		// each bullet of a tree from the nearest of the tree before, over six frames (0.1 s): its own speed is 80 a second
		float[] speeds = trees.Skip(1).Zip(trees, (b, a) => At(b, "PAPER_Bullet_Enemy").Select(p => At(a, "PAPER_Bullet_Enemy")
			.Select(q => Vector3.Distance(p, q) * 10).DefaultIfEmpty(1000).Min())).SelectMany(v => v).Where(v => v < 200).ToArray();
		Assert.NotEmpty(speeds);
		Assert.DoesNotContain(speeds, v => Math.Abs(v - 80) < 1); // not their own speed alone, after the first frame too
	}

	static float Health(string run) { return float.Parse(Regex.Match(Play.LastScreen(run), @"HUD/Health: fill ([\d.]+)").Groups[1].Value); }

	[Fact]
	public void CritsHitFiveFoldWithAirSupremacyAndImpactPlatingCutsBulletDamage()
	{
		// With rob_Skill2Points at 10 and weapon 9 in hardcore, a crit popup must appear beside an
		// ordinary damage popup.
		string crit = Fly(Play.NewSave(s => { s.rob_Skill2Points = 10; Preset(s).selectedWeapon = 9; }), "press Fire 120;frames 105;screen",
			"call Canvas/MainMenu MainMenu.PlayHardcoreButton");
		Assert.Contains("CritPopup(Clone)/Text: 21", crit);
		Assert.Contains("DamagePopup(Clone)/Text: 4", crit);
		string custom = "click Canvas/MainMenu/CustomGames;frames 2;click Canvas/CustomGames/Play";
		float bare = Health(Fly(Play.NewSave(), "seconds 3;screen", custom));
		// Same custom game and wait, but with IMPACTPLATING in slot 1; a larger health fill means
		// less damage was taken.
		float plated = Health(Fly(Play.NewSave(s => Preset(s).upgradeSlot1 = (int)UpgradeType.IMPACTPLATING), "seconds 3;screen", custom));
		Assert.True(plated > bare, plated + " > " + bare);
	}

	[Fact]
	public void UpgradeButtonsRunTheEquippedActivesWithTheirCooldownOnTheHud()
	{
		// run[1] follows the first UseUpg1, run[2] follows a second UseUpg1 ten frames before a
		// held UseUpg2, and run[3] comes five seconds on.
		string[] run = Fly(Play.NewSave(s => { Preset(s).upgradeSlot1 = 3; Preset(s).upgradeSlot2 = 7; Preset(s).secondaryWeapon = 4; }),
			"press UseUpg1 3;frames 30;screen;press UseUpg1 3;frames 10;press UseUpg2 120;frames 120;screen;seconds 5;screen").Split("scene: ");
		// Exactly one Afterburners sound over the whole run, although UseUpg1 is pressed twice.
		Assert.Equal(1, Count(string.Concat(run), "PlaySFX Afterburners"));
		Assert.Contains("Upgrade1: fill 0.08", run[1]);
		Assert.Contains("Upgrade1: fill 0.44", run[2]);
		Assert.Contains("Weapon4/Overheat: fill 0.4", run[2]);
		Assert.Equal(3, Count(run[1], "M.Launch 1"));
		Assert.DoesNotContain("B.Shot", string.Concat(run));
		Assert.DoesNotContain("Upgrade1: fill", run[3]);
	}

	[Theory]
	[InlineData(UpgradeType.AIRMINES, "Upgrade1: fill 0.098", "PAPER_PlayerMines [Rigidbody, SphereCollider, Mine]")]
	[InlineData(UpgradeType.COUNTERMEASURES, "Upgrade1: fill 0.098", "  Flare [] ")]
	[InlineData(UpgradeType.HOOK, "Upgrade1: fill 0.033", "PAPER_PlayerHook [Rigidbody, SphereCollider, Hook]")]
	[InlineData(UpgradeType.REINFORCEDWING, "Upgrade1: fill 0.197", @"Player_0 \[.*\] \(-?0, 50, -")]
	[InlineData(UpgradeType.STEALTHBODY, "Upgrade1: fill 0.098", "Invis")]
	[InlineData(UpgradeType.SCANNER, "Upgrade1: sprite SCANNER", "  Scanner [] ")]
	public void EachSlottedUpgradeDoesItsPart(UpgradeType upgrade, string hud, string effect)
	{
		string run = Fly(Play.NewSave(s => Preset(s).upgradeSlot1 = (int)upgrade), "press UseUpg1 3;frames 60;tree;screen");
		Assert.Contains(hud, run);
		// Effects starting with Player_0 are regexes on the player's position line; the rest are
		// escaped and matched literally.
		Assert.Matches(effect.StartsWith("Player_0") ? effect : Regex.Escape(effect), run);
	}

	static double[][] Enemies(string tree)
	{
		// Reads the three coordinates of every Enemy_ tree line, in printed order, using invariant
		// culture.
		return Regex.Matches(tree, @"^Enemy_\S+ \[[^\]]*\] \(([^)]*)\)$", RegexOptions.Multiline)
			.Select(m => m.Groups[1].Value.Split(", ").Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray()).ToArray();
	}

	[Theory]
	[InlineData(Characters.ROB, "PlaySFX B.Shot 4", 1)] // his extra guns
	[InlineData(Characters.SIL, "PlaySFX B.Shot 1", 7)] // pulse: twice the rate of fire
	[InlineData(Characters.EVA, "HUD/Health: fill 0.0", 1)] // armour: 1000 more
	[InlineData(Characters.ANDREA, null, 0)] // jam: enemies stop
	[InlineData(Characters.HINA, "Wingman_5 [WingmanSuperClone", 1)] // super clones
	[InlineData(Characters.HAYDE, null, 0)] // slows everything
	public void DamageChargesTheSpecialAndUseSpecialRunsThePilotsOwn(Characters pilot, string effect, int times)
	{
		string[] run = Fly(Play.NewSave(s => s.selectedPilot = (int)pilot),
			"press Fire 480;seconds 8;screen;press UseSpecial 3;press Fire 40;frames 5;screen;tree;frames 30;screen;tree").Split("scene: ");
		Assert.Contains("HUD/SpecialReady:", run[1]);
		Assert.DoesNotContain("HUD/Special: fill", run[1]);
		Assert.Contains("HUD/Special: fill 0\n", run[2]);
		Assert.NotEqual(run[2].Split('\n')[1], run[3].Split('\n')[1]);
		if (effect != null) Assert.True(Count(run[2], effect) >= times, effect);
		else
		{
			double[][] a = Enemies(run[2]), b = Enemies(run[3]);
			Assert.NotEmpty(a);
			// Otherwise, each enemy, paired by order between the two trees thirty frames apart,
			// must move less than 2 in x plus z, so enemies stopped or slowed.
			Assert.All(a.Zip(b), p => Assert.True(Math.Abs(p.First[0] - p.Second[0]) + Math.Abs(p.First[2] - p.Second[2]) < 2));
		}
	}

	[Fact]
	public void KillsGiveXpAndTheLevelUpIsKeptAfterTheLevel()
	{
		string run = Fly(Play.NewSave(), "press Fire 600;seconds 10;press Pause 3;frames 5;screen;click Canvas/PauseMenu/Quit;seconds 4;screen");
		Assert.Contains("PauseMenu/Level: 1\n", run);
		Assert.Contains("PauseMenu/ExpText: 60 / 1000", run);
		Assert.Contains("MainMenu/Loadout/Level: 1\n", Play.LastScreen(run));
	}

	[Fact]
	public void TheSpecialWaitsForAFullBarAndHardcoreKillsGiveFiveTimesTheXp()
	{
		// UseSpecial pressed before any damage leaves the bar at 0 and plays no "B.Shot 4"; run[2]
		// shows the fill after 120 frames of fire.
		string[] run = Fly(Play.NewSave(), "press UseSpecial 3;frames 5;screen;press Fire 120;frames 120;screen").Split("scene: ");
		Assert.Contains("HUD/Special: fill 0\n", run[1]);
		Assert.DoesNotContain("B.Shot 4", run[1]);
		Assert.Contains("HUD/Special: fill 0.36\n", run[2]);
		string hard = Fly(Play.NewSave(s => Preset(s).selectedWeapon = 7), "press Fire 720;seconds 12;screen;press Pause 3;frames 5;screen",
			"call Canvas/MainMenu MainMenu.PlayHardcoreButton");
		Assert.Contains("HUD/Score: 000500", hard);
		Assert.Contains("PauseMenu/ExpText: 100 / 1000", hard);
	}

	[Fact]
	public void CustomGameKillsChargeTheSpecialAndTheHotBulletBurnsTheirEnemies()
	{
		string run = Fly(Play.NewSave(s => Preset(s).selectedWeapon = 2), "press Fire 900;seconds 4;tree;seconds 3;screen;seconds 8;screen",
			"click Canvas/MainMenu/CustomGames;frames 2;click Canvas/CustomGames/Play");
		Assert.Contains("PlaySFX Enemy Explosion", run);
		Assert.DoesNotContain("Exception", run);
		Assert.Contains("PAPER_HotShot_Burn [Explosion]", run); // a hit lit a burn
		Assert.DoesNotContain("HUD/Special: fill 0\n", run.Split("scene: ")[1]); // before the foes' shots down the plane, whose new one starts at 0
	}
}
