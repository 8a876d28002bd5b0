/*
 * xUnit tests that drive the title scene through the GameTest helpers. They start the game, click
 * controls by their label, and read the screen back as strings such as "button: X [disabled]" or
 * "toggle: X [ ]". GameManager's static fields carry state between startup, the menu and these
 * checks, which is why some tests set them directly. The options test calls Reset and starts
 * again, so its second half can see only what Save and Close kept.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	[Fact]
	public void StartLoadsTheLevelsAndTheSettingsThenShowsTheTitle()
	{
		// The prefs file is written before StartGame, so these values must come from startup
		// reading it; the stored 0 for voice over comes back as false.
		File.WriteAllText(prefs, "opt_sound=1\nopt_voiceover=0\n");
		StartGame();
		Assert.Equal(3, GameManager.s3Levels.Count);
		Assert.Equal(1, GameManager.opt_sound);
		Assert.False(GameManager.opt_voiceover);
		Assert.True(Shows("label: S3: Short Circuit"));
		Assert.True(Shows("label: demo v" + GameManager.version));
		Assert.True(Shows("button: Instructions"));
		Assert.True(Shows("button: High Scores"));
		Assert.True(Shows("button: Game Options"));
	}

	[Fact]
	public void TheArrowsStepThroughTheLevelsAndRebuildThePreview()
	{
		StartGame();
		// The left arrow is hidden on the first level. With three levels, one step right reaches
		// the second and a second step reaches the last, where the right arrow is hidden too.
		Assert.False(Shows("button: D_SEL_L"));
		Click("D_SEL_R", 2);
		Assert.True(Shows("label: S3: Double Back"));
		MenuLogic menu = Find<MenuLogic>("_MenuLogic");
		Assert.Equal(new[] { "Resistor(Clone)", "Chip(Clone)", "CPU(Clone)", "Bluetooth(Clone)" }, Children(menu.mapElementParent));
		Assert.Equal(4, Children(menu.roadElementParentC).Length);
		Assert.Equal(GameManager.camBounds, menu.myCamera.orthographicSize);
		Click("D_SEL_R", 2);
		Assert.True(Shows("label: S3: Long Loop"));
		Assert.False(Shows("button: D_SEL_R"));
		Click("D_SEL_L", 2);
		Click("D_SEL_L", 2);
		Assert.True(Shows("label: S3: Short Circuit"));
		// After four level changes exactly one preview root exists, so each rebuild replaces the
		// old preview rather than adding to it.
		Assert.Single(Host.Objects(), l => l.StartsWith("MapElements(Clone)"));
	}

	[Fact]
	public void WithNoLevelSelectedThePreviewWaitsAndIsBuiltOnceOneIs()
	{
		StartGame();
		// With -1 as the level, the scene loads with no preview; setting level 1 afterwards is
		// picked up within two frames.
		GameManager.levelToPlay = -1;
		Load("_Title");
		MenuLogic menu = Find<MenuLogic>("_MenuLogic");
		GameManager.levelToPlay = 1;
		Host.Frames(2);
		Assert.Equal(GameManager.camBounds, menu.myCamera.orthographicSize);
		Assert.Equal(4, Children(menu.roadElementParentC).Length);
	}

	[Fact]
	public void InstructionsHaveThreePagesWithTheGameAndEditorKeys()
	{
		StartGame();
		Click("Instructions", 60);
		Assert.True(Shows("label: Your Objective"));
		Assert.True(Shows("button: Previous [disabled]"));
		Click("Next");
		Assert.True(Shows("box: Game Keyboard Controls"));
		Assert.True(Shows("label: Heal Selected Tower"));
		Click("Next");
		Assert.True(Shows("label: About The Level Editor"));
		Assert.True(Shows("box: Editor Keyboard Controls"));
		Assert.True(Shows("label: Rotate Selected Map Element"));
		Assert.True(Shows("button: Next [disabled]"));
		Click("Previous");
		Assert.True(Shows("label: Controlling The Game"));
		Click("Main Menu", 60);
		Assert.True(Shows("button: Instructions"));
		// Leaving the pages through Main Menu leaves opt_instructions false.
		Assert.False(GameManager.opt_instructions);
	}

	[Fact]
	public void GameOptionsAreSavedAndShownAgainOnTheNextStart()
	{
		StartGame();
		AudioSource music = Find<AudioSource>("Music");
		Assert.True(music.isPlaying);
		Click("Game Options", 60);
		Assert.True(Shows("label: Music & SFX"));
		// Worked order: Music & SFX, right gives Sound Off and stops the music, left returns to
		// Music & SFX, left again gives Just Music and the music plays.
		Click("D_ARROW_R");
		Assert.True(Shows("label: Sound Off"));
		Assert.False(music.isPlaying);
		Click("D_ARROW_L");
		Click("D_ARROW_L");
		Assert.True(Shows("label: Just Music"));
		Assert.True(music.isPlaying);
		// One frame passes after the slide so the 0.25 volume is applied before saving; the
		// restart shows it again.
		Host.Slide(0.25f);
		Host.Frames(1);
		// Both toggles start on, so these clicks turn them off; the untouched circuitry toggle
		// stays [x].
		Click("Play Voice Over");
		Click("Bullets Pass Through Towers");
		Click("Save and Close", 60);
		Assert.True(Shows("button: Instructions"));

		Reset();
		StartGame();
		Click("Game Options", 60);
		Assert.True(Shows("label: Just Music"));
		Assert.True(Shows("slider: 0.25"));
		Assert.True(Shows("toggle: Play Voice Over [ ]"));
		Assert.True(Shows("toggle: Bullets Pass Through Towers [ ]"));
		Assert.True(Shows("toggle: Bullets Pass Through Circuitry [x]"));
	}

	[Fact]
	public void TheDemoKeepsTheEditorAndSharingClosedAndQuitEnds()
	{
		StartGame();
		// In the demo all four editor and sharing buttons are disabled, and clicking one leaves
		// the title menu in place.
		Assert.True(Shows("button: Create New Level [disabled]"));
		Assert.True(Shows("button: Edit This Level [disabled]"));
		Assert.True(Shows("button: Share This Level [disabled]"));
		Assert.True(Shows("button: Remove User Level [disabled]"));
		Click("Create New Level", 60);
		Assert.True(Shows("button: Instructions"));
		Click("Quit");
		Assert.True(Host.Quit);
	}

	[Fact]
	public void GOreadTakesTheBuiltInLevelFromItsShell()
	{
		// No StartGame here, and Single shows that GOread leaves exactly one level: the string
		// "12" becomes 12, true becomes 1, and zoom 35.6 becomes 35, so it is truncated, not
		// rounded.
		GameObject g = new GameObject("Level7");
		LevelShell shell = g.AddComponent<LevelShell>();
		shell.lID = "12";
		shell.lName = "Seven";
		shell.lOwner = "Quamelin";
		shell.lUploaded = true;
		shell.lZoom = 35.6f;
		shell.lWP = "0,0|10,0";
		shell.lMAP = "5,5,90,Chip";
		fileIO.GOread(g, 7);
		LevelDetails level = GameManager.s3Levels.Single();
		Assert.Equal(12, level.lID);
		Assert.Equal("Seven", level.lName);
		Assert.Equal(1, level.lUploaded);
		Assert.Equal(35, level.lZoom);
		Assert.Equal("0,0|10,0", level.lWaypoints);
		Assert.Equal("5,5,90,Chip", level.lMapElements);
	}

	[Fact]
	public void ThePreviewStripsACarriageReturnAndKeepsTheRouteOfAShortLevel()
	{
		StartGame();
		MenuLogic menu = Find<MenuLogic>("_MenuLogic");
		// The first level's route is kept to show that moving to a level with the two-point route
		// "0,0|5,5" leaves it unchanged.
		object[] route = menu.wayPoints.ToArray();
		LevelDetails level = GameManager.s3Levels[1];
		level.lWaypoints = "0,0|5,5";
		// The trailing carriage return is dropped so Capacitor still spawns; neither the Unknown
		// entry nor the three-field Chip entry adds a child.
		level.lMapElements = "10,10,45,Capacitor\r|1,1,0,Unknown|2,2,Chip";
		Click("D_SEL_R", 2);
		Assert.Equal(route, menu.wayPoints.ToArray());
		Assert.Equal(new[] { "Capacitor(Clone)", "CPU(Clone)", "Bluetooth(Clone)" }, Children(menu.mapElementParent));
		// Rounded because the 45 read back as a float Euler angle may not be exact.
		Assert.Equal(45, Mathf.Round(menu.mapElementParent.Find("Capacitor(Clone)").localEulerAngles.y));
	}

	[Fact]
	public void BadNamesAreRefused()
	{
		GameManager manager = new GameObject("m").AddComponent<GameManager>();
		LevelBuilderLogic builder = new GameObject("b").AddComponent<LevelBuilderLogic>();
		foreach (string name in new[] { "my shit level", "Bitch", "arse about", "SHIT" })
		{
			// A false result means the name is refused, and both classes must agree.
			Assert.False(manager.checkBadnames(name));
			Assert.False(builder.checkBadnames(name));
		}
		// " bum" needs its leading space
		foreach (string name in new[] { "Circuit Nine", "bumpy" })
		{
			// True means accepted; "bumpy" passes because the match needs the leading space.
			Assert.True(manager.checkBadnames(name));
			Assert.True(builder.checkBadnames(name));
		}
	}

	/// <summary>
	/// Enumerating a Transform yields only its direct children, in hierarchy order.
	/// </summary>
	static string[] Children(Transform parent)
	{
		return parent.Cast<Transform>().Select(t => t.name).ToArray();
	}
}
