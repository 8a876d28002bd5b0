/*
 * Runs the game's web jobs (high scores, user level upload, sharing, favourites, customer and
 * address checks) against a local GameServer and checks both the screen and GameManager state.
 * Each test gets a fresh server and a prefs file for user "me". Serve points the game at a port
 * through the GAME_SERVER variable, Down points it at a port with no listener, and Answer points
 * it at a listener that sends fixed text. Post and Upload seed the server the way the game sends
 * its forms, and Run and Key advance frames so coroutines and input take effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The jobs that talk to the web server, against its stand-in on a free loopback port.
public class ServerTests : GameTest
{
	/// <summary>
	/// Port is read only after Start, so the constructor must call Start before Serve.
	/// </summary>
	readonly GameServer server = new GameServer(0, "N/A");
	/// <summary>
	/// Set only by Answer; Dispose closes it, and that also ends Answer's serving thread.
	/// </summary>
	HttpListener other;

	public ServerTests()
	{
		server.Start();
		Serve(server.Port);
		// A prefs file that names user "me", so "mine" queries, favourites and Show My Scores all
		// resolve to that user.
		File.WriteAllText(prefs, "userid=me\nopt_firstPlay=0\n");
	}

	public override void Dispose()
	{
		server.Stop();
		if (other != null)
			other.Close();
		base.Dispose();
	}

	static void Serve(int port) { Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port); }

	/// <summary>
	/// Nothing in this file listens on the port from FreePort, so every request fails to connect,
	/// like a server that is down.
	/// </summary>
	static void Down() { Serve(GameServer.FreePort()); }

	// a server that answers every request with the same text
	void Answer(string text)
	{
		int port = GameServer.FreePort();
		other = new HttpListener();
		other.Prefixes.Add("http://127.0.0.1:" + port + "/");
		other.Start();
		new Thread(() =>
		{
			byte[] b = Encoding.UTF8.GetBytes(text);
			// Closing the listener makes GetContext throw, and the empty catch lets the background
			// thread end quietly.
			try { while (true) { HttpListenerContext c = other.GetContext(); c.Response.OutputStream.Write(b, 0, b.Length); c.Response.Close(); } }
			catch (Exception) { }
		}) { IsBackground = true }.Start();
		Serve(port);
	}

	// a form posted as the game posts it
	static string Post(string page, params string[] fields)
	{
		WWWForm form = new WWWForm();
		// Fields come in name, value pairs, so an odd count would index past the end.
		for (int i = 0; i < fields.Length; i += 2)
			form.AddField(fields[i], fields[i + 1]);
		return new WWW("http://games.example/circuitdefenders/" + page, form).data;
	}

	static void Score(string user, string name, int wave)
	{
		Post("postscore.asp", "userid", user, "name", name, "levelname", "Short Circuit", "rank", "Strike Ensign", "towers", "3", "enemies", "9", "wavenum", wave.ToString());
	}

	// a level as the level builder uploads it; returns its id
	static int Upload(string serial, string owner, string name, string map = "20@12@0@Chip\n60@18@90@Capacitor\n")
	{
		// The last line is the number of pieces the map splits into: the default two-element map
		// ending in a newline gives 3, and an empty map gives 1.
		string text = "1.0.3\n" + owner + "\n" + serial + "\n" + name + "\n0\n30\nBEGINWP\n0@0\n40@0\n40@30\n80@30\nENDWP\n4\nBEGINMAP\n" + map + "ENDMAP\n" + map.Split('\n').Length;
		return int.Parse(Post("levels/uploadlevel.asp", "levelid", "0", "userid", serial, "leveldata", text));
	}

	// the high score table: the label above Previous
	static string[] Table()
	{
		List<string> s = Screen();
		// The rows sit in the label just before the Previous button, and Substring(7) strips its
		// "label: " prefix.
		return s[s.FindIndex(l => l.StartsWith("button: Previous")) - 1].Substring(7).Split('\n');
	}

	static object Field(object o, string name)
	{
		// Reads a private instance field; a wrong name makes GetField return null and GetValue
		// then throws.
		return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}

	static string Output(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { action(); }
		finally { Console.SetOut(console); }
		return w.ToString();
	}

	static void Run(IEnumerator routine, int frames = 2)
	{
		GameManager.instance.StartCoroutine(routine);
		// The coroutine only moves forward as frames are pumped, so too few frames can leave it
		// unfinished.
		Host.Frames(frames);
	}

	static void LoadUserLevels(string mine, int frames = 60) { Run(GameManager.instance.loadUserLevels(mine), frames); }

	static void Key(string key)
	{
		Host.Key(key);
		Host.Frames(2);
	}

	static void Select(int level)
	{
		// Clicks the right arrow until the carousel reaches the given index.
		while (GameManager.levelToPlay < level)
			Click("D_SEL_R", 2);
	}

	[Theory]
	[InlineData("2.0.0", true)]
	[InlineData("1.0.3", false)]
	[InlineData("N/A", false)]
	public void TheTitleTellsOfANewVersion(string version, bool notice)
	{
		server.Version = version;
		StartGame();
		// "2.0.0" is newer than the game's 1.0.3, so only that case shows the notice; an equal or
		// unreadable version keeps the normal version label.
		Assert.Equal(notice, Shows("label: New version"));
		Assert.Equal(notice, Shows("label: demo 2.0.0"));
		Assert.Equal(!notice, Shows("label: demo v1.0.3"));
		if (notice)
			Assert.Contains("OpenURL http://games.quamelin.example/circuitdefenders_demo.aspx", Output(() => Click("Click to get")));
	}

	[Fact]
	public void HighScoresShowTheListTwentySixAPage()
	{
		for (int wave = 1; wave <= 30; wave++)
			Score("u" + wave, "Player" + wave, wave);
		StartGame();
		Click("High Scores", 60);
		Assert.True(Shows("label:     # Name              Level                     Rank                 Towers  Enemies  Wave"));
		// With 30 scores the first page holds 26 rows, ranked by wave from highest down, so wave
		// 30 is first.
		Assert.Equal(26, Table().Length);
		Assert.Equal("    1 Player30          Short Circuit             Strike Ensign             3        9    30", Table()[0]);
		Assert.True(Shows("button: Previous [disabled]"));
		Click("Next", 2);
		Assert.Equal(4, Table().Length);
		// The second page holds the 4 remaining rows, ranks 27 to 30, which are waves 4 down to 1.
		Assert.StartsWith("   27 Player4 ", Table()[0]);
		Assert.True(Shows("button: Next [disabled]"));
		Click("Previous", 2);
		Assert.StartsWith("    1 Player30 ", Table()[0]);
		Click("MAIN MENU", 60);
		Assert.True(Shows("button: High Scores"));

		Down();
		Click("High Scores", 60);
		Assert.Equal(new[] { "Unable to connect to the scores server" }, Table());
	}

	[Fact]
	public void AScoreIsSavedFromTheGameOverSummary()
	{
		Score("u", "Someone", 50);
		StartGame();
		GameManager.Demo = false;
		// Starts a level in full (non-demo) mode; the key presses and frames below bring up the
		// summary with its name field.
		Click("D_BOX_SQUARE_W", 60);
		for (int i = 0; i < 5; i++)
			Key("]");
		Host.Frames(150);
		Key("escape");
		Assert.True(Shows("field: Quamelin"));
		Host.Type("Sir fartalot");
		Click("Save Score & EXIT", 2);
		// The typed name is refused before any request is made, so the server is taken down only
		// after this check.
		Assert.True(Shows("label: You need to change your High Score name."));
		Down();
		Host.Type("Ace");
		Click("Save Score & EXIT", 2);
		Assert.True(Shows("label: There has been a problem saving your score. The Quamelin games server could not be reached."));

		Serve(server.Port);
		Key("escape");
		Key("escape");
		Click("Save Score & EXIT", 60);
		// Someone's wave 50 outranks Ace, so Ace is second of 2; Show My Scores then lists only
		// user "me", putting Ace first.
		Assert.Equal(2, Table().Length);
		Assert.StartsWith("    2 Ace ", Table()[1]);
		Click("Show My Scores", 2);
		Assert.StartsWith("    1 Ace ", Table()[0]);
		Assert.Single(Table());
	}

	[Fact]
	public void UserLevelsLoadIntoTheCarouselWithTheLoaderBar()
	{
		Upload("me", "Me", "My Maze");
		Upload("me", "Me", "My Spiral");
		int bobs = Upload("bob", "Bob", "Bob's Board");
		Post("levels/setfav.asp", "userid", "me", "levelid", bobs.ToString(), "action", "plus");
		StartGame();
		// After one frame the load is still running, so the loader label and bar show and High
		// Scores is hidden.
		LoadUserLevels("yes", 1);
		Assert.True(Shows("label: ACCESSING QUAMELIN GAME SERVER"));
		Assert.True(Shows("image: whiteloaderbar"));
		Assert.False(Shows("button: High Scores"));
		Host.Frames(60);
		LoadUserLevels("no");
		// The 3 built-in levels, 2 of "me"'s own and 1 favourite of Bob's make 6.
		Assert.Equal(6, GameManager.s3Levels.Count);
		Assert.Equal(1, GameManager.onlineLevelNum);
		Assert.True(Shows("button: User Level Gallery [disabled]"));
		Select(3);
		Assert.True(Shows("label: Me: My Maze"));
		Select(5);
		Assert.True(Shows("label: Bob: Bob's Board"));
		Click("D_BOX_SQUARE_W", 60);
		GameLogic game = Find<GameLogic>("_GameLogic");
		Assert.Equal(4, game.wayPoints.length);
		// The two uploaded elements come first, and the assertion expects CPU and Bluetooth clones
		// after them.
		Assert.Equal(new[] { "Chip(Clone)", "Capacitor(Clone)", "CPU(Clone)", "Bluetooth(Clone)" }, Children(game.mapElementParent));
	}

	[Fact]
	public void NoUserLevelsAndTheServerDownEachHaveTheirOwnText()
	{
		StartGame();
		LoadUserLevels("yes");
		// An empty reply sets this status text rather than the error text that a failed connection
		// gives.
		Assert.Equal("FOUND 0 OF YOUR LEVELS", Field(GameManager.instance, "loadinglevelsstatus"));
		Down();
		LoadUserLevels("no");
		Assert.True(Shows("label: ERROR ACCESSING QUAMELIN GAME SERVER - SKIPPING LEVEL LOAD"));
		Host.Frames(60);
		// A failed load leaves only the 3 built-in levels and brings back the title buttons.
		Assert.Equal(3, GameManager.s3Levels.Count);
		Assert.True(Shows("button: High Scores"));
	}

	[Fact]
	public void OwnLevelsAreSharedAndUnshared()
	{
		Upload("me", "Me", "My Maze");
		StartGame();
		LoadUserLevels("yes");
		GameManager.Demo = false;
		Select(3);
		Click("Share This Level", 2);
		Assert.Equal(1, GameManager.s3Levels[3].lUploaded);
		// After sharing, the server's listing for "me" must carry "1" on its sixth line.
		Assert.Equal("1", Post("levels/getlevels2.asp", "userid", "me", "mine", "yes", "level_num", "1").Split('\n')[5]);
		Click("UnShare This Level", 2);
		Assert.True(Shows("button: Share This Level"));
		Assert.Equal(0, GameManager.s3Levels[3].lUploaded);
	}

	[Fact]
	public void RemovingAFavouriteDropsItFromTheCarousel()
	{
		int id = Upload("bob", "Bob", "Bob's Board");
		Post("levels/setfav.asp", "userid", "me", "levelid", id.ToString(), "action", "plus");
		StartGame();
		LoadUserLevels("no");
		GameManager.Demo = false;
		Select(3);
		// The favourite belongs to Bob, so "me" can't edit it.
		Assert.True(Shows("button: Edit This Level [disabled]"));
		Click("Remove User Level", 2);
		// Removing the only favourite leaves the 3 built-in levels, and the carousel shows one of
		// them.
		Assert.Equal(3, GameManager.s3Levels.Count);
		Assert.True(Shows("label: S3: Long Loop"));
		Assert.Equal("0", Post("levels/getlevelcount.asp", "userid", "me", "mine", "no"));
	}

	[Fact]
	public void ARegisteredStartIsRefusedAndGoesToRegister()
	{
		File.WriteAllText(prefs, "userid=me\niWoz=CD-1234\n");
		GameManager.Demo = false;
		// The non-demo start sends the stored customer to the server, is refused, clears iWoz and
		// tries to load _Register, which fails here and logs this message.
		Assert.Contains("Level '_Register' (-1) couldn't be loaded", Output(StartGame));
		Assert.Equal("", PlayerPrefs.GetString("iWoz", "unset"));
		Assert.Equal("me", GameManager.userid);
		Assert.Empty(GameManager.s3Levels);
		Run(GameManager.instance.getIP());
		Assert.Equal("127.0.0.1", GameManager.myIP);
	}

	[Fact]
	public void AWebPlayerStartTakesItsAddressFromTheServerAndOffersNoQuit()
	{
		Environment.SetEnvironmentVariable("PLAYER_PLATFORM", "WindowsWebPlayer");
		GameManager.Demo = false;
		StartGame();
		Host.Frames(100);
		Assert.Equal("127.0.0.1", GameManager.myIP);
		Assert.True(Shows("button: Instructions"));
		Assert.DoesNotContain("button: Quit", Screen());
		// no favourites yet: the whole title shows, with nothing to edit, share or remove
		Assert.Empty(GameManager.s3Levels);
		Assert.True(Shows("label: There are no levels!"));
		Assert.True(Shows("button: Edit This Level [disabled]"));
		Assert.True(Shows("button: Share This Level [disabled]"));
		Assert.True(Shows("button: Remove User Level [disabled]"));
	}

	[Fact]
	public void AWebPlayerStartGoesOnToTheTitleWhenTheLevelCountIsNoNumber()
	{
		Environment.SetEnvironmentVariable("PLAYER_PLATFORM", "WindowsWebPlayer");
		GameManager.Demo = false;
		Answer("<html>Server Error</html>");
		StartGame();
		Host.Frames(100);
		Assert.Empty(GameManager.s3Levels);
		Assert.True(Shows("button: Instructions"));
	}

	// rules

	[Fact]
	public void TheScoresReplySplitsIntoTableCurAndRecsAndPagesBy26()
	{
		for (int wave = 1; wave <= 53; wave++)
			Score("u", "P" + wave, wave);
		Load("_Scores");
		GameScoreManager scores = Find<GameScoreManager>("GameScoreManager");
		// Pages start at num 0; two Next clicks move by 26 each, giving num 52 and showing the
		// last record, number 53.
		Assert.EndsWith("get_score.asp?num=0", scores.WhichScores());
		Assert.Equal(new object[] { 26, 53 }, new[] { Field(scores, "cur"), Field(scores, "recs") });
		Click("Next", 2);
		Click("Next", 2);
		Assert.EndsWith("get_score.asp?num=52", scores.WhichScores());
		Assert.Equal(new object[] { 53, 53 }, new[] { Field(scores, "cur"), Field(scores, "recs") });
		Assert.Equal(new[] { "   53 P1                Short Circuit             Strike Ensign             3        9     1" }, Table());
		// a reply holding ERROR fails as no reply does, and cur and recs stay
		Score("u", "ERROR", 0);
		scores.StartCoroutine(scores.GetScores());
		Host.Frames(2);
		Assert.Equal(new[] { "Unable to connect to the scores server" }, Table());
		Assert.Equal(new object[] { 53, 53 }, new[] { Field(scores, "cur"), Field(scores, "recs") });
		// cur stays at 53 of 53, so Next remains disabled while Previous stays enabled.
		Assert.True(Shows("button: Next [disabled]"));
		Assert.True(Shows("button: Previous"));
	}

	[Theory]
	[InlineData("20@12@0@Chip\n60@18@90@Capacitor\n", "20,12,0,Chip|60,18,90,Capacitor")]
	[InlineData("", "")]
	public void WwwloadReadsALevelAsTheServerSendsIt(string map, string elements)
	{
		int id = Upload("bob", "Bob", "Bob's Board", map);
		fileIO.wwwload(Post("levels/getlevels2.asp", "userid", "bob", "mine", "yes", "level_num", "1"), "no");
		LevelDetails level = GameManager.s3Levels[0];
		// The id comes from the upload, lFav is 1, and lUploaded and lZoom take the 0 and 30 lines
		// that Upload writes.
		Assert.Equal(new object[] { id, "1.0.3", "Bob", "bob", "Bob's Board", 0, 30, 1 }, new object[] { level.lID, level.lVersion, level.lOwner, level.lSerial, level.lName, level.lUploaded, level.lZoom, level.lFav });
		Assert.Equal("0,0|40,0|40,30|80,30", level.lWaypoints);
		// Each "@" in an element becomes "," and elements are joined with "|"; an empty map gives
		// an empty string.
		Assert.Equal(elements, level.lMapElements);
	}

	[Fact]
	public void TheShareFlagAndTheFavouritesFollowTheServersAnswer()
	{
		StartGame();
		List<LevelDetails> levels = GameManager.s3Levels;
		// the flag set is that of the carousel entry given, whatever the level id
		Run(GameManager.instance.doSharing(99, "plus", 2));
		Assert.Equal(new[] { 0, 0, 1 }, levels.ConvertAll(l => l.lUploaded));
		Run(GameManager.instance.doSharing(99, "minus", 2));
		Assert.Equal(0, levels[2].lUploaded);
		Down();
		// With the server down, neither job changes the flag or drops a level.
		Run(GameManager.instance.doSharing(99, "plus", 2));
		Run(GameManager.instance.doFavourites(99, "minus", 2));
		Assert.Equal(0, levels[2].lUploaded);
		Assert.Equal(3, levels.Count);
	}

	[Fact]
	public void OnlyARefusalClearsTheStoredCustomer()
	{
		StartGame();
		PlayerPrefs.SetString("iWoz", "CD-1234");
		Down();
		// A failed connection leaves iWoz and customerok as they were, and getIP falls back to
		// "webplayer".
		Run(GameManager.instance.getCustomerOk());
		Run(GameManager.instance.getIP());
		Assert.Equal("CD-1234", PlayerPrefs.GetString("iWoz"));
		Assert.True((bool)Field(GameManager.instance, "customerok"));
		Assert.Equal("webplayer", GameManager.myIP);
		Serve(server.Port);
		Run(GameManager.instance.getCustomerOk());
		// Only an answer from the server clears iWoz and sets customerok to false.
		Assert.Equal("", PlayerPrefs.GetString("iWoz"));
		Assert.False((bool)Field(GameManager.instance, "customerok"));
	}

	static string[] Children(Transform parent)
	{
		List<string> names = new List<string>();
		// A Transform enumerates its direct children in sibling order, so the array keeps the
		// scene's order.
		foreach (Transform t in parent)
			names.Add(t.name);
		return names.ToArray();
	}
}
