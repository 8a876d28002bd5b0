// Stand-in for the game's Unity scenes: builds each scene the scripts load, with the object names, tags, layers and
// fields the scripts look up, and their prefabs. Art is a blank placeholder (a 1x1 texture, an empty clip).
using System;
using UnityEngine;

public static partial class Scenes
{
	public const string First = "_Start";

	public static void Register()
	{
		Host.RegisterScene(First, BuildStart);
		Host.RegisterScene("_Title", BuildTitle);
	}

	// the first scene: the GameManager, its music and the built-in levels
	static void BuildStart()
	{
		GameObject music = new GameObject("Music");
		music.AddComponent<AudioSource>();
		GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
		manager.mySkin = new GUISkin();
		manager.audioclip = music.transform;
		manager.track_menu = Clip("track_menu");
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
		road.AddComponent<Collider>();
		GameObject mesh = Child(road, "mesh", new Vector3(0, 0, 15.92f), new Vector3(4, 0.1f, 31.85f));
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
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}
}
