/*
 * Plays the sample level from the title's preview with the harness's simulated frames, mouse and
 * keys, then checks single game rules by calling tower, enemy and wave methods directly. The play
 * cases go through Play, which starts the title and clicks the preview, or Started, which also
 * waits out the countdown. The rule cases use Tower, which loads _Sandbox the first time and keeps
 * its GameLogic in the game field. Placing aims through Camera.main's world-to-screen mapping,
 * offset by the selector's 5 and 26 pixels. Many rule cases then set Time.timeScale to 0, so that
 * only their direct calls change state, or to 6 to hurry frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// A level played from the title's preview (Short Circuit: its route runs (-39,-15) (1,-15) (1,15) (41,15) once
// centred), then the rules the game rests on.
public class SandboxTests : GameTest
{
	GameLogic game;

	/// <summary>
	/// Both StartGame and the preview click come first, so game is set only once the level has
	/// loaded.
	/// </summary>
	GameLogic Play(bool firstPlay = false)
	{
		StartGame();
		// firstPlay is set after the title loads and before the preview is clicked: true gives the
		// first-play help, false the countdown.
		GameManager.firstPlay = firstPlay;
		// Forty frames let the level load and build before _GameLogic is looked up.
		Click("D_BOX_SQUARE_W", 40);
		return game = Find<GameLogic>("_GameLogic");
	}

	// past the countdown
	GameLogic Started()
	{
		Play();
		Host.Frames(200);
		return game;
	}

	/// <summary>
	/// Each key gets a frame of its own, and one more frame at the end lets the result show.
	/// </summary>
	static void Keys(params string[] keys)
	{
		foreach (string k in keys)
		{
			Host.Key(k);
			Host.Frames(1);
		}
		Host.Frames(1);
	}

	static Vector3 ScreenAt(float x, float z) { return Camera.main.WorldToScreenPoint(new Vector3(x, 0, z)); }

	// the selector sits 5 and 26 pixels off the mouse
	static void MouseTo(float x, float z)
	{
		Vector3 s = ScreenAt(x, z);
		Host.Mouse(s.x - 5, s.y - 26);
		Host.Frames(2);
	}

	static void MouseClick()
	{
		Host.MouseDown();
		Host.Frames(1);
		Host.MouseUp();
		Host.Frames(2);
	}

	// as the player buys one: browse to it in the shop, pick it, release the mouse where it should stand
	static TowerLogic Place(int kind, float x, float z)
	{
		// Steps left stop at the first tower, as the placement theory shows, so kind then counts
		// steps right from it, and Place(3, ...) buys the Gun.
		for (int i = 0; i < Scenes.TowerNames.Length; i++)
			Click("TOWER_BUTTON_LEFT");
		for (int i = 0; i < kind; i++)
			Click("TOWER_BUTTON_RIGHT");
		Click("TOWER_BUTTON");
		MouseTo(x, z);
		MouseClick();
		// space afterwards drops the shop's pick, as the controls test shows, so the next buy
		// starts clear.
		Keys("space");
		// The last tower the tag search returns is taken to be the one just built.
		return GameObject.FindGameObjectsWithTag("tower").Last().GetComponent<TowerLogic>();
	}

	static List<T> All<T>(string tag) where T : Component
	{
		return GameObject.FindGameObjectsWithTag(tag).Select(g => g.GetComponent<T>()).ToList();
	}

	static string LastVoice() { return Find<AudioSource>("_VoiceOver").lastPlayed.name; }

	[Fact]
	public void ThePreviewStartsTheLevelWithHelpOnAFirstPlayElseACountdown()
	{
		Play(true);
		Assert.Equal(4, game.wayPoints.length);
		// The road objects not named mesh number six for this four-join route.
		Assert.Equal(6, GameObject.FindGameObjectsWithTag("road").Count(g => g.name != "mesh"));
		Vector3 end = (Vector3)game.wayPoints[3], cpu = GameObject.Find("CPU(Clone)").transform.position;
		// Rounded to one place, the last join and the CPU both sit at (41, 15), the end of the
		// route.
		Assert.Equal(new[] { 41f, 15f, 41f, 15f }, new[] { end.x, end.z, cpu.x, cpu.z }.Select(v => (float)Math.Round(v, 1)));
		Assert.NotNull(GameObject.Find("Bluetooth(Clone)"));
		Assert.NotNull(GameObject.Find("Capacitor(Clone)"));
		// Voice-over is off before the help's start, so no clip has played by the time firstStart
		// shows.
		GameManager.opt_voiceover = false;
		Host.Frames(300);
		Assert.True(game.gameStarted);
		Assert.Null(Find<AudioSource>("_VoiceOver").lastPlayed);
		Assert.True(Shows("button: firstStart"));
		Click("firstStart", 2);
		Assert.False(GameManager.firstPlay);
		Assert.False(Shows("button: firstStart"));

		// Reset clears the engine and the statics before a second run, which this time shows the
		// countdown.
		Reset();
		Play();
		Assert.True(Shows("label: get ready..."));
		// "start in 3" shows 40 frames after "get ready...". Within 150 more frames the game
		// starts with "go!", the commencing voice and $25 of money.
		Host.Frames(40);
		Assert.True(Shows("label: start in 3"));
		Assert.False(game.gameStarted);
		Host.Frames(150);
		Assert.True(game.gameStarted);
		Assert.Equal("go!", game.countdown);
		Assert.Equal("commencing", LastVoice());
		Assert.True(Shows("label: $25"));
	}

	[Fact]
	public void WavesComeInAtASpawnPointFollowTheRouteAndPromote()
	{
		Started();
		GameManager.opt_skiprank = true;
		// Wave 9 plus one NEXT_WAVE makes wave 10, which gives the first promotion, rank 1.
		game.waveNum = 9;
		Click("NEXT_WAVE", 2);
		Assert.Equal(1, game.myRank);
		Assert.True(Shows("box: Congratulations!"));
		Assert.True(Shows("label: Strike Trooper"));
		Assert.Equal("promoted", LastVoice());
		// The wave-10 message shows 100 frames later, and Continue brings the time scale back to
		// 1.
		Host.Frames(100);
		Assert.True(Shows("label: You Have reached wave 10 !!"));
		Click("Continue", 2);
		Assert.Equal(1, Time.timeScale);
		// Wave 10's spawner stands on spawn_2; wave 11's, after the next call, stands on spawn_1.
		Assert.Equal(GameObject.Find("spawn_2").transform.position, GameObject.Find("Spawn_10").transform.position);
		Assert.True(Shows("image: wave_graphic10"));
		Host.Frames(110);
		Assert.True(Shows("image: wave_graphic9"));
		Assert.NotEmpty(All<EnemyLogic>("enemy"));
		// EnemyFollow is on the route's first leg, at z -15 between x -39 and 1.
		Vector3 follower = GameObject.Find("EnemyFollow").transform.position;
		Assert.Equal(-15, follower.z, 2);
		Assert.InRange(follower.x, -39, 1);

		Click("NEXT_WAVE", 2);
		Assert.Equal(2, game.numEnemySpawners);
		Assert.Equal(GameObject.Find("spawn_1").transform.position, GameObject.Find("Spawn_11").transform.position);
		// With two spawners active, NEXT_WAVE is no longer offered.
		Assert.False(Shows("button: NEXT_WAVE"));
	}

	[Fact]
	public void TheTenthEnemyThroughEndsTheGame()
	{
		Started();
		Click("NEXT_WAVE");
		// Each ']' raises the speed by 1, up to the cap of 6, so five presses take it from 1 to 6.
		Keys("]", "]", "]", "]", "]");
		// Waits up to 300 frames for the first enemy to get through, which shows enemy_win1 and
		// plays the danger voice.
		for (int i = 0; i < 300 && game.enemiesSucceded == 0; i++)
			Host.Frames(1);
		Assert.True(Shows("image: enemy_win1"));
		Assert.Equal("danger", LastVoice());
		for (int i = 0; i < 600 && !game.gameOver; i++)
			Host.Frames(1);
		Host.Frames(2);
		// Ten enemies through end the game, and the game-over screen puts the time scale back to
		// 1.
		Assert.Equal(10, game.enemiesSucceded);
		Assert.Equal("gameover", LastVoice());
		Assert.Equal(1, Time.timeScale);
		List<string> screen = Screen();
		foreach (string line in new[] { "box: G A M E  O V E R !", "label: Strike Ensign", "label: 2", "label: $25", "label: $0", "field: Quamelin", "label: Score Saving Disabled in demo" })
			Assert.Contains(line, screen);
		Click("Main Menu", 3);
		Assert.NotNull(GameObject.Find("MenuGUI"));
	}

	[Fact]
	public void BrowseThenBuyATowerOnFreeGround()
	{
		Started();
		Click("TOWER_BUTTON_RIGHT");
		// One step right shows the Laser's name, price, text and three ranges.
		foreach (string line in new[] { "label: Laser", "label: $25", "label: A beam that burns while the target stays in range.", "label: 9u..15u", "label: 40.0p/m..66.7p/m", "label: 15hp..43hp" })
			Assert.Contains(line, Screen());
		Click("TOWER_BUTTON_RIGHT");
		Click("TOWER_BUTTON_RIGHT");
		Click("TOWER_BUTTON_RIGHT");
		// Four steps right show towerImage128r4, and the buy click leaves nothing picked.
		Assert.True(Shows("image: towerImage128r4"));
		Click("TOWER_BUTTON");
		Assert.Null(game.myNewItem);

		Click("TOWER_BUTTON_LEFT");
		// One step back is the Gun, which can be bought.
		Click("TOWER_BUTTON", 2);
		Assert.Equal("Gun", game.myNewItem.name);
		ObjectSelector selector = Find<ObjectSelector>("_ObjectSelector");
		// (1, -15) is a join of the route and shows the bad marker; (-20, -10) is free ground and
		// shows the good one.
		MouseTo(1, -15);
		Assert.True(selector.selectionBad.gameObject.active);
		MouseTo(-20, -10);
		Assert.True(selector.selectionGood.gameObject.active);
		MouseClick();
		Vector3 at = GameObject.Find("Gun(Clone)").transform.position;
		Assert.Equal(new Vector3(-20, 0, -10), new Vector3(Mathf.Round(at.x), at.y, Mathf.Round(at.z)));
		// The Gun costs 10, so money goes from 25 to 15 and spent to 10, and the count reads 1/1.
		Assert.Equal(15, game.money);
		Assert.Equal(10, game.spent);
		Assert.True(Shows("label: 1/1"));
	}

	[Fact]
	public void ATowerPickedAfterAnotherHasItsOwnCostAndRadius()
	{
		Started();
		// The first tower is picked and then dropped with space, so the later Gun must bring its
		// own cost, 10 of 15, and its own radius.
		Click("TOWER_BUTTON");
		Keys("space");
		game.money = 15;
		TowerLogic gun = Place(3, -20, -10);
		Assert.Equal("Gun", gun._name);
		Assert.Equal(5, game.money);
		// The ring's scale is radius / 5.9, so the Gun's radius 8 gives about 1.356.
		Assert.Equal(8 / 5.9f, Find<ObjectSelector>("_ObjectSelector").newradius.localScale.x, 4);
	}

	[Fact]
	public void EachTowerFightsItsOwnWayAndKillsPayTheWave()
	{
		Started();
		game.money = 1000;
		// Builds eight towers, kinds 0 to 7, along z -11, starting at x -36 and spaced 4.5 apart.
		TowerLogic[] towers = Enumerable.Range(0, 8).Select(i => Place(i, -36 + 4.5f * i, -11)).ToArray();
		// Tower 5 takes 4 damage and must be back at 100 by frame 120, healed by the Health tower,
		// kind 6, next to it.
		towers[5].ApplyDamage(4);
		int money = game.money;
		HashSet<string> seen = new HashSet<string>(), kinds = new HashSet<string> { "Missile's missile", "Laser's laser", "Flame's flame", "Gun's bullet", "Cannon's shell", "Lightning's lightning", "Health's health", "Fighter(Clone)", "Money(Clone)", "Explosion(Clone)" };
		// Runs until every listed shot and effect has been seen and more than five enemies are
		// dead, for at most 1600 frames.
		for (int i = 0; i < 1600 && !(seen.IsSupersetOf(kinds) && game.enemiesDestroyed > 5); i++)
		{
			if (i == 120)
			{
				Assert.Equal(100, towers[5]._health);
				// At frame 120 the armour multiplier is set to 4 and another wave is called.
				game.enemyArmourMultiplier = 4;
				Click("NEXT_WAVE");
			}
			Host.Frames(1);
			seen.UnionWith(GameObject.FindGameObjectsWithTag("Untagged").Select(g => g.name));
			if (i % 150 == 0)
				Assert.InRange(GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "Fighter(Clone)"), 0, 3);
			GameObject coin = GameObject.Find("Money(Clone)");
			// Find gives null when no coin exists, and null tests false, so a coin is checked only
			// while one is out.
			if (coin)
				Assert.Equal("$1 True", coin.GetComponent<TextMesh>().text + " " + coin.GetComponent<ParticleEmitter>().emit);
		}
		Assert.Subset(seen, kinds);
		// Each kill in these early waves pays $1, so money rose by exactly the number of enemies
		// destroyed.
		Assert.Equal(money + game.enemiesDestroyed, game.money);
		Assert.InRange(towers.Sum(t => t._kills), 1, game.enemiesDestroyed);
		// aimed bullets and shells hit enemies on the move
		Assert.All(new[] { towers[3], towers[4] }, t => Assert.NotEqual(0, t._kills));
	}

	[Fact]
	public void EnemyShotsAndMissilesWreckTowers()
	{
		Started();
		game.money = 100;
		// Health towers that do not heal: one where missiles come round the corner, one that turrets face head-on
		TowerLogic[] towers = { Place(6, 6, -15), Place(6, 30, 19) };
		foreach (TowerLogic t in towers)
		{
			// With _rate 1000 and 40 damage, each Health tower starts at 60 with no smoke.
			t._rate = 1000;
			t.ApplyDamage(40);
			Assert.False(t.mySmoke.emit);
		}
		Click("NEXT_WAVE");
		Keys("]");
		HashSet<int> hits = new HashSet<int>();
		HashSet<string> seen = new HashSet<string>();
		// A destroyed tower tests false, so the loop runs until both are gone, for at most 3000
		// frames.
		for (int i = 0; i < 3000 && towers.Any(t => t); i++)
		{
			int[] health = towers.Select(t => t ? t._health : 0).ToArray();
			Host.Frames(1);
			seen.UnionWith(GameObject.FindGameObjectsWithTag("Untagged").Select(g => g.name));
			for (int k = 0; k < 2; k++)
				if (towers[k] && towers[k]._health < health[k])
				{
					hits.Add(health[k] - towers[k]._health);
					// Smoke shows exactly when health is below 55; from 60, a 5 hit leaves 55 and
					// no smoke, while a 15 hit leaves 45 and smoke.
					Assert.Equal(towers[k]._health < 55, towers[k].mySmoke.emit);
				}
		}
		Assert.DoesNotContain(towers, t => t);
		// hits must hold both a 5 and a 15, since the first set given to Subset is the superset.
		Assert.Subset(hits, new HashSet<int> { 5, 15 });
		Assert.Subset(seen, new HashSet<string> { "Enemy Projectile", "Enemy Missle", "Explosion(Clone)" });
		// Each wrecked tower leaves one scorch mark under _ScorchElements.
		Assert.Equal(2, GameObject.Find("_ScorchElements").transform.Cast<Transform>().Count());
		Assert.Equal(0, game.numTowers);
	}

	[Fact]
	public void ASelectedTowerUpgradesAndIsDestroyedAndAnEnemyShowsItsWindow()
	{
		Started();
		game.money = 200;
		TowerLogic gun = Place(3, -20, -10);
		Vector3 s = ScreenAt(-20, -10);
		// Clicking the tower's own screen point, without the selector offset, selects it and opens
		// its window.
		Host.Mouse(s.x, s.y);
		MouseClick();
		foreach (string line in new[] { "window: Details: Gun", "label: Value $10", "button: $2", "label: MAX", "button: $10" })
			Assert.Contains(line, Screen());
		// Keys 2, 3 and 4 buy one step each of damage, rate and radius at $10, and the $20 button
		// buys a second damage step, leaving 140.
		Keys("2", "3", "4");
		Click("$20", 2);
		Assert.Equal(new[] { 2, 1, 1 }, new[] { gun.damagePointer, gun.ratePointer, gun.radiusPointer });
		Assert.Equal(200 - 10 - 10 - 10 - 10 - 20, game.money);
		Assert.Equal(6 + 3 + 3, gun._damage);
		Assert.Equal(10, gun._radius);
		// Two more damage steps cost 30 and 40, and the third key press finds damage at MAX. That
		// leaves pointer 4, damage 18 and $70.
		Keys("2", "2", "2");
		Assert.Equal(4, gun.damagePointer);
		Assert.Equal(140 - 30 - 40, game.money);
		Assert.Equal(6 + 12, gun._damage);
		Assert.Equal(2, Screen().Count(l => l == "label: MAX"));

		// At wave 3, key 1 repairs 30 damage for $9, and the value becomes the Gun's 10 plus the
		// upgrades' 120 plus the 9.
		game.waveNum = 3;
		gun.ApplyDamage(30);
		Host.Frames(2);
		Keys("1");
		Assert.Equal(100, gun._health);
		Assert.Equal(70 - 9, game.money);
		Assert.Equal(10 + 120 + 9, gun._value);
		// Selling for $27 asks Sure? first; confirming removes the gun and pays the 27.
		Click("$27", 2);
		Assert.True(Shows("button: Sure?"));
		Click("Sure?", 3);
		Assert.False(gun);
		Assert.Equal(61 - 27, game.money);
		Assert.Equal(0, game.numTowers);

		Click("NEXT_WAVE");
		Host.Frames(150);
		// An enemy clicked at its exact screen point opens a window with its name and health.
		EnemyLogic enemy = All<EnemyLogic>("enemy").First();
		Vector3 e = Camera.main.WorldToScreenPoint(enemy.transform.position);
		Host.Mouse(e.x, e.y);
		MouseClick();
		Assert.True(Shows("window: Details: " + enemy._name));
		Assert.True(Shows("label: " + enemy.myHealth + " hp "));
	}

	[Fact]
	public void ControlsPauseSpeedZoomClearOptionsAndQuit()
	{
		Play();
		Host.Frames(5);
		// Escape five frames in goes straight back to the title; later in play, escape asks first.
		Keys("escape");
		Assert.NotNull(GameObject.Find("MenuGUI"));
		Host.Frames(40);
		Click("D_BOX_SQUARE_W", 40);
		game = Find<GameLogic>("_GameLogic");
		Host.Frames(200);
		// p pauses the game at time scale 0, and Continue Game clears gamePause.
		Keys("p");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shows("label: G A M E  P A U S E D"));
		Assert.True(Shows("label: Clear Selection"));
		Click("Continue Game", 2);
		Assert.False(game.gamePause);
		// Three presses of ']' show 4.0, four presses of '[' go back to 1, and seven presses stop
		// at the cap of 6.
		Keys("]", "]", "]");
		Assert.True(Shows("label: 4.0"));
		Keys("[", "[", "[", "[");
		Assert.Equal(1, Time.timeScale);
		Keys("]", "]", "]", "]", "]", "]", "]");
		Assert.Equal(6, Time.timeScale);
		Keys("left ctrl");
		Assert.True(game.amZooming);
		Click("TOWER_BUTTON", 2);
		Assert.NotNull(game.myNewItem);
		Keys("space");
		Assert.Null(game.myNewItem);

		// boxEmpty opens the options. D_ARROW_R turns the sound off, the slider sets the volume to
		// 0.5, and the voice-over button turns voice-over off. Closing the options saves the
		// settings to PlayerPrefs.
		Click("boxEmpty", 2);
		Assert.True(game.mini_options);
		Assert.True(Shows("label: 50 fps"));
		Click("D_ARROW_R", 2);
		Assert.True(Shows("label: Sound Off"));
		Host.Slide(0.5f);
		Click("Play Voice Over", 2);
		Click("boxEmpty", 2);
		// The defaults given to GetFloat and GetInt differ from the expected values, so a key that
		// was never written fails the check.
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("opt_volume", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("opt_voiceover", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("opt_sound", 3));

		Keys("escape");
		foreach (string line in new[] { "box: W A N T  T O  Q U I T ?", "button: Continue Game", "button: Main Menu" })
			Assert.Contains(line, Screen());
		Click("Continue Game", 2);
		Assert.False(game.gameOver);
		// Continue in the quit dialog keeps the speed at 6.
		Assert.Equal(6, Time.timeScale);
		Keys("escape");
		Click("Main Menu", 3);
		Assert.NotNull(GameObject.Find("MenuGUI"));
	}

	// rules

	// a game loaded straight into the level, paused so that only the calls below act
	TowerLogic Tower(int kind, float x, float z)
	{
		// The scene loads only on the first call in a test; later calls reuse game and just add a
		// tower.
		if (game == null)
		{
			StartGame();
			Load("_Sandbox");
			game = Find<GameLogic>("_GameLogic");
		}
		Transform prefab = Find<GameGUI>("_GameGUI").towerObjects[kind];
		// The prefab comes straight from _GameGUI's towerObjects and is instantiated at (x, 0, z),
		// bypassing the shop and the selector.
		TowerLogic t = ((Transform)UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.identity)).GetComponent<TowerLogic>();
		Host.Frames(1);
		return t;
	}

	static Transform Target(float x, float z)
	{
		// A bare object on the enemy layer with a collider, which the tower target checks below
		// find.
		GameObject g = new GameObject("target");
		g.layer = Scenes.EnemyLayer;
		g.AddComponent<Collider>();
		g.transform.position = new Vector3(x, 0, z);
		return g.transform;
	}

	[Fact]
	public void ALevelOfTwoWaypointsIsBuilt()
	{
		StartGame();
		// The stored first level's route is cut to two joins before _Sandbox loads, and the CPU
		// then stands at the second join's x.
		GameManager.s3Levels[0].lWaypoints = "-20,0|20,0";
		Load("_Sandbox");
		game = Find<GameLogic>("_GameLogic");
		Assert.Equal(2, game.wayPoints.length);
		Assert.Equal(((Vector3)game.wayPoints[1]).x, GameObject.Find("CPU(Clone)").transform.position.x, 2);
	}

	[Fact]
	public void TheLightComesBackOnAfterItsReset()
	{
		Tower(3, 0, 0);
		lightMover sun = Find<lightMover>("Light");
		// With the counter at 760 and the intensity at 0, the light is up again within 120 frames.
		sun.myTimeCounter = 760;
		sun.myLight.intensity = 0;
		Host.Frames(120);
		Assert.True(sun.myLight.intensity > 0);
	}

	[Fact]
	public void ShotTimerAndTargets()
	{
		TowerLogic gun = Tower(3, 0, 0);
		// With _rate 1, canShoot is false after 40 frames and true after 50; a true answer uses
		// the shot up, so the next call is false.
		gun._rate = 1;
		Host.Frames(40);
		Assert.False(gun.canShoot());
		Host.Frames(10);
		Assert.True(gun.canShoot());
		Assert.False(gun.canShoot());

		// At time scale 0 the targets stay where they are put.
		Time.timeScale = 0;
		Target(20, 0);
		// The target at 20 is out of reach, and the one 3 away is chosen first. Moved to 7 away,
		// it is kept even though the one at 5 is nearer. At 30 away, the gun switches to the one
		// at 5.
		Transform far = Target(5, 0), near = Target(0, -3);
		Assert.True(gun.activeTarget());
		Assert.Equal(near, gun._myTarget);
		near.position = new Vector3(0, 0, -7);
		Assert.True(gun.activeTarget());
		Assert.Equal(near, gun._myTarget);
		near.position = new Vector3(0, 0, -30);
		Assert.True(gun.activeTarget());
		Assert.Equal(far, gun._myTarget);

		TowerLogic lightning = Tower(5, 40, 0);
		Time.timeScale = 0;
		// With nothing near, the lightning tower finds no targets; with seven placed within reach,
		// it takes five.
		Assert.False(lightning.activeTargets());
		for (int i = 0; i < 7; i++)
			Target(36 + i, 2);
		Assert.True(lightning.activeTargets());
		Assert.Equal(5, lightning.lightningTargets.Count);
	}

	[Fact]
	public void AHealIsCappedAtTheMissingHealth()
	{
		TowerLogic health = Tower(6, 0, 0), gun = Tower(3, 3, 0);
		Time.timeScale = 0;
		// Each row is the damage, then the health after a heal of 4: 98 heals to 100, 90 to 94,
		// then 98, then 100, and it stays at 100.
		foreach (int[] c in new[] { new[] { 2, 100 }, new[] { 10, 94 }, new[] { 0, 98 }, new[] { 0, 100 }, new[] { 0, 100 } })
		{
			gun.ApplyDamage(c[0]);
			health.healTowers(4);
			Assert.Equal(c[1], gun._health);
		}
		Host.Frames(1);
		// Four of the five heals restored something and left a health effect; the fifth found no
		// health missing.
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "Health's health"));
	}

	[Fact]
	public void AHealFromNothingKeepsTheHealthBarInRange()
	{
		TowerLogic health = Tower(6, 0, 0), gun = Tower(3, 3, 0);
		Time.timeScale = 0;
		gun.ApplyDamage(100);
		health.healTowers(4);
		// 4 health out of 100 still gives bar value 0, drawn as towerHealth0.
		Assert.Equal(new[] { 4, 0 }, new[] { gun._health, gun.myHealthValue });
		Host.Frames(1);
		Assert.True(Shows("image: towerHealth0"));
	}

	[Fact]
	public void AnExplosionLiesTiltedWhereItWentOff()
	{
		TowerLogic gun = Tower(3, 0, 0);
		Time.timeScale = 0;
		Transform boom = (Transform)UnityEngine.Object.Instantiate(gun.myBigExplosion, new Vector3(5, 0, -7), Quaternion.identity);
		Host.Frames(1);
		// A new explosion faces straight down, forward y -1, at the point where it was made.
		Assert.Equal(-1, boom.forward.y, 3);
		Assert.Equal(new[] { 5f, -7f }, new[] { boom.position.x, boom.position.z });
	}

	[Fact]
	public void AnExpiredMissileGoesAtALowFrameRateOrWithoutEffects()
	{
		Transform missile = Tower(0, 30, 30)._myProjectile, enemyMissile = game.enemySpawner.GetComponent<EnemySpawnLogic>().enemyObjects[1].GetComponent<EnemyLogic>().myProjectile;
		// Speed 6 with a threshold of 60 makes the frame rate count as low; the loop's second pass
		// turns effects off for the enemy missile. Each shot must be gone within 30 frames.
		Time.timeScale = 6;
		GameManager.fps_threshold = 60;
		// a tower's missile at a low frame rate, then an enemy's with effects off
		foreach (Transform prefab in new[] { missile, enemyMissile })
		{
			Transform shot = (Transform)UnityEngine.Object.Instantiate(prefab, new Vector3(-30, 0.8f, 20), Quaternion.identity);
			Host.Frames(30);
			Assert.False(shot);
			GameManager.opt_visualfx = false;
		}
	}

	[Fact]
	public void AFighterOrAUnitWithNoTargetHeadsForALaunchPad()
	{
		FighterLogic fighter = ((Transform)UnityEngine.Object.Instantiate(Tower(7, 30, 30).myFighter, new Vector3(0, 6, 0), Quaternion.identity)).GetComponent<FighterLogic>();
		// With flyingtime 3 and no enemy about, the fighter's target becomes a launch pad within
		// three frames.
		fighter.flyingtime = 3;
		Host.Frames(3);
		Assert.Equal("fighterLaunch", fighter.myTarget ? fighter.myTarget.tag : null);

		GameObject g = new GameObject("unit");
		g.AddComponent<Collider>();
		g.AddComponent<Rigidbody>();
		g.transform.position = new Vector3(0, 6, 0);
		cs unit = g.AddComponent<cs>();
		unit.targetMask = 1 << Scenes.EnemyLayer;
		Transform target = Target(0, 50);
		for (int i = 0; i < 150 && !unit.myTarget; i++)
			Host.Frames(1);
		UnityEngine.Object.Destroy(target.gameObject);
		Host.Frames(3);
		Assert.Equal("fighterLaunch", unit.myTarget ? unit.myTarget.tag : null);
	}

	[Fact]
	public void UpgradesSpendTheCostAtTheirPointerAndKeysNeedFunds()
	{
		TowerLogic gun = Tower(3, 0, 0);
		game.money = 100;
		// Each step costs what its pointer gives: damage 10 then 20, rate 10 and radius 10, 50 in
		// all. The value is the Gun's 10 plus those 50.
		gun.addDamage();
		gun.addDamage();
		gun.addRate();
		gun.addRadius();
		Assert.Equal(new[] { 2, 1, 1 }, new[] { gun.damagePointer, gun.ratePointer, gun.radiusPointer });
		Assert.Equal(100 - 10 - 20 - 10 - 10, game.money);
		Assert.Equal(50, game.spent);
		Assert.Equal(60, gun._value);
		Assert.Equal(4, game.numUpgrades);
		// After those steps the gun has damage 12, rate 0.35 and radius 10, and the ring scales to
		// 10 / 5.9.
		Assert.Equal(new[] { 12f, 0.35f, 10f }, new[] { gun._damage, (float)Math.Round(gun._rate, 2), gun._radius });
		Assert.Equal(10 / 5.9f, gun.radius_object.localScale.x, 4);

		// With $5, the $30 button is disabled and the keys buy nothing.
		game.money = 5;
		game.mySelectedItem = gun.transform;
		Host.Frames(2);
		Assert.True(Shows("button: $30 [disabled]"));
		Keys("2", "3", "4");
		Assert.Equal(new[] { 2, 1, 1 }, new[] { gun.damagePointer, gun.ratePointer, gun.radiusPointer });
		Assert.Equal(5, game.money);
	}

	[Fact]
	public void AKillPaysTheWaveOnceAndCountsForTheTower()
	{
		Started();
		game.waveNum = 3;
		Click("NEXT_WAVE");
		for (int i = 0; i < 400 && All<EnemyLogic>("enemy").Count < 2; i++)
			Host.Frames(1);
		List<EnemyLogic> enemies = All<EnemyLogic>("enemy");
		TowerLogic gun = Tower(3, 30, 30);
		int money = game.money;
		// myHealth - 1 damage leaves 1 hp and bar 0. Two 5-point hits then kill the enemy, which
		// pays $4 once at wave 3. enemies[1] dies to a fighter hit, which pays $4 but counts no
		// tower kill.
		enemies[0].ApplyDamage(enemies[0].myHealth - 1, gun);
		Assert.Equal(0, enemies[0].myHealthValue);
		enemies[0].ApplyDamage(5, gun);
		enemies[0].ApplyDamage(5, gun);
		enemies[1].ApplyDamageFromFighter(1000);
		Host.Frames(1);
		Assert.Equal(money + 4 + 4, game.money);
		Assert.Equal(2, game.enemiesDestroyed);
		Assert.Equal(1, gun._kills);
		Assert.Empty(All<EnemyLogic>("enemy").Intersect(enemies));
		Assert.Equal(new[] { "$4", "$4" }, GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name == "Money(Clone)").Select(g => g.GetComponent<TextMesh>().text));
	}

	[Theory]
	[InlineData(30, 3, "button: $9", "image: health5")]
	[InlineData(5, 3, "label: MAX", "image: health8")]
	[InlineData(96, 1, "button: $9", "image: health1")]
	public void TheTowerWindowShowsTheRepairCostAndAClampedHealthBar(int damage, int wave, string repair, string bar)
	{
		// Rows: 30 damage at wave 3 offers a $9 repair and shows health5. 5 damage shows MAX and
		// health8. 96 damage at wave 1 offers $9 and shows health1. Every row keeps the bar value
		// within 0 to 9.
		TowerLogic gun = Tower(3, 0, 0);
		game.waveNum = wave;
		gun.ApplyDamage(damage);
		Assert.InRange(gun.myHealthValue, 0, 9);
		game.mySelectedItem = gun.transform;
		Host.Frames(2);
		// The repair entry is the second line after the health label.
		Assert.Equal(repair, Screen().SkipWhile(l => !l.StartsWith("label: " + gun._health + " hp")).ElementAt(2));
		Assert.True(Shows(bar));
	}

	[Fact]
	public void AWaveNeedsAFreeSpawnerAndRaisesArmourIntervalAndRank()
	{
		Tower(3, 0, 0);
		Vector3 one = GameObject.Find("spawn_1").transform.position, two = GameObject.Find("spawn_2").transform.position;
		// Two waves at once take spawn_2 and then spawn_1.
		game.doNextWave();
		game.doNextWave();
		Assert.Equal(two, GameObject.Find("Spawn_1").transform.position);
		Assert.Equal(one, GameObject.Find("Spawn_2").transform.position);
		// With both spawners busy, the third call starts no wave. The state stays at wave 2 with
		// two spawners and the counter at -1; armour reads 1.15 and the enemy interval 1.98.
		game.nextWaveCounter = -1;
		game.doNextWave();
		Assert.Equal(new object[] { 2, 2, -1f, 1.15f, 1.98f }, new object[] { game.waveNum, game.numEnemySpawners, game.nextWaveCounter, (float)Math.Round(game.enemyArmourMultiplier, 2), (float)Math.Round(game.nextEnemyTime, 2) });
		// Freeing the spawners lets wave 3 start on spawn_1, with armour 1.3 and the counter back
		// at 10.
		game.numEnemySpawners = 0;
		game.doNextWave();
		Assert.Equal(one, GameObject.Find("Spawn_3").transform.position);
		Assert.Equal(1.3f, game.enemyArmourMultiplier, 3);
		Assert.Equal(10, game.nextWaveCounter);

		List<int> promotions = new List<int>();
		// Promotions come at waves 10, 20, 30 and 50, then every 50 up to 300, ending at rank l33t
		// with the enemy interval near 0.5.
		while (game.waveNum < 300)
		{
			game.numEnemySpawners = 0;
			int rank = game.myRank;
			game.doNextWave();
			if (game.myRank > rank)
				promotions.Add(game.waveNum);
		}
		Assert.Equal(new[] { 10, 20, 30, 50, 100, 150, 200, 250, 300 }, promotions);
		Assert.Equal("l33t", game.rankNames[game.myRank]);
		Assert.InRange(game.nextEnemyTime, 0.49f, 0.51f);
	}

	[Theory]
	[InlineData(0, "Enemy Buggy", "Enemy Mech")]
	[InlineData(26, "Enemy Buggy", "Enemy Mech", "Enemy Tank")]
	[InlineData(101, "Enemy Walker", "Enemy Fortress")]
	[InlineData(200, "Enemy Fortress")]
	public void ASpawnerSendsTheTiersItsWaveReaches(int wave, params string[] tiers)
	{
		Tower(3, 30, 30);
		game.waveNum = wave;
		// nextWaveCounter 1000 keeps new waves from starting, so only the spawner made here sends
		// enemies during the 200 frames at speed 6.
		game.nextWaveCounter = 1000;
		UnityEngine.Object.Instantiate(game.enemySpawner, GameObject.Find("spawn_1").transform.position, Quaternion.identity);
		Time.timeScale = 6;
		HashSet<EnemyLogic> sent = new HashSet<EnemyLogic>();
		for (int i = 0; i < 200; i++)
		{
			Host.Frames(1);
			sent.UnionWith(All<EnemyLogic>("enemy"));
		}
		Assert.True(sent.Count >= 8);
		// Each enemy sent must be one of the given tiers, since tiers is the superset.
		Assert.Subset(new HashSet<string>(tiers), new HashSet<string>(sent.Select(e => e._name)));
	}

	[Theory]
	[InlineData(-37f, -26f, false)]
	[InlineData(1f, -15f, false)]
	[InlineData(-30f, -15f, false)]
	[InlineData(-19f, -3f, false)]
	[InlineData(-20f, -10f, true)]
	public void PlacementNeedsFreeGroundOutsideTheShopCorner(float x, float z, bool built)
	{
		// One step left from the first tower stays on the Missile, which costs 20 of 25. Only
		// (-20, -10) takes it; (1, -15) and (-30, -15) lie on the route's first leg, and the other
		// two rows are refused as well.
		Started();
		Click("TOWER_BUTTON_LEFT");
		Click("TOWER_BUTTON");
		MouseTo(x, z);
		MouseClick();
		Assert.Equal(built, GameObject.Find("Missile(Clone)") != null);
		Assert.Equal(built ? 5 : 25, game.money);
	}
}
