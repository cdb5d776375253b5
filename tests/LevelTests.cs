using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LevelTests
{
	const string Hud = "Canvas/HUD/", Tip = "Canvas/Tutorial/", Say = "Canvas/InGameDialogue/Text: ";

	/// <summary>Boots as a new process would (no game over left from an earlier run), starts objective n (0 quick play,
	/// else through its briefing), then runs the commands (separated by "; ").</summary>
	static string Level(string data, int n, string commands)
	{
		string start = n == 0 ? "call Canvas/MainMenu MainMenu.PlayButton; seconds 2"
			: "call ObjectiveManager ObjectiveManager.SetActiveIndex " + n + "; call Canvas/LevelSelect LevelSelectMenu.PlayButton; seconds 1; "
			+ "click Canvas/Dialogue/Skip; frames 2; click Canvas/ObjectivePreGame/Start";
		return Play.Run(data, GameController.Reset, ("seconds 3; " + start + "; " + commands).Split("; "));
	}

	static string[] Screens(string run) { return run.Split("scene: ").Skip(1).ToArray(); }

	static string SavePath(string data) { return Path.Combine(data, "..", "SaveData.kgs"); }

	const string Coin = "GoldCoin(Clone) [SphereCollider, DroppedCoin]";

	// J30: the first enemy of level 5 shot down ahead (the plane slowed) drops a gold coin; it lies in the path and goes to the wallet.
	[Fact]
	public void ShotDownEnemyDropsACoinThePlayerFliesIntoAndBanks()
	{
		string run = Level(Play.NewData(), 5, "press Fire 600; press Decellerate 420; seconds 7; tree GoldCoin(Clone); seconds 4; screen");
		Assert.Contains(Coin, run);
		Assert.Contains("PlaySFX InGamePickup", run);
		Assert.Contains(Hud + "Bronze: fill 0.333", Play.LastScreen(run));
		Assert.Equal(1, CurrencyManager.i.wallet.goldCoins);
	}

	[Fact]
	public void ACoinLeftBehindExpires()
	{
		string run = Level(Play.NewData(), 5, "press Fire 400; press Decellerate 420; seconds 7; axis MoveHorizontal 1 600; tree GoldCoin(Clone); seconds 5; tree GoldCoin(Clone)");
		Assert.Contains(Coin, run);
		Assert.EndsWith("error: no object GoldCoin(Clone)\n", run);
		Assert.Equal(0, CurrencyManager.i.wallet.goldCoins);
	}

	[Fact]
	public void MinionDropsFollowThePercentagesWithOneBlueprintPerCooldownWhileBossesAlwaysDrop()
	{
		Level(Play.NewData(), 0, "seconds 1");
		var drops = Enumerable.Range(0, 4000).Select(_ => DropManager.Instance.AddItemToMinon()).Where(d => d).ToList();
		var kinds = drops.GroupBy(d => d.tag).ToDictionary(g => g.Key, g => g.Count());
		Assert.InRange(drops.Count, 700, 900); // minionDropChance 20 (%)
		Assert.Equal(1, kinds["Blueprint"]); // then 600 s of cooldown
		Assert.InRange(kinds["Coin"], 380, 520);
		Assert.InRange(kinds["Pickup"], 170, 280);
		Assert.InRange(kinds["Decal"], 50, 110);
		Assert.InRange(kinds["Skin"], 20, 60);
		Assert.Superset(new[] { "SilverCoin", "GoldCoin", "Decal_Circles", "Decal_Stripes" }.ToHashSet(), drops.Select(d => d.name).ToHashSet());
		var boss = Enumerable.Range(0, 1000).Select(_ => DropManager.Instance.AddItemToBoss()).ToList();
		Assert.InRange(boss.Count(d => !d), 0, 30);
		Assert.InRange(boss.Count(d => d && d.CompareTag("Blueprint")), 150, 250);
	}

	// Level 7 starts with a shield held: the HUD shows it, UseItem raises the plane's shield for five seconds.
	[Fact]
	public void HeldShieldShowsOnTheHudAndUseItemRaisesIt()
	{
		string run = Level(Play.NewData(), 7, "seconds 1.5; screen; press UseItem; frames 2; screen; tree Player_0/Shield; seconds 5; tree Player_0/Shield");
		string[] s = Screens(run);
		Assert.Contains(Hud + "HeldItem: sprite SHIELD_EXTRA", s[0]);
		Assert.Contains(Hud + "HeldItem: sprite NONE", s[1]);
		Assert.Matches(@"\nShield \[\] \(", s[1]);
		Assert.EndsWith("error: not active: Player_0/Shield\n", run);
	}

	// J31: level 4 is a one-lap race scored by the time left; flying its loop ends it with gold, its reward and a save.
	[Fact]
	public void RaceLapEarnsTheObjectiveWithItsRewardAndSaves()
	{
		string data = Play.NewData();
		string[] s = Screens(Level(data, 4, "axis MoveHorizontal 1 1200; seconds 2; screen; seconds 18; screen"));
		Assert.Contains(Hud + "Gold: fill 0.9", s[0]);
		Assert.Contains("Canvas/SimCompleted/Text: Sim Completed", s[1]);
		Assert.Equal(2, Laps.currentLap);
		SaveData save = SaveLoad.Load(SavePath(data));
		Assert.Equal(1, save.highestReachedLevel);
		Assert.True(save.unlocks.isModifierUnlocked[0]);
		Assert.Equal(3, save.medals[4].highestPrevMedal);
	}

	// Level 7 is won by staying in the air to its time, a pilot-clone level (20) by shooting down its one clone; either
	// win opens the next level.
	[Theory]
	[InlineData(7)]
	[InlineData(20)]
	public void SurvivingToTheTimeOrShootingDownTheCloneWinsAndOpensTheNextLevel(int level)
	{
		string data = Play.NewData();
		Play.Run(data, "seconds 3");
		SaveData save = SaveLoad.Load(SavePath(data));
		save.highestReachedLevel = level - 1;
		SaveLoad.Save(SavePath(data), save);
		string run = Level(data, level, "press Fire 7800; seconds 125; screen");
		Assert.Contains("Canvas/SimCompleted/Text: Sim Completed", Play.LastScreen(run));
		Assert.Equal(level, SaveLoad.Load(SavePath(data)).highestReachedLevel);
	}

	// Kills (level 1, bronze 5), score (6, bronze 1000 points before the combo) and time flown (7, bronze 30 s); each
	// HUD timer counts the time flown from 0, the survival level's too.
	[Theory]
	[InlineData(1, "Bronze: fill 0.2")]
	[InlineData(6, "Bronze: fill 0.1")]
	[InlineData(7, "Bronze: fill 0.267")]
	public void ObjectiveKindsTrackTheirProgressOnTheHud(int level, string medal)
	{
		string run = Level(Play.NewData(), level, "press Fire 600; seconds 8; screen");
		Assert.Contains(Hud + "Score: 000200", run);
		Assert.Contains(Hud + medal, run);
		Assert.Contains(Hud + "Timer: 0:08", run);
	}

	// Flying straight passes only the first checkpoint: the lap begins, the next one is marked, the time passes the gold mark.
	[Fact]
	public void LapsCountCheckpointsInOrderAndTheMedalFallsWithTheTime()
	{
		string run = Level(Play.NewData(), 4, "seconds 2; tree Canvas; seconds 4; tree Canvas; seconds 19; screen");
		Assert.Equal(new[] { 1, 1 }, new[] { Laps.currentLap, Laps.currentCheckpoint });
		Assert.Equal(Color.green, Laps.checkpointA[1].GetComponent<Renderer>().material.color);
		Assert.Equal(Color.red, Laps.checkpointA[0].GetComponent<Renderer>().material.color);
		var shown = Regex.Matches(run, @"  (Marker|Arrow)\(Clone\) \[Image\] \(\d").Select(m => m.Groups[1].Value);
		Assert.Equal(new[] { "Marker", "Arrow" }, shown); // on screen, then at the border
		string last = Play.LastScreen(run);
		Assert.Contains(Hud + "Timer: 0:35.00", last);
		Assert.Contains(Hud + "Silver: fill 0.667", last);
		Assert.Contains(Hud + "Gold: fill 0\n", last);
		Assert.DoesNotContain("Sim Completed", last);
	}

	// J32: the custom game's night rain sets the camera's states, spawns rain clouds that drift, and brings the storm.
	[Fact]
	public void NightRainSetsTheCameraRainCloudsAndStormWhileAClearDayHasNone()
	{
		string run = Play.Run(Play.NewData(), GameController.Reset, "seconds 3", "click Canvas/MainMenu/CustomGames", "frames 2",
			"click Canvas/CustomGames/Map", "click Canvas/CustomGames/MapPanel/Time2", "click Canvas/CustomGames/MapPanel/Weather1",
			"click Canvas/CustomGames/Play", "seconds 3", "tree EnvironmentSpawner", "tree Clouds", "seconds 1", "tree Clouds");
		var cam = GameObject.Find("Main Camera").GetComponent<Animator>();
		Assert.Equal(new[] { false, true }, new[] { cam.GetBool("isDay"), cam.GetBool("isRain") });
		Assert.Contains("[gWeather] Lightning", run);
		Assert.Contains("[gWeather] Thunder", run);
		Assert.Contains("  CANYON(Clone) []", run);
		var x = run.Split("\nClouds [] ").Skip(1).Select(t => Regex.Matches(t, @"\n  RainCloud \[CloudMove\] \((.*?), ")
			.Select(m => float.Parse(m.Groups[1].Value)).ToArray()).ToArray();
		Assert.True(x[0].Length >= 8 && x[1].Length > x[0].Length);
		Assert.True(x[1][0] < x[0][0]); // the first cloud a second later, moved along -x
		Assert.DoesNotMatch(@"  (Cloud1|Cloud2|NightCloud) \[", run);

		run = Level(Play.NewData(), 0, "tree Clouds; tree EnvironmentSpawner");
		Assert.True(GameObject.Find("Main Camera").GetComponent<Animator>().GetBool("isDay"));
		Assert.DoesNotContain("[gWeather]", run);
		Assert.Matches(@"  Cloud[12] \[CloudMove\]", run);
		Assert.Matches(@"  (CANYON|CANYON2|DESERT|MOUNTAIN)\(Clone\) \[\]", run); // quick play's random landscape
	}

	// J32: far from the world's middle the clouds keep coming around the path flown: those of the last minute lie on average
	// behind the plane (it flies along z), not ahead of it at twice its distance from the middle.
	[Fact]
	public void CloudsKeepComingAroundThePlaneAsItFliesAway()
	{
		string off = string.Concat(Enumerable.Range(0, 6).Select(i => "click Canvas/CustomGames/EnemiesPanel/Enemy" + i + "; "));
		Play.Run(Play.NewData(), GameController.Reset, ("seconds 3; click Canvas/MainMenu/CustomGames; frames 2; click Canvas/CustomGames/Enemies; " + off
			+ "click Canvas/CustomGames/Play; seconds 90").Split("; "));
		var clouds = GameObject.Find("Clouds").transform; // one a second
		float z = Enumerable.Range(clouds.childCount - 60, 60).Average(i => clouds.GetChild(i).position.z);
		Assert.InRange(z, 0, GameObject.Find("Player_0").transform.position.z);
	}

	// J33: level 2's tutorial holds the weapons and the enemies until the turn, then the fire, are held long enough.
	[Fact]
	public void TutorialBlocksControlsUntilTheNamedActionsAreHeldLongEnough()
	{
		string run = Level(Play.NewData(), 2, "seconds 3; press Fire 90; frames 90; screen; axis MoveHorizontal 1 150; frames 150; seconds 3; screen; "
			+ "press Fire 30; frames 30; seconds 1; screen; press Fire 90; frames 90; screen; seconds 4; screen; press Fire 900; seconds 13; screen");
		string[] s = Screens(run);
		Assert.Contains(Tip + "Text: Welcome to flight school! Steer left and right to turn.", s[0]);
		Assert.Contains(Tip + "TopGlyph/Key: Move Right is assigned to D", s[0]);
		Assert.DoesNotContain("B.Shot", run.Substring(0, run.IndexOf("scene: "))); // the weapons are held
		Assert.Contains(Tip + "Text: Nice turning! Now hold Fire to shoot.", s[1]);
		Assert.Contains(Tip + "TopGlyph/Key: Fire is assigned to Space", s[1]);
		Assert.Contains("B.Shot", s[1]);
		Assert.Contains(Tip + "Text: Nice turning!", s[2]); // half a second of fire is not enough
		Assert.Contains(Tip + "Text: Good shooting!", s[3]);
		Assert.Contains(Hud + "Timer: 0:0", s[4]); // the level's clock and spawner waited for the tutorial
		Assert.DoesNotContain(Tip, s[4]);
		Assert.Contains(Hud + "Popup5/Text: Overheated!", s[5]); // past the last tip an overheat goes on without a tip
		Assert.DoesNotContain("Error:", run);
	}

	// J34: level 9's opening lines come one by one, typed, while the spawner waits; a hit below 95% health brings its
	// line, then the HUD is back.
	[Fact]
	public void InGameDialogueTypesItsLinesHoldsTheSpawnerAndSpeaksAtTheHealthMark()
	{
		string[] s = Screens(Level(Play.NewData(), 9, "frames 65; screen; seconds 3; screen; seconds 5; screen; tree; seconds 5; screen; tree; "
			+ "seconds 19; screen; seconds 4; screen; seconds 3; screen"));
		Assert.Contains(Say + "Hold", s[0]);
		Assert.DoesNotContain("my word.", s[0]);
		Assert.Contains(Say + "Hold on, the enemies wait for my word.", s[1]);
		Assert.Contains(Say + "Now! Bring them down!", s[2]);
		Assert.DoesNotContain("\nEnemy_", s[2]);
		Assert.Contains("\nEnemy_Hunter [", s[3]);
		Assert.Contains(Say + "Ouch, I took a hit!", s[4]);
		Assert.DoesNotContain(Say, s[5] + s[6]);
		Assert.Contains(Hud + "Timer:", s[6]);
	}

	// J35: with the scanner and radar equipped the HUD follows throttle, overheat and a kill (score, combo, XP, special);
	// popups show the damage, arrows track the enemies and a hit enemy's health bar shows.
	[Fact]
	public void HudFollowsTheGameWithDamagePopupsMarkersAndHealthBars()
	{
		string data = Play.NewData();
		Play.Run(data, "seconds 3");
		SaveData save = SaveLoad.Load(SavePath(data));
		save.planeStats[save.selectedPreset].upgradeSlot1 = (int)UpgradeType.SCANNER;
		save.planeStats[save.selectedPreset].upgradeSlot2 = (int)UpgradeType.EXTENDEDRADAR;
		SaveLoad.Save(SavePath(data), save);
		string run = Level(data, 0, "press Fire 600; axis Accelerate 1 30; frames 30; screen; seconds 3; tree Canvas; "
			+ string.Join("; ", Enumerable.Repeat("frames 10; screen", 12)) + "; tree Canvas");
		string[] s = Screens(run);
		Assert.Contains(Hud + "Throttle: fill 0.7", s[0]);
		Assert.Contains(Hud + "Weapon0/Overheat: fill 0.", s[0]);
		foreach (var shown in new[] { "Score: 000200", "Combo: 2x", "Exp: fill 0.4", "Special: fill 0." }) Assert.Contains(Hud + shown, s[^1]);
		Assert.Matches(@"DamagePopup\(Clone\)/Text: \d+", run);
		Assert.Matches(@"Canvas/HealthBar\(Clone\): fill 0\.\d+", run);
		var arrows = Regex.Matches(run, @"  Arrow\(Clone\) \[Image\] \((.*)\)").Select(m => m.Groups[1].Value).ToArray();
		Assert.True(arrows.Length >= 2);
		Assert.NotEqual(arrows[0], arrows[arrows.Length / 2]);
	}
}
