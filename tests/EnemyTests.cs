/*
 * Plays campaign levels, quick play and custom games on fresh saves and checks enemies, wingmen,
 * hazards and waves from the run's text. That text holds screens of "path: value" lines, trees
 * whose lines read "name [components] (x, y, z)", and logged lines. Level builds the script that
 * starts a level, and At reads positions back out of a tree. Most tests count or locate names in
 * slices of one output string cut at a marker.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	static string SavePath(string data) { return Path.Combine(data, "..", "SaveData.kgs"); }

	/// <summary>Boots, starts level n through its briefing (0 quick play), then runs the commands (separated by ';').</summary>
	static string Level(string data, int n, string commands)
	{
		// Quick play (n 0) starts from the main menu; any other n picks objective n, presses play
		// in level select, skips the briefing and starts from the pre-game screen.
		string start = n == 0 ? "call Canvas/MainMenu MainMenu.PlayButton; seconds 2"
			: "call ObjectiveManager ObjectiveManager.SetActiveIndex " + n + "; call Canvas/LevelSelect LevelSelectMenu.PlayButton; seconds 1; "
			+ "click Canvas/Dialogue/Skip; frames 2; click Canvas/ObjectivePreGame/Start";
		// Commands are joined and split again on "; ", so no command may hold "; " itself. For n
		// 12 and "tree" the steps run: seconds 3, SetActiveIndex 12, PlayButton, seconds 1, Skip,
		// frames 2, Start, tree.
		return Play.Run(data, ("seconds 3; " + start + "; " + commands).Split("; "));
	}

	/// <summary>Where the last tree shown before the end of run put the object named name.</summary>
	static Vector3 At(string run, string name)
	{
		// Leading spaces are trimmed so nested children match; the last match wins, and Last
		// throws if name never appears.
		string line = run.Split('\n').Last(l => l.TrimStart().StartsWith(name + " ["));
		// The position is what follows the last '(' with ')' and '\r' trimmed, so "  Wingman_1
		// [WingmanAlly] (3.5, 0, 12)" gives (3.5, 0, 12).
		var p = line.Substring(line.LastIndexOf('(') + 1).TrimEnd(')', '\r').Split(", ").Select(float.Parse).ToArray();
		return new Vector3(p[0], p[1], p[2]);
	}

	[Fact]
	public void WingmenFromTheObjectiveKeepFormationFireWithThePlayerAndShieldItAndTheAllyUsesItsSpecial()
	{
		string run = Level(Play.NewSave(), 18, "seconds 2; screen; tree Player_0; tree Wingman_1; tree Wingman_2; press Fire 30; frames 30; tree; seconds 3; tree");
		Assert.Contains("Canvas/HUD/Wingman0/Icon: sprite COMBAT", run);
		Assert.Contains("Canvas/HUD/Wingman1/Icon: sprite COMBAT", run);
		Assert.Contains("Canvas/HUD/Wingman1/Health: fill 0.8", run); // each wingman keeps its own HUD bar
		// Only output before the first player missile is searched, so positions come from trees
		// taken before firing.
		string start = run.Substring(0, run.IndexOf("PAPER_MissilesDefault ["));
		Assert.True(Vector3.Distance(At(start, "Wingman_1"), At(start, "WingmanSpawn0")) < 3);
		Assert.True(Vector3.Distance(At(start, "Wingman_2"), At(start, "WingmanSpawn1")) < 3);
		Assert.Contains("PAPER_MissilesDefault [Rigidbody, SphereCollider, PlayerMissile]", run);
		Assert.Contains("Ally_20 [WingmanAlly", run);
		Assert.Contains("Clone using special", run);
		Assert.Contains("Wingman_150 [WingmanSuperClone", run);
		Assert.Contains("Wingman_151 [WingmanSuperClone", run);

		// Split on "scene: ", [1] is the first screen with the wingman tree after it and [2] the
		// screen eight seconds later.
		string[] shield = Level(Play.NewSave(), 11, "seconds 2; screen; tree Wingman_1; seconds 8; screen").Split("scene: ");
		Assert.Contains("Canvas/HUD/Wingman0/Icon: sprite SHIELD", shield[1]);
		// The trailing newline makes the value exact, so a fill such as 0.85 does not pass.
		Assert.Contains("Canvas/HUD/Shield: fill 0.8\n", shield[1]);
		Assert.Contains("\n  Shield []", shield[1]);
		Assert.Contains("Canvas/HUD/Health: fill 0.8\n", shield[2]);
		Assert.DoesNotContain("Canvas/HUD/Shield: fill 0.8\n", shield[2]);
	}

	[Fact]
	public void TheAllysSuperClonesFireFromTheirOwnGunsWhileThePlayerFires()
	{
		string run = Level(Play.NewSave(), 18, "seconds 2; press Fire 600; seconds 6; tree");
		Assert.Contains("Wingman_150 [WingmanSuperClone", run);
		Assert.DoesNotContain("Exception", run);
		// The negative lookahead matches a bullet line whose position does not begin with "0, ",
		// so some bullet has an x other than 0.
		Assert.Matches(@"\nPAPER_BulletDefault \[.*\] \((?!0, )", run); // the player's own shots fly along x = 0
	}

	[Fact]
	public void LevelWavesSpawnFightDieWithScoreAndTheNextWaveComes()
	{
		string run = Level(Play.NewSave(), 12, "seconds 3; tree; seconds 9; screen; seconds 5; tree");
		string[] part = run.Split("Increasing Wave to: 1");
		Assert.Equal(2, part.Length);
		// Split count minus one counts the matches: two hunters in the tree taken before the wave
		// rose to 1.
		Assert.Equal(2, part[0].Split("Enemy_Hunter [HunterType").Length - 1);
		Assert.DoesNotContain("Canvas/HUD/Score: 000000", part[1]);
		Assert.DoesNotContain("Canvas/HUD/Exp: fill 0\n", part[1]);
		Assert.DoesNotContain("Canvas/HUD/Health: fill 0.8\n", part[1]);
		Assert.Contains("Enemy_Gunner [HunterType", part[1]);
		Assert.Contains("PAPER_Bullet_Enemy [Rigidbody, SphereCollider, EnemyBullet]", part[1]);
	}

	[Fact]
	public void PilotClonesBringTheirWeaponHealthDialogueSpecialsDecoysBarrageAndShield()
	{
		string data = Play.NewSave(s => { foreach (var p in s.unlocks.isPilotUnlocked) p.isUnlocked = true; });
		string eva = Level(data, 20, "seconds 5; screen; seconds 1; tree; seconds 3; screen; seconds 17; screen");
		Assert.Contains("Canvas/HUD/Enemy/Face: sprite EVA", eva);
		Assert.Contains("Canvas/HUD/Enemy/Plane: sprite ELEGANCE", eva);
		Assert.Contains("PAPER_MissilesDefault [Rigidbody, SphereCollider, PlayerMissile]", eva);
		string[] screens = eva.Split("scene: ");
		Assert.Contains("Enemy using special", screens[1]);
		Assert.DoesNotContain("Half of me", screens[2]); // her special's added health fills her bar too
		Assert.Matches(@"Canvas/HUD/Enemy/Health: fill 0\.[78]", screens[2]);
		Assert.Contains("Canvas/InGameDialogue/Text: Half of me is still better than all of you!", screens[3]);

		string professor = Level(data, 40, "seconds 8; tree");
		Assert.Contains("Enemy using special", professor);
		// Removing every Clone_-20 leaves a Clone_-2 only if another clone, such as Clone_-21,
		// appeared after the special.
		Assert.Contains("Clone_-2", professor.Substring(professor.IndexOf("Enemy using special")).Replace("Clone_-20", ""));
		Assert.DoesNotContain("OutOfRange", professor); // each decoy's shots find its own clone

		string shield = Level(data, 50, "seconds 2; tree Clone_-20; seconds 1; tree Clone_-20; seconds 2; tree Clone_-20");
		string[] at = shield.Split("Clone_-20 [EnemyPilotClone");
		Assert.Contains("  Shield []", at[1]);
		Assert.DoesNotContain("  Shield []", at[3]);

		string sebastian = Level(data, 60, "seconds 6; tree");
		Assert.Contains("PAPER_MissilesGuided_Sebastian [Rigidbody, SphereCollider, EnemyMissile]", sebastian);
	}

	[Fact]
	public void CustomGameModifiersAndScreenLasersBringHazardsThatHurtThePlayer()
	{
		string data = Play.NewSave(s => { foreach (int m in new[] { 0, 1, 10, 11, 14 }) s.unlocks.isModifierUnlocked[m] = s.selectedEnemies.modifierOn[m] = true; });
		// Clicks all six enemy toggles, Enemy0 to Enemy5, so no Enemy_ object appears and only
		// modifier hazards face the player.
		string off = string.Concat(Enumerable.Range(0, 6).Select(i => "click Canvas/CustomGames/EnemiesPanel/Enemy" + i + "; "));
		string run = Play.Run(data, ("seconds 3; click Canvas/MainMenu/CustomGames; frames 2; click Canvas/CustomGames/Modifiers; click Canvas/CustomGames/Enemies; "
			+ off + "click Canvas/CustomGames/Play; seconds 10; screen; tree; seconds 30; tree").Split("; "));
		foreach (string hazard in new[] { "AirMine_0 [Rigidbody, SphereCollider, EnemyMine]", "IonLaser_0 [Rigidbody, SphereCollider, LaserIon]",
			"RotatingTurret_0 [LaserRotation]", "PAPER_LaserBeam_Enemy [LineRenderer, LaserBeam]", "PAPER_MissilesGuided_Enemy [Rigidbody, SphereCollider, EnemyMissile]",
			"PAPER_Bullet_Enemy [Rigidbody, SphereCollider, EnemyBullet]" })
			Assert.Contains(hazard, run);
		Assert.DoesNotContain("Enemy_", run);
		Assert.DoesNotContain("Canvas/HUD/Health: fill 0.8\n", run);
		// The last tree is taken to begin at its final PlayerManager line, so only objects present
		// at the end are counted.
		string last = run.Substring(run.LastIndexOf("\nPlayerManager ["));
		Assert.InRange(last.Split("IonLaser_0 [").Length - 1, 1, 2); // spent ion lasers go back to the pool

		string lasers = Level(Play.NewSave(), 13, "seconds 3; screen; tree");
		Assert.DoesNotContain("Canvas/HUD/Health: fill 0.8\n", lasers);
		Assert.Contains("LaserCross [LaserCrossManager]", lasers);
	}

	[Fact]
	public void ArmedEnemiesShootThePlayerBeforeAnyRamsItAndTeleportersWrapRacersAcrossTheField()
	{
		string run = Level(Play.NewSave(), 15, "press Decellerate 480; seconds 6; tree; seconds 2");
		int ram = run.IndexOf("Enemy Explosion");
		// More than three parts means at least three hits before the first explosion, or in the
		// whole run if none happened.
		Assert.True(run.Substring(0, ram < 0 ? run.Length : ram).Split("Player_Hit").Length > 3);
		Assert.Contains("PAPER_Bullet_Enemy [Rigidbody, SphereCollider, EnemyBullet]", run);

		string race = Level(Play.NewSave(), 4, "seconds 13; " + string.Join("; ", Enumerable.Repeat("seconds 1; tree", 4)));
		// Each slice starts at the Teleporters line of one tree; its unindented Enemy_Racer lines
		// give that second's racer z values.
		var z = race.Split("Teleporters [").Skip(1).Select(t => t.Split('\n').Where(l => l.StartsWith("Enemy_Racer [")).Select(l => At(l, "Enemy_Racer").z).ToArray()).ToArray();
		// Some pair of following seconds, each with exactly two racers, must show a z change above
		// 150; racers are paired by their order in the tree.
		Assert.Contains(Enumerable.Range(1, z.Length - 1), i => z[i].Length == 2 && z[i - 1].Length == 2 && z[i].Zip(z[i - 1], (a, b) => Math.Abs(a - b)).Max() > 150);
	}

	[Fact]
	public void WavesMoveOnWhenEmptiedOrAfterTheirKillsAndCustomGamesSpawnOnlyToggledKinds()
	{
		string data = Play.NewSave();
		foreach (var (level, next) in new[] { (12, "Enemy_Gunner ["), (15, "Enemy_MineLayer [") })
		{
			string[] part = Level(data, level, "seconds 8; tree; seconds 6; tree").Split("Increasing Wave to: 1");
			Assert.Equal(2, part.Length);
			// Two parts means exactly one explosion was logged before the wave moved on.
			Assert.Equal(2, part[0].Split("Enemy Explosion").Length);
			Assert.DoesNotContain(next, part[0]);
			Assert.Contains(next, part[1]);
			Assert.DoesNotContain("Repeating Wave", part[1]); // the last wave's kinds all have foes left to send
		}
		string custom = Play.Run(data, "seconds 3", "click Canvas/MainMenu/CustomGames", "frames 2", "click Canvas/CustomGames/Enemies",
			"click Canvas/CustomGames/EnemiesPanel/Enemy4", "click Canvas/CustomGames/Play", "seconds 10", "tree");
		Assert.Contains("Enemy_Gunner [", custom);
		Assert.DoesNotContain("Enemy_Lancer [", custom);
	}

	[Fact]
	public void EnemyLasersHitAsEnergyAndUnderDotOnlyRamsHurtOnlyThePlayer()
	{
		string plain = Level(Play.NewSave(), 13, "seconds 2; screen");
		// Reads the first player health fill printed in a run, e.g. 0.55 from "Canvas/HUD/Health:
		// fill 0.55".
		Func<string, float> health = r => float.Parse(r.Split("Canvas/HUD/Health: fill ")[1].Split('\n')[0]);
		Assert.True(health(plain) < 0.8f);

		// After twelve seconds the player has been hit, yet no enemy exploded, the wave never
		// advanced and both hunters remain.
		string dot = Level(Play.NewSave(), 14, "seconds 12; tree");
		Assert.Contains("Player_Hit", dot);
		Assert.DoesNotContain("Enemy Explosion", dot);
		Assert.DoesNotContain("Increasing Wave", dot);
		Assert.Equal(2, dot.Split("Enemy_Hunter [").Length - 1);
	}
}
