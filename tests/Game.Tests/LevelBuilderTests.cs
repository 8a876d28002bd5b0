/*
 * Drives the level editor through the harness's simulated mouse, keys and frames, then checks the
 * circuit joins, map items, labels and uploaded levels that result. Each case reaches the editor
 * through Editor, which starts the title and sets GameManager.levelToEdit before loading
 * _LevelBuilder: -1 opens an empty map, and 0 to 2 open the stored levels. The saving cases start
 * a local GameServer and set GAME_SERVER to it, so the WWW stub sends its requests there. Dispose
 * stops that server before the base class deletes the prefs file. The closing theories call editor
 * methods directly to pin down snapping, insertion, renumbering, upload text and texture resizing.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelBuilderTests : GameTest
{
	/// <summary>
	/// Set only by StartServer; tests that never call it leave it null, which is why Dispose checks
	/// it.
	/// </summary>
	GameServer server;

	public override void Dispose()
	{
		if (server != null)
			server.Stop();
		base.Dispose();
	}

	void StartServer()
	{
		// GAME_SERVER is set after Start because it is built from the Port that the started server
		// reports, and it has to be in place before the editor saves, since each WWW reads it when
		// it is built.
		server = new GameServer(0, null);
		server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + server.Port);
	}

	// the editor's camera shows 8 pixels a unit around (20, 0); its pointer sits 5 and 26 pixels off the mouse
	static void Over(float x, float z) { Host.Mouse((x - 20) * 8 + 512, z * 8 + 384); }
	/// <summary>
	/// Aims the pointer rather than the mouse at (x, z): Over's position less 5 and 26 pixels, so
	/// Point(10, 0) puts the mouse at (427, 358).
	/// </summary>
	static void Point(float x, float z) { Host.Mouse((x - 20) * 8 + 507, z * 8 + 358); }

	/// <summary>
	/// Holds the button for one frame and lets two pass after the release, so the press and the
	/// release land in separate frames.
	/// </summary>
	static void Press()
	{
		Host.MouseDown();
		Host.Frames(1);
		Host.MouseUp();
		Host.Frames(2);
	}

	// holds the mouse on what stands at (x, z), drags it so the pointer is at (tx, tz), taps a key there, lets go
	static void Drag(float x, float z, float tx, float tz, string key = null)
	{
		// The grab aims the mouse itself at the item, while the move aims the pointer; Drag(20, 0,
		// 20, -10) moves the join at (20, 0) to (20, -10).
		Over(x, z);
		Host.Frames(1);
		Host.MouseDown();
		Host.Frames(2);
		// The button has been down for two frames before the move starts.
		Point(tx, tz);
		Host.Frames(2);
		if (key != null)
		{
			Host.Key(key);
			Host.Frames(3);
		}
		Host.MouseUp();
		Host.Frames(2);
	}

	// space held, one click a join
	static void Route(params float[] xz)
	{
		// xz holds x, z pairs, so Route(0, 0, 20, 0) lays a join at (0, 0) and then one at (20,
		// 0); space is let go only after the last click.
		Host.Hold("space");
		Host.Frames(1);
		for (int i = 0; i < xz.Length; i += 2)
		{
			Point(xz[i], xz[i + 1]);
			Host.Frames(1);
			Press();
		}
		Host.Release("space");
		Host.Frames(2);
	}

	/// <summary>
	/// levelToEdit is set between the title and the editor load, so it is in place when
	/// _LevelBuilder starts; the default of -1 gives a new, empty level.
	/// </summary>
	static LevelBuilderLogic Editor(int level = -1)
	{
		StartGame();
		GameManager.levelToEdit = level;
		Load("_LevelBuilder");
		return Find<LevelBuilderLogic>("_LevelBuilderLogic");
	}

	/// <summary>
	/// Drops each join's y: joins (0, 1, 0) and (20, 1, 0) give "0,0 20,0".
	/// </summary>
	static string Joins(LevelBuilderLogic logic) { return string.Join(" ", logic.wayPoints.Cast<Vector3>().Select(v => v.x + "," + v.z)); }

	/// <summary>
	/// Each entry reads name@x,z then r and the rotation, for example "Chip@10,20r0".
	/// </summary>
	static string Items(LevelBuilderLogic logic) { return string.Join(" ", logic.mapElements.Cast<mapItem>().Select(m => m.mItemName + "@" + m.mPosition.x + "," + m.mPosition.z + "r" + m.mRotation)); }

	/// <summary>
	/// Keeps the labels whose text starts with a digit, which are the join numbers; l[7] is the
	/// first character after the 7-character "label: " prefix.
	/// </summary>
	static string[] Numbers() { return Screen().Where(l => l.StartsWith("label: ") && char.IsDigit(l[7])).ToArray(); }

	/// <summary>
	/// Counts the road pieces between joins, so four joins give three.
	/// </summary>
	static int Roads() { return GameObject.FindGameObjectsWithTag("lb_road").Length; }

	[Fact]
	public void SpaceAndClicksLayTheRouteWhichCanBeInsertedIntoDraggedAndCut()
	{
		LevelBuilderLogic logic = Editor();
		LB_ObjectSelector pointer = Find<LB_ObjectSelector>("LB_ObjectSelector");
		// Four clicks with space held give four joins, the labels 1 to 4 and three roads.
		Route(0, 0, 20, 0, 40, 0, 40, 20);
		Assert.Equal("0,0 20,0 40,0 40,20", Joins(logic));
		Assert.Equal(new[] { "label: 1", "label: 2", "label: 3", "label: 4" }, Numbers());
		Assert.Equal(3, Roads());

		// closer than 8 to the last join, then off the ground: the bad marker, and no join
		Host.Hold("space");
		Point(44, 20);
		Host.Frames(1);
		Assert.True(pointer.selectionBad.gameObject.active);
		Press();
		Point(10, 45);
		Host.Frames(1);
		Assert.True(pointer.selectionBad.gameObject.active);
		Press();
		Assert.Equal(4, logic.wayPoints.Count);

		// the hint line follows the pointer
		Over(20, 0);
		Host.Frames(1);
		Assert.True(Shows("label: You can't place this component here"));
		Host.Release("space");
		Host.Frames(2);
		// With space let go, the hint follows what is under the pointer: a join offers to move it,
		// and empty ground clears the hint.
		Assert.True(Shows("label: CLICK to move this circuit join"));
		Over(10, 20);
		Host.Frames(1);
		Assert.Equal(string.Empty, logic.helpTextMessage);

		// Without space, a click on the route between two joins inserts a join there, so (10, 0)
		// goes in between the first two joins.
		Point(10, 0);
		Host.Frames(1);
		Press();
		Assert.Equal("0,0 10,0 20,0 40,0 40,20", Joins(logic));
		Drag(20, 0, 20, -10);
		Assert.Equal("0,0 10,0 20,-10 40,0 40,20", Joins(logic));
		// A drag in place with delete tapped removes the join at (10, 0), and the numbers and road
		// count fall back to four and three.
		Drag(10, 0, 10, 0, "delete");
		Assert.Equal("0,0 20,-10 40,0 40,20", Joins(logic));
		Assert.Equal(new[] { "label: 1", "label: 2", "label: 3", "label: 4" }, Numbers());
		Assert.Equal(3, Roads());
	}

	[Fact]
	public void PaletteItemsArePlacedDraggedTurnedAndRemoved()
	{
		LevelBuilderLogic logic = Editor();
		Point(10, 20);
		// The pointer is already in place when Chip is picked, so the style1_image_o0 preview
		// shows at once and the next Press drops the chip there.
		Click("Chip");
		Assert.True(Shows("image: style1_image_o0"));
		Press();
		Click("Capacitor");
		Point(30, 0);
		Host.Frames(1);
		Press();
		// After a drop, the item stays picked; a second click on its button clears myNewItem.
		Click("Capacitor");
		Assert.Null(logic.myNewItem);
		Assert.Equal("Chip@10,20r0 Capacitor@30,0r0", Items(logic));

		// Moving the chip from z 20 to z 28 while tapping r turns it by 45 degrees, and the map
		// list and the object's own rotation agree.
		Drag(10, 20, 10, 28, "r");
		Assert.Equal("Chip@10,28r45 Capacitor@30,0r0", Items(logic));
		Assert.Equal(45, Mathf.Round(GameObject.Find("Chip(Clone)").transform.localEulerAngles.y));

		Drag(10, 28, 10, 28, "delete");
		Assert.Equal("Capacitor@30,0r0", Items(logic));
		Assert.Null(GameObject.Find("Chip(Clone)"));
		// With the chip gone, the capacitor that was element 2 is renumbered 1.
		Assert.Equal(1, Find<mapElement>("Capacitor(Clone)").myNum);
	}

	[Fact]
	public void HelpListsTheEditorKeysAndExitGoesBackToTheTitle()
	{
		Editor();
		Click("HELP");
		Assert.True(Shows("box: Editor Keyboard Controls"));
		Assert.True(Shows("label: SPACE + Click - Add a new circuit join"));
		Assert.True(Shows("label: R (while dragging) - Rotate the map element 45 degrees"));
		Assert.True(Shows("label: DEL (while dragging) - Delete the map element or join"));
		Click("HELP");
		Assert.False(Shows("box: Editor Keyboard Controls"));
		// Three frames let the title load, by which time the editor object is gone.
		Click("EXIT", 3);
		Assert.True(Shows("label: S3: Short Circuit"));
		Assert.Null(GameObject.Find("_LevelBuilderLogic"));
	}

	[Fact]
	public void SavingANewLevelUploadsItAndPutsItInTheCarousel()
	{
		StartServer();
		LevelBuilderLogic logic = Editor();
		Click("SAVE");
		// The first name is refused with a message to change it. The second passes the name check
		// but fails because no joins exist. Cancel then closes the dialog with nothing sent.
		Host.Type("crap circuit");
		Click("Save", 2);
		Assert.True(Shows("label: You need to change the level name."));
		Host.Type("My Circuit");
		Click("Save", 2);
		Assert.True(Shows("label: The circuit needs at least two joins."));
		Click("Cancel");

		Route(0, 0, 20, 0, 40, 0, 40, 20);
		Point(10, 20);
		Click("Chip");
		Press();
		Click("Chip");
		Click("SAVE");
		// With four joins and a chip placed, the save goes through; SAVE stays hidden during the
		// upload and is back 12 frames later.
		Click("Save", 3);
		Assert.True(Shows("label: Saving Level 100%"));
		Assert.False(Shows("button: SAVE"));
		Host.Frames(12);
		Assert.True(Shows("button: SAVE"));
		// The new level is added as the fourth entry, and its stored lID is 1.
		Assert.Equal(4, GameManager.s3Levels.Count);
		LevelDetails level = GameManager.s3Levels[3];
		Assert.Equal(1, level.lID);
		// Joins are saved as x,z pairs joined by |, and map elements as x,z,rotation,name.
		Assert.Equal("0,0|20,0|40,0|40,20", level.lWaypoints);
		Assert.Equal("10,20,0,Chip", level.lMapElements);
		// PNG bytes 16 to 23 are the IHDR width and height, big-endian, so the uploaded image is
		// 160 by 120.
		Assert.Equal(new byte[] { 0, 0, 0, 160, 0, 0, 0, 120 }, server.Images["level_1.png"].Skip(16).Take(8));

		// Back on the title, three clicks on D_SEL_R bring the new level into view, and its
		// preview box starts it.
		Click("EXIT", 30);
		for (int i = 0; i < 3; i++)
			Click("D_SEL_R", 2);
		Assert.True(Shows("label: S3: My Circuit"));
		Click("D_BOX_SQUARE_W", 40);
		GameLogic game = Find<GameLogic>("_GameLogic");
		Assert.Equal(4, game.wayPoints.length);
		// and a tower bought there stands under the pointer
		Click("firstStart");
		// Waits up to 500 frames for the start click to take effect before buying.
		for (int i = 0; i < 500 && !game.gameStarted; i++)
			Host.Frames(1);
		// From the first tower, three steps right reach index 3, which is the Gun.
		for (int i = 0; i < 3; i++)
			Click("TOWER_BUTTON_RIGHT");
		Click("TOWER_BUTTON");
		Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(-8, 0, 4));
		Host.Mouse(s.x - 5, s.y - 26);
		Host.Frames(2);
		Press();
		Vector3 at = GameObject.Find("Gun(Clone)").transform.position;
		Assert.Equal(new[] { -8f, 4f }, new[] { Mathf.Round(at.x), Mathf.Round(at.z) });
	}

	[Fact]
	public void SavingWithTheServerDownShowsTheProblem()
	{
		// GAME_SERVER points at a port where no GameServer was started, so the upload fails; the
		// dialog then shows the problem and SAVE stays hidden.
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + GameServer.FreePort());
		Editor(1);
		Click("SAVE");
		Click("Save", 12);
		Assert.True(Shows("label: Problem Uploading Level Data"));
		Assert.False(Shows("button: SAVE"));
	}

	[Fact]
	public void EditingALevelOpensItAndSavesItUnderItsOwnId()
	{
		StartServer();
		LevelBuilderLogic logic = Editor(0);
		Assert.Equal("0,0 40,0 40,30 80,30", Joins(logic));
		Assert.Equal(new[] { "label: 1", "label: 2", "label: 3", "label: 4" }, Numbers());
		Assert.Equal(3, Roads());
		Assert.Equal("Chip@20,12r0 Capacitor@60,18r90", Items(logic));
		Assert.Equal(90, Mathf.Round(GameObject.Find("Capacitor(Clone)").transform.localEulerAngles.y));

		// A join clicked off the route is added at the end, after (80, 30), as the saved waypoints
		// show.
		Route(60, 0);
		Click("SAVE");
		// The save dialog offers the level's own name, Short Circuit.
		Assert.True(Shows("field: Short Circuit"));
		Click("Save", 14);
		Assert.True(Shows("button: SAVE"));
		// The edited level replaces entry 0 in place, so there are still three levels, and its
		// image is stored under the same id as level_1.png.
		Assert.Equal(3, GameManager.s3Levels.Count);
		Assert.Equal(1, GameManager.s3Levels[0].lID);
		Assert.Equal("0,0|40,0|40,30|80,30|60,0", GameManager.s3Levels[0].lWaypoints);
		Assert.Equal(new[] { "level_1.png" }, server.Images.Keys);
	}

	// rules

	[Theory]
	[InlineData(1, 3.625f, 2.5f, 4, 2)]
	[InlineData(2, 3, 5, 4, 4)]
	public void NewJoinsSnapToTheGridRoundingHalvesToEven(float grid, float x, float z, float snappedX, float snappedZ)
	{
		// Joins snap with halves going to the even step. On grid 1, 3.625 gives 4 and 2.5 gives 2.
		// On grid 2, 3 is 1.5 steps and gives 4, and 5 is 2.5 steps and also gives 4. Every join
		// lies at y 1.
		LevelBuilderLogic logic = Editor();
		Find<LB_ObjectSelector>("LB_ObjectSelector").grid = grid;
		Route(x, z);
		Assert.Equal(new Vector3(snappedX, 1, snappedZ), (Vector3)logic.wayPoints[0]);
	}

	// the route 0,0 20,0 40,0 40,20; the answer + 1 is where a join clicked at (x, z) goes in
	[Theory]
	[InlineData(10, 0, 0, 0)]
	[InlineData(3, 0, 0, -2)]
	[InlineData(30, 0, 0, 1)]
	[InlineData(40, 5, 0, 2)]
	[InlineData(40, 15, 0, -2)]
	[InlineData(10, 10, 0, -2)]
	[InlineData(3, 0, 3, 0)]
	[InlineData(10, 0, 2, -2)]
	public void CheckIntersectingGivesTheSegmentAfterWhichAJoinGoesIn(float x, float z, int dragged, int index)
	{
		// On a segment, the answer is the index of the segment's first join: (10, 0) gives 0, (30,
		// 0) gives 1 and (40, 5) gives 2. The answer is -2 for (3, 0) and (40, 15), which lie 3
		// and 5 from a join, for (10, 10) off the route, and for (10, 0) while join 2 is dragged.
		// With join 3 dragged, (3, 0) gives 0.
		LevelBuilderLogic logic = Editor();
		foreach (float wx in new float[] { 0, 20, 40 })
			logic.wayPoints.Add(new Vector3(wx, 1, 0));
		logic.wayPoints.Add(new Vector3(40, 1, 20));
		// dragged counts joins from 1 like the labels; mySelectedItem gets a waypoint object at
		// that join, carrying the same number as myNum.
		if (dragged > 0)
		{
			logic.mySelectedItem = (Transform)UnityEngine.Object.Instantiate(logic.wpoint, (Vector3)logic.wayPoints[dragged - 1], Quaternion.identity);
			logic.mySelectedItem.GetComponent<Waypoint>().myNum = dragged;
		}
		LB_ObjectSelector pointer = Find<LB_ObjectSelector>("LB_ObjectSelector");
		pointer.transform.position = new Vector3(x, 1, z);
		pointer.tempWP.gameObject.active = true;
		Assert.Equal(index, pointer.checkIntersecting());
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	public void RemovingAMapElementRenumbersTheRest(int removed)
	{
		// Level 2 opens with three map elements. Whichever one is removed, each remaining object's
		// myNum - 1 must index the list entry with its name and position.
		LevelBuilderLogic logic = Editor(2);
		Vector3 at = ((mapItem)logic.mapElements[removed]).mPosition;
		Drag(at.x, at.z, at.x, at.z, "delete");
		GameObject[] left = GameObject.FindGameObjectsWithTag("map_element");
		Assert.Equal(2, left.Length);
		Assert.Equal(2, logic.mapElements.Count);
		foreach (GameObject element in left)
		{
			mapItem item = (mapItem)logic.mapElements[element.GetComponent<mapElement>().myNum - 1];
			Assert.Equal(item.mItemName + "(Clone)", element.name);
			Assert.Equal(item.mPosition, element.transform.position);
		}
	}

	[Fact]
	public void UploadlevelWritesTheLevelText()
	{
		StartServer();
		LevelBuilderLogic logic = Editor();
		logic.wayPoints.Add(new Vector3(-2.5f, 1, 4));
		logic.wayPoints.Add(new Vector3(30, 1, -6));
		mapItem item = new mapItem();
		item.mPosition = new Vector3(5, 0, 6);
		item.mRotation = 135;
		item.mItemName = "Resistor";
		logic.mapElements.Add(item);
		// Passes level number 2 and lets three frames go by for the coroutine to post the level.
		logic.StartCoroutine(logic.uploadlevel(2, logic.wayPoints, logic.mapElements));
		Host.Frames(3);
		// The host in this URL is replaced through GAME_SERVER, so the request reaches the local
		// server.
		WWW www = new WWW("http://games.example/getlevels2.asp?mine=yes&userid=&level_num=1");
		// Joins are written as x@z between BEGINWP and ENDWP, keeping the fraction of -2.5, and
		// map elements as x@z@rotation@name between BEGINMAP and ENDMAP.
		Assert.Equal("3\n1.0.3\nQuamelin\n\nLong Loop\n0\n40\nBEGINWP\n-2.5@4\n30@-6\nENDWP\n2\nBEGINMAP\n5@6@135@Resistor\nENDMAP\n1", www.data);
	}

	[Fact]
	public void TextureResizeSetsTheSizeAndBlendsTheFourNearestPixels()
	{
		Texture2D source = new Texture2D(2, 2);
		source.SetPixels(new[] { new Color(0, 0, 0, 0), new Color(1, 0, 0, 1), new Color(0, 1, 0, 1), new Color(0, 0, 1, 1) });
		// A 2 by 2 source grows to 8 by 4, so a target pixel (x, y) reads the source at (x * 2 /
		// 8, y * 2 / 4).
		Texture2D result = LevelBuilderLogic.TextureResize(source, 8, 4, true);
		Assert.Equal(8, result.width);
		Assert.Equal(4, result.height);
		Color[] pixels = result.GetPixels();
		// offset (0.25, 0.5): weights 0.375, 0.125, 0.375, 0.125
		Color blend = pixels[1 * 8 + 1];
		// Each channel is the weighted sum; alpha, for example, is 0.125 + 0.375 + 0.125 = 0.625,
		// because pixel 0 is transparent.
		Assert.Equal(new[] { 0.125f, 0.375f, 0.125f, 0.625f }, new[] { blend.r, blend.g, blend.b, blend.a });
		// past the last row and column the edge pixel is reused
		Assert.Equal(new Color(0, 0, 1, 1), pixels[3 * 8 + 7]);
		// Pixel 4, at (4, 0), maps exactly onto source (1, 0), the red pixel.
		Assert.Equal(new Color(1, 0, 0, 1), pixels[4]);
	}
}
