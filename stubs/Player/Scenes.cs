// Stand-in for the game's Unity scenes: builds each scene the scripts load, with the object names, tags, layers and
// fields the scripts look up, and their prefabs. Art is a blank placeholder (a 1x1 texture, an empty clip).
using System;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	public const string First = "_Start";

	/// <summary>
	/// Unity loads scenes from the scene assets in its build. Here each name is bound to a builder
	/// method below, which creates the scene's objects in code when that scene is loaded.
	/// </summary>
	public static void Register()
	{
		Host.RegisterScene(First, BuildStart);
		Host.RegisterScene("_Title", BuildTitle);
		Host.RegisterScene("_Sandbox", BuildSandbox);
		Host.RegisterScene("_Scores", BuildScores);
		Host.RegisterScene("_LevelBuilder", BuildLevelBuilder);
	}

	// the first scene: the GameManager, its music and the built-in levels
	static void BuildStart()
	{
		GameObject music = new GameObject("Music");
		GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
		manager.mySkin = new GUISkin();
		manager.audioclip = music.transform;
		manager.track_menu = music.AddComponent<AudioSource>().clip = Clip("track_menu");
		manager.track_game_slow = Clip("track_game_slow");
		manager.track_game_fast = Clip("track_game_fast");
		manager.whiteloaderbar = Image("whiteloaderbar");
		manager.menuMAPrt = new RenderTexture();
		manager.menuMAPrt.name = "menuMAPrt";
		Level(0, "1", "Short Circuit", 30, "0,0|40,0|40,30|80,30", "20,12,0,Chip|60,18,90,Capacitor");
		Level(1, "2", "Double Back", 30, "0,0|0,40|30,40|30,0|60,0", "15,20,45,Resistor|45,20,0,Chip");
		Level(2, "3", "Long Loop", 40, "-40,-20|40,-20|40,20|-20,20", "0,0,0,Chip|20,0,90,Resistor|-30,5,0,Capacitor");
	}

	static void Level(int i, string id, string name, float zoom, string wp, string map)
	{
		LevelShell shell = new GameObject("Level" + i).AddComponent<LevelShell>();
		shell.lVersion = "1";
		shell.lOwner = "Quamelin";
		shell.lID = id;
		shell.lName = name;
		shell.lUploaded = false;
		shell.lZoom = zoom;
		shell.lWP = wp;
		shell.lMAP = map;
	}

	static void BuildTitle()
	{
		MenuGUI gui = new GameObject("MenuGUI").AddComponent<MenuGUI>();
		gui.mySkin = new GUISkin();
		gui.menu_background = Image("menu_background");
		gui.menu_background_glow = Image("menu_background_glow");
		gui.main_logo = Image("main_logo");
		gui.towerImages = Images("towerImage", TowerNames.Length);

		GameObject boardCamera = new GameObject("BoardCamera");
		boardCamera.tag = "boardCamera";
		boardCamera.AddComponent<Camera>();
		boardCamera.transform.position = new Vector3(0, 100, 0);

		MenuLogic menu = new GameObject("_MenuLogic").AddComponent<MenuLogic>();
		menu.baseRoadMaterial = new Material(null);
		menu.Gravel_Road_Straight = RoadStraight();
		menu.Gravel_Road_Circle = RoadCircle();
		menu.style1_objects = MapElements();
		menu.cpu = Cpu();
		menu.bluetooth = Bluetooth();
		menu.roadE = Parent("RoadElements", true);
		menu.mapE = Parent("MapElements", false);
	}

	// shared prefabs: the road pieces, the map elements, the CPU and the bluetooth piece

	public static readonly string[] TowerNames = { "Missile", "Laser", "Flame", "Gun", "Cannon", "Lightning", "Health", "Radar" };
	public static readonly string[] MapElementNames = { "Chip", "Capacitor", "Resistor" };

	// a straight piece is scaled along z by the segment length / 10 * 0.314, so its mesh runs 1 / 0.0314 from its pivot
	static Transform RoadStraight()
	{
		GameObject road = Host.MakePrefab("Gravel_Road_Straight");
		road.tag = "road";
		GameObject mesh = Child(road, "mesh", new Vector3(0, 0, 15.92f), new Vector3(4, 0.1f, 31.85f));
		mesh.tag = "road";
		mesh.AddComponent<Collider>();
		mesh.AddComponent<Renderer>();
		return road.transform;
	}

	static Transform RoadCircle()
	{
		GameObject road = Host.MakePrefab("Gravel_Road_Circle");
		road.tag = "road";
		road.AddComponent<Collider>();
		road.AddComponent<Renderer>();
		road.transform.localScale = new Vector3(4, 0.1f, 4);
		return road.transform;
	}

	static Transform[] MapElements()
	{
		Transform[] elements = new Transform[MapElementNames.Length];
		for (int i = 0; i < elements.Length; i++)
		{
			GameObject element = Host.MakePrefab(MapElementNames[i]);
			element.tag = "map_element";
			// In this stub, Collider carries a box size. In Unity the Collider base class has no
			// size; only BoxCollider does.
			element.AddComponent<Collider>().size = new Vector3(3, 1, 3);
			element.AddComponent<Renderer>();
			mapElement logic = element.AddComponent<mapElement>();
			logic.mySelectionGood = Marker(element, "placementGood");
			logic.mySelectionBad = Marker(element, "placementBad");
			elements[i] = element.transform;
		}
		return elements;
	}

	static Transform Marker(GameObject parent, string name)
	{
		GameObject marker = Child(parent, name, Vector3.zero, new Vector3(3, 0.1f, 3));
		marker.AddComponent<Renderer>();
		return marker.transform;
	}

	static Transform Cpu()
	{
		GameObject cpu = Host.MakePrefab("CPU");
		cpu.AddComponent<Collider>().isTrigger = true;
		cpu.AddComponent<Renderer>();
		return cpu.transform;
	}

	static Transform Bluetooth()
	{
		GameObject bluetooth = Host.MakePrefab("Bluetooth");
		bluetooth.AddComponent<Renderer>();
		Child(bluetooth, "spawn_1", new Vector3(-3, 0, 0), new Vector3(1, 1, 1));
		Child(bluetooth, "spawn_2", new Vector3(3, 0, 0), new Vector3(1, 1, 1));
		return bluetooth.transform;
	}

	static Transform Parent(string name, bool bounds)
	{
		GameObject parent = Host.MakePrefab(name);
		if (bounds)
			parent.AddComponent<boundsMaker>();
		return parent.transform;
	}

	// building blocks

	static GameObject Child(GameObject parent, string name, Vector3 localPosition, Vector3 localScale)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = localPosition;
		child.transform.localScale = localScale;
		return child;
	}

	static Texture2D Image(string name)
	{
		Texture2D image = new Texture2D(1, 1);
		image.name = name;
		return image;
	}

	static Texture2D[] Images(string name, int count)
	{
		Texture2D[] images = new Texture2D[count];
		for (int i = 0; i < count; i++)
			images[i] = Image(name + i);
		return images;
	}

	static AudioClip Clip(string name)
	{
		// new AudioClip() works in this stub. Unity gives AudioClip no public constructor; clips
		// there come from assets or AudioClip.Create.
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	// the `_Sandbox` scene: the level being played, its towers, enemies and their prefabs

	public const int EnemyLayer = 8, TowerLayer = 9;
	static readonly Vector3 One = new Vector3(1, 1, 1);

	static void BuildSandbox()
	{
		int level = GameManager.levelToPlay;
		Camera main = new GameObject("Main Camera").AddComponent<Camera>();
		main.gameObject.tag = "MainCamera";
		main.transform.position = new Vector3(0, 100, 0);
		main.orthographicSize = level >= 0 && level < GameManager.s3Levels.Count ? GameManager.s3Levels[level].lZoom : 30;
		GameObject pov = new GameObject("PovCamera");
		pov.tag = "pov_camera";
		pov.AddComponent<Camera>();
		new GameObject("lookat").transform.position = main.transform.position;
		new GameObject("_ScorchElements");
		GameObject ground = new GameObject("Ground");
		ground.tag = "ground";
		ground.transform.position = new Vector3(0, -0.5f, 0);
		ground.AddComponent<Collider>().size = new Vector3(400, 1, 400);
		for (int i = 0; i < 3; i++)
		{
			GameObject pad = new GameObject("FighterLaunch" + i);
			pad.tag = "fighterLaunch";
			pad.transform.position = new Vector3(-50 + 50 * i, 6, i == 1 ? 45 : -40);
		}
		GameObject sun = new GameObject("Light");
		sun.AddComponent<lightMover>().myLight = sun.AddComponent<Light>();

		voiceOvers vo = new GameObject("_VoiceOver").AddComponent<voiceOvers>();
		vo.gameObject.AddComponent<AudioSource>();
		vo.commencing = Clip("commencing");
		vo.promoted = Clip("promoted");
		vo.danger = Clip("danger");
		vo.gameover = Clip("gameover");

		GameObject road = new GameObject("RoadElements");
		road.AddComponent<boundsMaker>();
		Transform explosion = Explosion("Explosion", 1), blast = Explosion("Blast", 2.9f);
		GameLogic logic = new GameObject("_GameLogic").AddComponent<GameLogic>();
		logic.gameVO = vo;
		logic.baseRoadMaterial = new Material(null);
		logic.Gravel_Road_Straight = RoadStraight();
		logic.Gravel_Road_Circle = RoadCircle();
		logic.Gravel_Road_Circle.gameObject.AddComponent<myMapPosition>();
		logic.style1_objects = MapElements();
		logic.cpu = Cpu();
		logic.bluetooth = Bluetooth();
		logic.mapElementParent = new GameObject("MapElements").transform;
		logic.roadElementParent = road.transform;
		logic.nextWaveTime = 10;
		logic.nextEnemyTime = 2;
		logic.enemyCounter = 10;
		logic.enemySpawner = Spawner(explosion, blast);

		GameGUI gui = new GameObject("_GameGUI").AddComponent<GameGUI>();
		gui.mySkin = new GUISkin();
		foreach (FieldInfo f in typeof(GameGUI).GetFields())
			if (f.FieldType == typeof(Texture2D))
				f.SetValue(gui, Image(f.Name));
		gui.towerObjects = gui.towerObjectsLow = Towers(explosion, blast);
		int n = TowerNames.Length;
		gui.towerPrices = new int[n];
		for (int i = 0; i < n; i++)
			gui.towerPrices[i] = gui.towerObjects[i].GetComponent<TowerLogic>()._cost;
		gui.towerImages = Images("towerImage", n);
		gui.towerImages128 = Images("towerImage128_", n);
		gui.towerImages128o = Images("towerImage128o", n);
		gui.towerImages128r = Images("towerImage128r", n);
		gui.enemyImages = Images("enemyImage", 5);
		gui.healthImages = Images("health", 9);
		gui.powerImages = Images("power", 5);
		gui.wave_graphic = Images("wave_graphic", 11);
		gui.enemy_win = Images("enemy_win", 11);
		gui.povTexture = new RenderTexture();

		GameObject selector = new GameObject("_ObjectSelector");
		ObjectSelector sel = selector.AddComponent<ObjectSelector>();
		sel.selectionGood = Marker(selector, "selectionGood");
		sel.selectionBad = Marker(selector, "selectionBad");
		sel.newradius = Marker(selector, "newradius");
		foreach (Transform t in selector.transform)
			t.gameObject.SetActive(false);
	}

	// one tower of each kind, in the shop's order (TowerNames)
	static Transform[] Towers(Transform explosion, Transform blast)
	{
		Transform scorch = Host.MakePrefab("Scorch").transform;
		scorch.gameObject.AddComponent<Renderer>();
		TowerLogic[] t = {
			Tower(0, 20, 12, 10, 2, 0.3f, Missile(explosion), "Homing missiles that chase their target."),
			Tower(1, 25, 9, 15, 1.5f, 0.2f, Beam<LaserLogic>("laser", 0.5f), "A beam that burns while the target stays in range."),
			Tower(2, 15, 6, 9, 3, 0.5f, Flame(), "Short range flames that hit all in their way."),
			Tower(3, 10, 8, 6, 0.4f, 0.05f, Shot("bullet", 40, null), "Cheap and quick, light bullets."),
			Tower(4, 30, 10, 20, 2.5f, 0.4f, Shot("shell", 30, explosion), "Heavy shells that hit hard."),
			Tower(5, 40, 8, 20, 2.5f, 0.4f, Beam<LightningLogic>("lightning", 0.3f), "Arcs to five enemies at once."),
			Tower(6, 35, 8, 0, 2, 0.4f, Beam<HealthLogic>("healthbeam", 1), "Repairs damaged towers in range."),
			Tower(7, 50, 10, 0, 15, 2, null, "Launches three fighters.") };
		Transform[] towers = new Transform[t.Length];
		for (int i = 0; i < t.Length; i++)
		{
			t[i].myScorch = scorch;
			t[i].myBigExplosion = explosion;
			t[i].mzBlast = blast;
			towers[i] = t[i].transform;
		}
		t[5]._myProjectile.GetComponent<LightningLogic>().arcVariation = 0.5f;
		t[6].targetMask = 1 << TowerLayer;
		t[6].damageCosts = t[7].damageCosts = t[7].radiusCosts = new int[0];
		t[7].rateCosts = new int[] { 20, 30, 40, 50 };
		t[7].myFighter = Fighter(explosion, blast);
		t[7].gameObject.audio.clip = Clip("launch");
		return towers;
	}

	static TowerLogic Tower(int num, int cost, float radius, float damage, float rate, float rateInc, Transform shot, string desc)
	{
		GameObject tower = Host.MakePrefab(TowerNames[num]);
		tower.tag = "tower";
		tower.layer = TowerLayer;
		tower.AddComponent<Collider>().size = new Vector3(2, 2, 2);
		tower.AddComponent<AudioSource>();
		TowerLogic t = tower.AddComponent<TowerLogic>();
		t.towerNum = num;
		t._name = TowerNames[num];
		t._desc = desc;
		t._cost = t._value = cost;
		t._startradius = radius;
		t._startdamage = damage;
		t._startrate = rate;
		t.rateInc = rateInc;
		t._myProjectile = shot;
		t.radiusCosts = new int[] { 10, 20, 30 };
		t.damageCosts = new int[] { 10, 20, 30, 40 };
		t.rateCosts = new int[] { 10, 20, 30 };
		t.damageInc = (int)Math.Max(damage / 2, 2);
		t.targetMask = 1 << EnemyLayer;
		t._myTurret = Child(tower, "turret", new Vector3(0, 0.5f, 0), One);
		t._myShootFrom = Child(t._myTurret, "shootFrom", new Vector3(0, 0.1f, 0.8f), One).transform;
		t.radius_object = Marker(tower, "radius");
		t.mySelection = Marker(tower, "selection").gameObject;
		t.mySmoke = Emitter(Child(tower, "smoke", new Vector3(0, 1, 0), One), false);
		t.myHealthImages = Images("towerHealth", 10);
		t.myShootAudio = Clip(t._name + "Shot");
		return t;
	}

	// a particle emitter that hits nothing: trails, exhausts and smoke
	static ParticleEmitter Emitter(GameObject g, bool emit)
	{
		ParticleEmitter e = g.AddComponent<ParticleEmitter>();
		e.emit = emit;
		e.layerMask = 0;
		return e;
	}

	// the explosion and the muzzle blast: a Counter grows from its scale to 3, then goes
	static Transform Explosion(string name, float scale)
	{
		GameObject boom = Host.MakePrefab(name);
		boom.transform.localScale = new Vector3(scale, scale, scale);
		boom.AddComponent<Renderer>();
		boom.AddComponent<Counter>().myTrail = Emitter(boom, false);
		return boom.transform;
	}

	static GameObject Projectile(string name, float size)
	{
		GameObject shot = Host.MakePrefab(name);
		shot.AddComponent<Collider>().size = new Vector3(size, size, size);
		shot.AddComponent<Rigidbody>();
		shot.AddComponent<Renderer>();
		return shot;
	}

	static Transform Missile(Transform explosion)
	{
		GameObject shot = Projectile("missile", 0.2f);
		MissileLogic m = shot.AddComponent<MissileLogic>();
		m.mySpeed = 12;
		m.myExplosion = explosion;
		m.myExhaust = Emitter(Child(shot, "exhaust", new Vector3(0, 0, -0.5f), One), true);
		return shot.transform;
	}

	static Transform Shot(string name, float speed, Transform explosion)
	{
		GameObject shot = Projectile(name, 0.1f);
		ProjectileLogic p = shot.AddComponent<ProjectileLogic>();
		p.mySpeed = speed;
		p.myLifeSpan = 1;
		p.myExplosion = explosion;
		return shot.transform;
	}

	// laser, lightning and heal beams: a line from the tower with a light at each end
	static Transform Beam<T>(string name, float life) where T : MonoBehaviour
	{
		GameObject beam = Host.MakePrefab(name);
		LineRenderer lr = beam.AddComponent<LineRenderer>();
		Transform start = Child(beam, "lightStart", Vector3.zero, One).transform, end = Child(beam, "lightEnd", Vector3.zero, One).transform;
		dynamic logic = beam.AddComponent<T>();
		logic.lr = lr;
		logic.lightStart = start;
		logic.lightEnd = end;
		logic.myLifeSpan = life;
		return beam.transform;
	}

	static Transform Flame()
	{
		GameObject flame = Host.MakePrefab("flame");
		ParticleEmitter e = flame.AddComponent<ParticleEmitter>();
		// reach and layerMask are fields of this stub's ParticleEmitter. Unity's legacy
		// ParticleEmitter has neither field.
		e.reach = 7;
		e.layerMask = 1 << EnemyLayer;
		FlameLogic f = flame.AddComponent<FlameLogic>();
		f.myParticles = flame.AddComponent<ParticleAnimator>();
		f.lightStart = Child(flame, "lightStart", Vector3.zero, One).transform;
		return flame.transform;
	}

	static Transform Fighter(Transform explosion, Transform blast)
	{
		GameObject fighter = Projectile("Fighter", 0.5f);
		fighter.AddComponent<AudioSource>();
		FighterLogic f = fighter.AddComponent<FighterLogic>();
		f.shootFrom = new Transform[3];
		for (int i = 0; i < 3; i++)
			f.shootFrom[i] = Child(fighter, "gun" + i, new Vector3(i - 1, 0, 0.5f), One).transform;
		f.targetMask = 1 << EnemyLayer;
		f.myMBlast = blast;
		f.myExplosion = explosion;
		GameObject bullet = Projectile("fighterBullet", 0.2f);
		FighterBulletLogic b = bullet.AddComponent<FighterBulletLogic>();
		b.mySpeed = 50;
		b.myDamage = 1;
		b.myLifeSpan = 0.4f;
		f.myProjectile = bullet.transform;
		return fighter.transform;
	}

	// the spawner, its follower and the five enemies it sends, weakest first
	static Transform Spawner(Transform explosion, Transform blast)
	{
		GameObject spawner = Host.MakePrefab("EnemySpawner");
		spawner.AddComponent<AudioSource>().clip = Clip("spawn");
		EnemySpawnLogic s = spawner.AddComponent<EnemySpawnLogic>();
		s.spawnZap = Child(spawner, "spawnZap", Vector3.zero, One);
		s.spawnZap.AddComponent<Renderer>();
		s.enemyFollow = Host.MakePrefab("EnemyFollow");
		s.enemyFollow.AddComponent<EnemyMoveLogic>().mySpeed = 8;

		GameObject shot = Projectile("enemyShot", 0.2f);
		ProjectileLogicEnemy p = shot.AddComponent<ProjectileLogicEnemy>();
		p.mySpeed = 15;
		p.myDamage = 5;
		p.myLifeSpan = 1;
		GameObject missile = Projectile("missileEnemy", 0.2f);
		MissileLogicEnemy m = missile.AddComponent<MissileLogicEnemy>();
		m.myDamage = 15;
		m.myRadius = 8;
		m.myExplosion = explosion;
		m.myExhaust = Emitter(Child(missile, "exhaust", new Vector3(0, 0, -0.5f), One), true);

		GameObject coin = Host.MakePrefab("Money");
		coin.AddComponent<TextMesh>();
		coin.AddComponent<Money>().myTrail = Emitter(coin, true);

		string[] names = { "Enemy Buggy", "Enemy Mech", "Enemy Tank", "Enemy Walker", "Enemy Fortress" };
		int[] health = { 15, 25, 50, 80, 120 };
		s.enemyObjects = s.enemyObjectsLow = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			GameObject enemy = Host.MakePrefab(names[i]);
			enemy.tag = "enemy";
			enemy.layer = EnemyLayer;
			// wide enough that a tower's bullet, aimed where a moving enemy was, still hits it
			enemy.AddComponent<Collider>().size = new Vector3(3, 3, 3);
			enemy.AddComponent<Rigidbody>();
			EnemyLogic e = enemy.AddComponent<EnemyLogic>();
			e._name = names[i];
			e._desc = health[i] + " armour, " + (i == 1 ? "fires homing missiles" : "turret gun");
			e.enemyNum = i;
			e.myHealth = e.myStartHealth = health[i];
			e._rate = i == 1 ? 1.5f : 0.5f;
			e._radius = 10;
			e.targetMask = 1 << TowerLayer;
			e.myExplosion = explosion;
			e.mzBlast = blast;
			e.myMoney = coin.transform;
			e.mySelection = Marker(enemy, "selection").gameObject;
			e.myHealthImages = Images("enemyHealth", 10);
			e.myProjectile = i == 1 ? missile.transform : shot.transform;
			if (i != 1)
				e.myTurret = Child(enemy, "turret", new Vector3(0, 0.6f, 0), One).transform;
			e.myShootFrom = Child(i == 1 ? enemy : e.myTurret.gameObject, "shootFrom", new Vector3(0, i == 1 ? 1 : 0, 0.8f), One).transform;
			s.enemyObjects[i] = enemy;
		}
		return spawner.transform;
	}

	// the `_Scores` scene: the high score list
	static void BuildScores()
	{
		GameScoreManager scores = new GameObject("GameScoreManager").AddComponent<GameScoreManager>();
		scores.mySkin = new GUISkin();
		scores.menu_background = Image("menu_background");
		scores.menu_background_glow = Image("menu_background_glow");
		scores.main_logo = Image("main_logo");
	}

	// the `_LevelBuilder` scene: the level editor

	// tempWP's own layer, the only one the selector's intersectMark sees, so a Linecast along the route finds it alone
	const int IntersectLayer = 8;

	// a camera of 8 pixels a unit over a ground of 120 x 80, with bare space beyond its edges
	static void BuildLevelBuilder()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().orthographicSize = 48;
		camera.transform.position = new Vector3(20, 100, 0);

		GameObject ground = new GameObject("Ground");
		ground.tag = "ground";
		ground.AddComponent<Collider>();
		ground.AddComponent<Renderer>();
		ground.AddComponent<GameBoardHelp>();
		ground.transform.position = new Vector3(20, -0.5f, 0);
		ground.transform.localScale = new Vector3(120, 1, 80);

		LevelBuilderLogic logic = new GameObject("_LevelBuilderLogic").AddComponent<LevelBuilderLogic>();
		logic.wpoint = Join();
		logic.roadRenderer = Host.MakePrefab("RoadRenderer");
		logic.roadRenderer.tag = "lb_road";
		logic.roadRenderer.AddComponent<LineRenderer>();
		logic.baseRoadMaterial = new Material(null);
		logic.style1_objects = MapElements();
		logic.style1_images = Images("style1_image", MapElementNames.Length);
		logic.style1_images_o = Images("style1_image_o", MapElementNames.Length);
		logic.cpu = Cpu();
		logic.bluetooth = Bluetooth();

		new GameObject("_LevelBuilderGUI").AddComponent<LevelBuilderGUI>().mySkin = new GUISkin();

		// the pointer follows the mouse and carries the markers
		GameObject pointer = new GameObject("LB_ObjectSelector");
		LB_ObjectSelector selector = pointer.AddComponent<LB_ObjectSelector>();
		selector.selectionGood = Marker(pointer, "selectionGood");
		selector.selectionBad = Marker(pointer, "selectionBad");
		selector.newradius = Marker(pointer, "newradius");
		GameObject tempWP = Child(pointer, "tempWP", Vector3.zero, new Vector3(2, 2, 2));
		tempWP.AddComponent<Collider>();
		tempWP.layer = IntersectLayer;
		selector.tempWP = tempWP.transform;
		selector.intersectMark = 1 << IntersectLayer;
	}

	// a circuit join: its number (Waypoint), its hint (WaypointHelp) and its selection ring
	static Transform Join()
	{
		GameObject join = Host.MakePrefab("WayPoint");
		join.tag = "waypoint";
		join.AddComponent<Collider>().size = new Vector3(2, 1, 2);
		join.AddComponent<Renderer>();
		join.AddComponent<Waypoint>().mySelection = Marker(join, "selection");
		join.AddComponent<WaypointHelp>();
		return join.transform;
	}
}
