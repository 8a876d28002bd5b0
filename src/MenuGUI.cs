/*
 * Draws the title screen with Unity's immediate-mode GUI and switches between three views,
 * instructions, game options and the main menu, according to flags held on GameManager. Start
 * sends a version request to the game server and launches two coroutines. doFader drives a
 * full-screen overlay alpha (fader), and OptFade pulses opt_fader, which several elements use as
 * their alpha to blink. Buttons call gotoLevel, which fades the overlay in, then either loads
 * another scene or flips the GameManager view flags and fades back out. Option changes go straight
 * into GameManager statics and are persisted to PlayerPrefs. The level carousel reads the entries
 * of GameManager.s3Levels by property name through Boo runtime lookups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Text;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class MenuGUI : MonoBehaviour
{
	/// <summary>
	/// Assigned to GUI.skin at the top of every OnGUI call so that the custom style names used
	/// below, such as "D_BOXFRAME_WHITE" and "labelC", resolve against this skin.
	/// </summary>
	public GUISkin mySkin;

	/// <summary>
	/// Drawn stretched over the whole screen behind every view while levels are not loading.
	/// </summary>
	public Texture2D menu_background;

	/// <summary>
	/// Used twice: as the pulsing glow behind the options view, with alpha opt_fader, and as the
	/// full-screen fade overlay drawn last in OnGUI, with alpha fader.
	/// </summary>
	public Texture2D menu_background_glow;

	public Texture2D main_logo;

	/// <summary>
	/// Drawn in one horizontal row at the bottom of help page 1; an empty array simply draws no
	/// images.
	/// </summary>
	public Texture2D[] towerImages;

	/// <summary>
	/// Alpha of the full-screen fade overlay, where 1 hides the menu completely; doFader changes it
	/// and OnGUI draws the overlay only while it is above 0.
	/// </summary>
	private float fader = default(float);

	/// <summary>
	/// Blink alpha written by OptFade, rising from 0 to 0.8 and falling back again, repeatedly.
	/// </summary>
	private float opt_fader = default(float);

	/// <summary>
	/// Current help page in the instructions view; the Previous/Next buttons keep it within 1..3.
	/// </summary>
	private int helpPage = 1;

	/// <summary>
	/// Set by Start when the server reports a version string different from GameManager.version;
	/// while true, the main view shows the new-version notice.
	/// </summary>
	private bool download = false;

	/// <summary>
	/// Holds the server's reply text once it differs from the running version, and is shown under
	/// "New version".
	/// </summary>
	private string newversionnum = string.Empty;

	/// <summary>
	/// Unity runs Start as a coroutine because it returns IEnumerator. The request is created
	/// before the fade coroutines start, so the fade-in and blinking run while the download is
	/// still pending.
	/// </summary>
	public IEnumerator Start()
	{
		WWW tmpVersion = new WWW("http://games.quamelin.example/checkversion.asp?game=5");
		StartCoroutine_Auto(doFader("IN"));
		StartCoroutine_Auto(OptFade());
		// Suspends Start until the request finishes, successfully or not.
		yield return tmpVersion;
		// If the request fails, download stays false and no notice is shown.
		if (tmpVersion.error == null)
		{
			// The reply text is compared with GameManager.version converted to a string. A reply
			// of "N/A" is also treated as meaning no update, so only a different, non-"N/A" reply
			// sets the notice.
			if (tmpVersion.data.ToString() == GameManager.version.ToString() || tmpVersion.data.ToString() == "N/A")
			{
				download = false;
				newversionnum = string.Empty;
			}
			else
			{
				download = true;
				newversionnum = tmpVersion.data.ToString();
			}
		}
		tmpVersion = default(WWW);
	}

	/// <summary>
	/// Never ends, so it blinks for as long as this component runs. At 2 units per second, the rise
	/// from 0 to 0.8 and the fall back each take about 0.4 s, giving a cycle of about 0.8 s.
	/// </summary>
	public IEnumerator OptFade()
	{
		while (true)
		{
			while (true)
			{
				// Yielding null waits one frame, so each step uses that frame's Time.deltaTime.
				yield return null;
				opt_fader += Time.deltaTime * 2f;
				// The last step can overshoot. For example, from 0.78 with a deltaTime of 0.02 it
				// adds 0.04 and reaches 0.82, so the value is clamped to exactly 0.8 before the
				// fall starts.
				if (!(opt_fader < 0.8f))
				{
					opt_fader = 0.8f;
					break;
				}
			}
			while (true)
			{
				yield return null;
				opt_fader -= Time.deltaTime * 2f;
				if (opt_fader <= 0f)
				{
					break;
				}
			}
			// The last downward step can leave a small negative value, which is reset to 0 before
			// the next rise.
			opt_fader = 0f;
		}
	}

	/// <summary>
	/// Unity calls OnGUI once per GUI event (layout, repaint, input), so this whole tree is rebuilt
	/// each time. A button returns true only on the event that clicks it, and its handler then runs
	/// once.
	/// </summary>
	public void OnGUI()
	{
		GUI.skin = mySkin;
		// While GameManager.loadinglevels is true, no view is drawn, and only the fade overlay at
		// the end can appear.
		if (!GameManager.loadinglevels)
		{
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), menu_background);
			// The instructions view is checked first, so it wins if both view flags are set.
			if (GameManager.opt_instructions)
			{
				// Centres a 600x440 area. On a 1024x768 screen, for example, it starts at x = 512
				// - 300 = 212 and y = 384 - 220 = 164.
				GUILayout.BeginArea(new Rect(Screen.width / 2 - 300, Screen.height / 2 - 220, 600f, 440f), "instructions", "D_BOXFRAME_WHITE");
				GUILayout.BeginVertical();
				GUILayout.Space(30f);
				GUILayout.BeginHorizontal();
				GUILayout.Space(10f);
				GUILayout.BeginVertical();
				if (helpPage == 1)
				{
					GUILayout.Label("Your Objective", "TOWER_NAME", new GUILayoutOption[0]);
					GUILayout.Space(5f);
					GUILayout.Label("Enemy computer code and viruses are being maliciously bluetoothed to electronic circuit boards around the globe, and only you stand in their way with an elite miniaturised arsenal of defense towers. Can you stop the viruses from getting to each circuits CPU ?", "instructions", new GUILayoutOption[0]);
					GUILayout.Space(5f);
					GUILayout.Label("Circuit Defenders is a classic Tower Defense game where you earn money by destroying enemies as they march their way towards the CPU. Each enemy you kill earns you the dollar value of the wave number they are from. Each enemy in wave 10 is worth $10.", "instructions", new GUILayoutOption[0]);
					GUILayout.Space(5f);
					GUILayout.Label("Use your money in the bank to purchase new towers or upgrade existing towers by clicking on them and choosing the money value you with to spend to upgrade that attribute.", "instructions", new GUILayoutOption[0]);
					GUILayout.Space(5f);
					GUILayout.Label("Use the blue arrows to view all of the circuits level you can choose to defend.", "instructions", new GUILayoutOption[0]);
					GUILayout.Space(5f);
					GUILayout.Label("Click on a circuit to play it.", "instructions", new GUILayoutOption[0]);
					GUILayout.Space(10f);
					GUILayout.BeginHorizontal();
					int i = 0;
					while (i < towerImages.Length)
					{
						// For the non-negative i used here, NormalizeArrayIndex yields i itself,
						// so images are drawn in array order.
						GUILayout.Label(towerImages[RuntimeServices.NormalizeArrayIndex(towerImages, i)], new GUILayoutOption[0]);
						checked
						{
							i++;
						}
					}
					GUILayout.EndHorizontal();
				}
				else if (helpPage == 2)
				{
					// showGameKeys opens its own area at a fixed offset inside the instructions
					// area and draws the key legend there, before the page text is laid out.
					showGameKeys();
					GUILayout.Label("Controlling The Game", "TOWER_NAME", new GUILayoutOption[0]);
					GUILayout.Space(5f);
					GUILayout.Label("Click a tower on bottom panel to select it for purchase. If it is outlined in red, you do not have enough funds to buy it. Cycle through the towers you can purchase using the left and right yellow arrow keys.", "instructions", new GUILayoutOption[0]);
					GUILayout.Space(5f);
					GUILayout.Label("Once you have selected a tower to purchase, move your mouse to where you would like to place it on the circuit. Green placement guide means ok to place, Red placement guide means you can't place the tower there.", "instructions", new GUILayoutOption[0]);
					GUILayout.Space(5f);
					GUILayout.Label("Click any tower or enemy on the circuit to select it and see it's properties panel.", "instructions", new GUILayoutOption[0]);
					GUILayout.Space(5f);
					GUILayout.Label("Purchase upgrades for your towers by clicking on the price next to required upgrade in it's properties panel, or use the 1 - 4 keys as described below.", "instructions", new GUILayoutOption[0]);
				}
				else if (helpPage == 3)
				{
					showEditorKeys();
					GUILayout.Label("About The Level Editor", "TOWER_NAME", new GUILayoutOption[0]);
					GUILayout.Space(5f);
					GUILayout.Label("The level editor will allow you to create your own levels for Ciruit Defenders, and if you wish, share them with other players. All user created levels are stored on the Quamelin Game server, so you will need to have open access to the internet to be able to store and re-load your levels.", "instructions", new GUILayoutOption[0]);
					GUILayout.Space(5f);
					GUILayout.Label("Levels you create will be available to play instantly on save and automatically loaded for you when you next launch Circuit Defenders.", "instructions", new GUILayoutOption[0]);
					GUILayout.Space(5f);
					GUILayout.Label("You are also able to share/unshare your levels at any time.", "instructions", new GUILayoutOption[0]);
					GUILayout.Space(5f);
					GUILayout.Label("Click HELP inside the level editor to get full instructions.", "instructions", new GUILayoutOption[0]);
				}
				GUILayout.EndVertical();
				GUILayout.Space(10f);
				GUILayout.EndHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.FlexibleSpace();
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				if (GUILayout.Button("Main Menu", GUILayout.Width(120f)))
				{
					// The "revmenu" route clears both view flags, so this returns to the main menu
					// view after the fade.
					StartCoroutine_Auto(gotoLevel("revmenu"));
				}
				GUILayout.FlexibleSpace();
				// GUI.enabled greys out Previous on page 1 and Next on page 3. The clamps inside
				// the handlers keep helpPage within 1..3 anyway.
				GUI.enabled = helpPage > 1;
				if (GUILayout.Button("Previous", GUILayout.Width(100f)))
				{
					helpPage = checked(helpPage - 1);
					if (helpPage < 1)
					{
						helpPage = 1;
					}
				}
				GUI.enabled = helpPage < 3;
				if (GUILayout.Button("Next", GUILayout.Width(100f)))
				{
					helpPage = checked(helpPage + 1);
					if (helpPage > 3)
					{
						helpPage = 3;
					}
				}
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.Space(5f);
				GUILayout.EndVertical();
				GUILayout.EndArea();
			}
			else if (GameManager.opt_gameoptions)
			{
				// Only the alpha channel is changed, so the glow texture blinks with opt_fader.
				// Alpha is then restored to 1 so the options box draws opaque.
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, opt_fader);
				GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), menu_background_glow);
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
				GUI.Box(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 240, 400f, 480f), new GUIContent("Game Options", "Dont Click!"), "D_BOXFRAME_WHITE");
				GUILayout.BeginArea(new Rect(Screen.width / 2 - 190, Screen.height / 2 - 210, 380f, 440f));
				GUILayout.BeginVertical();
				GUILayout.BeginHorizontal();
				GUILayout.BeginVertical("D_BOX_SMALL_W", GUILayout.Height(60f));
				GUILayout.Label("Music & Sound FX", "labelC", new GUILayoutOption[0]);
				GUILayout.BeginHorizontal("D_BOX_SMALL_W", GUILayout.Height(28f));
				// The left arrow cycles opt_sound downward, 3 to 2 to 1 to 0 and then back to 3.
				// The new value is saved and applied through setSound at once, not on Save.
				if (GUILayout.Button(string.Empty, "D_ARROW_L", new GUILayoutOption[0]))
				{
					GameManager.opt_sound = checked(GameManager.opt_sound - 1);
					if (GameManager.opt_sound < 0)
					{
						GameManager.opt_sound = 3;
					}
					PlayerPrefs.SetInt("opt_sound", GameManager.opt_sound);
					GameManager.instance.setSound();
				}
				GUILayout.BeginVertical();
				GUILayout.Space(1f);
				// Each of the values 0..3 has a label; any other value shows no text between the
				// arrows.
				switch (GameManager.opt_sound)
				{
				case 0:
				{
					GUILayout.Label("Sound Off", "labelC", new GUILayoutOption[0]);
					break;
				}
				case 1:
				{
					GUILayout.Label("Just SFX", "labelC", new GUILayoutOption[0]);
					break;
				}
				case 2:
				{
					GUILayout.Label("Just Music", "labelC", new GUILayoutOption[0]);
					break;
				}
				case 3:
				{
					GUILayout.Label("Music & SFX", "labelC", new GUILayoutOption[0]);
					break;
				}
				}
				GUILayout.EndVertical();
				if (GUILayout.Button(string.Empty, "D_ARROW_R", new GUILayoutOption[0]))
				{
					// The right arrow cycles upward, wrapping from 3 back to 0. Like the left
					// arrow, it saves and applies the value immediately.
					GameManager.opt_sound = checked(GameManager.opt_sound + 1);
					if (GameManager.opt_sound > 3)
					{
						GameManager.opt_sound = 0;
					}
					PlayerPrefs.SetInt("opt_sound", GameManager.opt_sound);
					GameManager.instance.setSound();
				}
				GUILayout.EndHorizontal();
				GUILayout.EndVertical();
				GUILayout.BeginVertical("D_BOX_SMALL_W", GUILayout.Height(78f));
				GUILayout.Label("Music Volume", "labelC", new GUILayoutOption[0]);
				GUILayout.BeginHorizontal("D_BOX_SMALL_W", GUILayout.Height(30f));
				GUILayout.Label("Low", GUILayout.Height(22f));
				// The slider value is applied to the music on every GUI event, so dragging is
				// heard live. It is written to PlayerPrefs only by Save and Close.
				GameManager.opt_volume = GUILayout.HorizontalSlider(GameManager.opt_volume, 0f, 1f, GUILayout.Width(120f), GUILayout.Height(18f));
				GameManager.instance.music_volume(GameManager.opt_volume);
				GUILayout.Label("High", "labelR", GUILayout.Height(22f));
				GUILayout.EndHorizontal();
				GUILayout.EndVertical();
				GUILayout.EndHorizontal();
				GUILayout.BeginVertical("D_BOX_SMALL_W", new GUILayoutOption[0]);
				// Each toggle writes straight into its GameManager static, so the change is live
				// at once. These values reach PlayerPrefs only in the Save and Close handler.
				GameManager.opt_voiceover = GUILayout.Toggle(GameManager.opt_voiceover, "Play Voice Over", "D_TOGGLE", GUILayout.Width(170f));
				GUILayout.EndVertical();
				GUILayout.BeginVertical("D_BOX_SMALL_W", new GUILayoutOption[0]);
				GUILayout.Label("Game Display & Play Options", "labelC", new GUILayoutOption[0]);
				GUILayout.BeginVertical("D_BOX_SMALL_W", new GUILayoutOption[0]);
				// The label is rebuilt on each call with the current GameManager.fps_threshold
				// inserted in the text.
				GameManager.opt_visualfx = GUILayout.Toggle(GameManager.opt_visualfx, new StringBuilder().Append("Turn Off VisualFX at low FPS (").Append(GameManager.fps_threshold).Append(" fps)").ToString(), "D_TOGGLE", GUILayout.Width(170f));
				GameManager.opt_low_spec = GUILayout.Toggle(GameManager.opt_low_spec, "Support Old Hardware (eMac/P4)", "D_TOGGLE", GUILayout.Width(170f));
				GameManager.opt_firstPlay = GUILayout.Toggle(GameManager.opt_firstPlay, "Show First Play Instructions Each Launch", "D_TOGGLE", GUILayout.Width(170f));
				GameManager.opt_skiprank = GUILayout.Toggle(GameManager.opt_skiprank, "Show Rank Change Screen [will pause game each time]", "D_TOGGLE", GUILayout.Width(170f));
				GameManager.opt_passthrough_map_elements = GUILayout.Toggle(GameManager.opt_passthrough_map_elements, "Bullets Pass Through Circuitry", "D_TOGGLE", GUILayout.Width(170f));
				GameManager.opt_passthrough_towers = GUILayout.Toggle(GameManager.opt_passthrough_towers, "Bullets Pass Through Towers", "D_TOGGLE", GUILayout.Width(170f));
				GUILayout.EndVertical();
				GUILayout.EndVertical();
				// Demo builds hide the user-level loading toggle entirely.
				if (!GameManager.Demo)
				{
					GUILayout.BeginVertical("D_BOX_SMALL_W", new GUILayoutOption[0]);
					GUILayout.Label("Internet Access", "labelC", new GUILayoutOption[0]);
					GUILayout.BeginVertical("D_BOX_SMALL_W", new GUILayoutOption[0]);
					GameManager.opt_loaduserlevels = GUILayout.Toggle(GameManager.opt_loaduserlevels, "Load my user levels on launch", "D_TOGGLE", GUILayout.Width(170f));
					GUILayout.EndVertical();
					GUILayout.EndVertical();
				}
				GUILayout.FlexibleSpace();
				// Shows the graphics vendor and device name reported by Unity's SystemInfo.
				GUILayout.Label(new StringBuilder().Append("  Graphics vendor - ").Append(SystemInfo.graphicsDeviceVendor).Append("\n").Append("  Graphics Card - ").Append(SystemInfo.graphicsDeviceName).ToString(), new GUILayoutOption[0]);
				GUILayout.FlexibleSpace();
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				if (GUILayout.Button("Save and Close", GUILayout.Width(150f), GUILayout.Height(24f)))
				{
					// Each bool is stored as an int, 1 for true and 0 for false, since PlayerPrefs
					// has no bool type.
					PlayerPrefs.SetInt("opt_skiprank", GameManager.opt_skiprank ? 1 : 0);
					PlayerPrefs.SetInt("opt_passthrough_map_elements", GameManager.opt_passthrough_map_elements ? 1 : 0);
					PlayerPrefs.SetInt("opt_passthrough_towers", GameManager.opt_passthrough_towers ? 1 : 0);
					PlayerPrefs.SetInt("opt_voiceover", GameManager.opt_voiceover ? 1 : 0);
					PlayerPrefs.SetInt("opt_loaduserlevels", GameManager.opt_loaduserlevels ? 1 : 0);
					PlayerPrefs.SetInt("opt_visualfx", GameManager.opt_visualfx ? 1 : 0);
					PlayerPrefs.SetInt("opt_lowspec", GameManager.opt_lowspec ? 1 : 0);
					PlayerPrefs.SetInt("opt_firstPlay", GameManager.opt_firstPlay ? 1 : 0);
					PlayerPrefs.SetInt("opt_low_spec", GameManager.opt_low_spec ? 1 : 0);
					// firstPlay is set to match the just-saved opt_firstPlay value.
					if (GameManager.opt_firstPlay)
					{
						GameManager.firstPlay = true;
					}
					else
					{
						GameManager.firstPlay = false;
					}
					PlayerPrefs.SetFloat("opt_volume", GameManager.opt_volume);
					// Leaves the options view through the same fade route as the instructions Main
					// Menu button.
					StartCoroutine_Auto(gotoLevel("revmenu"));
				}
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.EndVertical();
				GUILayout.EndArea();
			}
			else
			{
				// Main view: the logo, an optional update notice, the map preview, the level
				// carousel and three columns of buttons.
				GUI.DrawTexture(new Rect(Screen.width / 2 - 256, Screen.height / 2 - 252, 512f, 64f), main_logo);
				if (download)
				{
					GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
					// The notice text and version number are drawn at full alpha, while the "Click
					// to get" button below blinks with opt_fader.
					GUI.Label(new Rect(Screen.width / 2 - 256, Screen.height / 2 - 240, 512f, 24f), "New version", "labelr");
					if (!GameManager.Demo)
					{
						GUI.Label(new Rect(Screen.width / 2 - 256, Screen.height / 2 - 226, 512f, 24f), newversionnum, "labelr");
					}
					else
					{
						GUI.Label(new Rect(Screen.width / 2 - 256, Screen.height / 2 - 226, 512f, 24f), new StringBuilder().Append("demo ").Append(newversionnum).ToString(), "labelr");
					}
					GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, opt_fader);
					// GUI.Button returns true only on the click event. The page opened depends on
					// whether GameManager.Demo is set.
					if (GUI.Button(new Rect(Screen.width / 2 - 256, Screen.height / 2 - 212, 512f, 24f), "Click to get", "labelr"))
					{
						if (!GameManager.Demo)
						{
							Application.OpenURL("http://games.quamelin.example/login.aspx");
						}
						else
						{
							Application.OpenURL("http://games.quamelin.example/circuitdefenders_demo.aspx");
						}
					}
				}
				else
				{
					// With no update pending, the running version is shown instead, prefixed with
					// "v", or with "demo v" in demo builds.
					GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
					if (GameManager.Demo)
					{
						GUI.Label(new Rect(Screen.width / 2 - 256, Screen.height / 2 - 212, 512f, 24f), new StringBuilder().Append("demo v").Append(GameManager.version).ToString(), "labelr");
					}
					else
					{
						GUI.Label(new Rect(Screen.width / 2 - 256, Screen.height / 2 - 212, 512f, 24f), new StringBuilder().Append("v").Append(GameManager.version).ToString(), "labelr");
					}
				}
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
				// Clicking the large preview image starts the selected level by loading the
				// sandbox scene after the fade.
				if (GUI.Button(new Rect(Screen.width / 2 - 256, Screen.height / 2 - 188, 512f, 256f), GameManager.instance.menuMAPrt, "D_BOX_SQUARE_W"))
				{
					StartCoroutine_Auto(gotoLevel("sandbox"));
				}
				// Drawn after the button and 2 px larger on every side (516x260 around 512x256),
				// so it frames the preview.
				GUI.Box(new Rect(Screen.width / 2 - 258, Screen.height / 2 - 190, 516f, 260f), string.Empty, "D_BOX_SQUARE_W");
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, opt_fader);
				// The prompt blinks with opt_fader; alpha is set back to 1 right after for the
				// controls that follow.
				GUI.Label(new Rect(Screen.width / 2 - 100, Screen.height / 2 + 40, 200f, 20f), "CLICK CIRCUIT TO PLAY", "TOWER_CENTER_W");
				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
				GUILayout.BeginArea(new Rect(Screen.width / 2 - 284, Screen.height / 2 + 68, 572f, 32f));
				GUILayout.BeginVertical();
				if (GameManager.s3Levels.Count > 0)
				{
					GUILayout.BeginVertical();
					GUILayout.BeginHorizontal();
					// At the first level, a plain cap replaces the left arrow. For example, with 3
					// levels: index 0 shows the cap and a right arrow, index 1 shows both arrows,
					// and index 2 shows a left arrow and the right cap.
					if (GameManager.levelToPlay > 0)
					{
						if (GUILayout.Button(string.Empty, "D_SEL_L", new GUILayoutOption[0]))
						{
							GameManager.levelToPlay = checked(GameManager.levelToPlay - 1);
							if (GameManager.levelToPlay < 0)
							{
								GameManager.levelToPlay = 0;
							}
							PlayerPrefs.SetInt("levelToPlay", GameManager.levelToPlay);
						}
					}
					else
					{
						GUILayout.Label(string.Empty, "D_CAP_L", new GUILayoutOption[0]);
					}
					// The carousel shows levelToPlay as an index into s3Levels; the arrows keep it
					// within 0..Count-1 and save it to PlayerPrefs so the same level is selected
					// next launch. Levels owned by "Quamelin" are labelled "S3: " plus the name;
					// others show "owner: name".
					if (RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay], "lOwner"), "Quamelin"))
					{
						UnityRuntimeServices.Invoke(typeof(GUILayout), "Label", new object[4]
						{
							RuntimeServices.InvokeBinaryOperator("op_Addition", "S3: ", RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay], "lName")),
							"D_BOX_SEL",
							GUILayout.Width(504f),
							GUILayout.Height(32f)
						}, typeof(MonoBehaviour));
					}
					else
					{
						UnityRuntimeServices.Invoke(typeof(GUILayout), "Label", new object[4]
						{
							RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay], "lOwner"), ": "), RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay], "lName")),
							"D_BOX_SEL",
							GUILayout.Width(504f),
							GUILayout.Height(32f)
						}, typeof(MonoBehaviour));
					}
					if (GameManager.levelToPlay < checked(GameManager.s3Levels.Count - 1))
					{
						if (GUILayout.Button(string.Empty, "D_SEL_R", new GUILayoutOption[0]))
						{
							GameManager.levelToPlay = checked(GameManager.levelToPlay + 1);
							if (GameManager.levelToPlay > checked(GameManager.s3Levels.Count - 1))
							{
								GameManager.levelToPlay = checked(GameManager.s3Levels.Count - 1);
							}
							PlayerPrefs.SetInt("levelToPlay", GameManager.levelToPlay);
						}
					}
					else
					{
						GUILayout.Label(string.Empty, "D_CAP_R", new GUILayoutOption[0]);
					}
					GUILayout.EndHorizontal();
					GUILayout.EndVertical();
				}
				else
				{
					GUILayout.Label("There are no levels!", new GUILayoutOption[0]);
				}
				GUILayout.EndVertical();
				GUILayout.EndArea();
				GUILayout.BeginArea(new Rect(Screen.width / 2 - 250, Screen.height / 2 + 104, 500f, 150f));
				GUILayout.BeginHorizontal();
				GUILayout.BeginVertical();
				if (GUILayout.Button("Instructions", GUILayout.Width(160f), GUILayout.Height(30f)))
				{
					StartCoroutine_Auto(gotoLevel("instructions"));
				}
				if (GUILayout.Button("High Scores", GUILayout.Width(160f), GUILayout.Height(30f)))
				{
					StartCoroutine_Auto(gotoLevel("scores"));
				}
				if (GUILayout.Button("Game Options", GUILayout.Width(160f), GUILayout.Height(30f)))
				{
					StartCoroutine_Auto(gotoLevel("gameoptions"));
				}
				GUILayout.EndVertical();
				GUILayout.FlexibleSpace();
				GUILayout.BeginVertical();
				// Creating levels is disabled in the web player and in demo builds. GUI.enabled is
				// recomputed for the next button.
				if (GameManager.iWoz == "WebPlayer" || GameManager.Demo)
				{
					GUI.enabled = false;
				}
				if (GUILayout.Button("Create New Level", GUILayout.Width(160f), GUILayout.Height(30f)))
				{
					// -1 tells the level builder to start a new level; Edit This Level passes the
					// carousel index instead.
					GameManager.levelToEdit = -1;
					StartCoroutine_Auto(gotoLevel("levelbuilder"));
				}
				// The edit, share and remove controls below index s3Levels[levelToPlay], so each
				// first checks, as the carousel does, that the list holds a level; with none they
				// show disabled.
				if (GameManager.s3Levels.Count == 0 || !RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay], "lSerial"), PlayerPrefs.GetString("userid")) || GameManager.iWoz == "WebPlayer" || GameManager.Demo)
				{
					GUI.enabled = false;
				}
				else
				{
					GUI.enabled = true;
				}
				if (GUILayout.Button("Edit This Level", GUILayout.Width(160f), GUILayout.Height(30f)))
				{
					GameManager.levelToEdit = GameManager.levelToPlay;
					StartCoroutine_Auto(gotoLevel("levelbuilder"));
				}
				// Share/UnShare uses the same ownership test as Edit; when that test fails,
				// GUI.enabled keeps the value set for Edit.
				if (GameManager.s3Levels.Count == 0 || !RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay], "lSerial"), PlayerPrefs.GetString("userid")) || GameManager.iWoz == "WebPlayer" || GameManager.Demo)
				{
					GUI.enabled = false;
				}
				// An lUploaded value of 0 offers Share, which sends "plus"; any other value offers
				// UnShare, which sends "minus". The request coroutine is started on
				// GameManager.instance rather than on this component.
				if (GameManager.s3Levels.Count == 0 || RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay], "lUploaded"), 0))
				{
					if (GUILayout.Button("Share This Level", GUILayout.Width(160f), GUILayout.Height(30f)))
					{
						GameManager.instance.StartCoroutine_Auto(GameManager.instance.doSharing(RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay], "lID")), "plus", GameManager.levelToPlay));
					}
				}
				else if (GUILayout.Button("UnShare This Level", GUILayout.Width(160f), GUILayout.Height(30f)))
				{
					GameManager.instance.StartCoroutine_Auto(GameManager.instance.doSharing(RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay], "lID")), "minus", GameManager.levelToPlay));
				}
				GUI.enabled = true;
				// Because of the short-circuit &&, the Quit button is never laid out in the web
				// player.
				if (GameManager.iWoz != "WebPlayer" && GUILayout.Button("Quit", GUILayout.Width(160f), GUILayout.Height(30f)))
				{
					Application.Quit();
				}
				GUILayout.EndVertical();
				GUILayout.FlexibleSpace();
				GUILayout.BeginVertical();
				// The gallery button is disabled while GameManager.onlineLevelNum is above 0.
				// Unlike the other routes, it loads its scene directly, with no fade.
				if (GameManager.onlineLevelNum > 0)
				{
					GUI.enabled = false;
				}
				if (GUILayout.Button("User Level Gallery", GUILayout.Width(160f), GUILayout.Height(30f)))
				{
					Application.LoadLevel("_LevelGallery");
				}
				GUI.enabled = true;
				// Removing is disabled for the player's own levels and for "Quamelin" levels, so
				// only other players' levels held as favourites can be removed.
				if (GameManager.s3Levels.Count == 0 || RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay], "lSerial"), PlayerPrefs.GetString("userid")) || RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay], "lOwner"), "Quamelin") || GameManager.iWoz == "WebPlayer" || GameManager.Demo)
				{
					GUI.enabled = false;
				}
				else
				{
					GUI.enabled = true;
				}
				// Only entries whose lFav equals 1 get a working remove button. Otherwise, an
				// always-disabled button with the same label and size is drawn, so the column's
				// layout matches in both cases.
				if (GameManager.s3Levels.Count > 0 && RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay], "lFav"), 1))
				{
					if (GUILayout.Button("Remove User Level", GUILayout.Width(160f), GUILayout.Height(30f)))
					{
						GameManager.instance.StartCoroutine_Auto(GameManager.instance.doFavourites(RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay], "lID")), "minus", GameManager.levelToPlay));
					}
				}
				else if (GameManager.s3Levels.Count == 0 || !RuntimeServices.EqualityOperator(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay], "lFav"), 1))
				{
					GUI.enabled = false;
					if (GUILayout.Button("Remove User Level", GUILayout.Width(160f), GUILayout.Height(30f)))
					{
					}
				}
				GUI.enabled = true;
				// Sets the text colour to pure green for the footer labels in this column.
				GUI.color = new Color(0f, 1f, 0f);
				GUILayout.Label("(C) 2008 Quamelin Pty Ltd  ", "labelr", GUILayout.Width(155f));
				GUILayout.Label("All rights reserved  ", "labelr", GUILayout.Width(155f));
				GUILayout.Label("www.quamelin.example  ", "labelr", GUILayout.Width(155f));
				GUILayout.EndVertical();
				GUILayout.EndHorizontal();
				GUILayout.EndArea();
			}
		}
		// Drawn last, so the overlay covers every view and the loading state alike; its alpha is
		// fader, set with a white tint.
		if (fader > 0f)
		{
			GUI.color = new Color(1f, 1f, 1f, fader);
			GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), menu_background_glow);
		}
	}

	/// <summary>
	/// "IN" starts with the screen covered (fader 1) and uncovers it at 2 units per second, taking
	/// about 0.5 s. "OUT" starts at 0 and covers the screen in the same time. Any other string
	/// changes nothing, and the coroutine ends immediately.
	/// </summary>
	public IEnumerator doFader(string dir)
	{
		if (dir == "IN")
		{
			fader = 1f;
			// The loop stops once fader passes 0. OnGUI draws the overlay only while fader is
			// above 0, so a small negative remainder draws nothing.
			while (fader > 0f)
			{
				fader -= Time.deltaTime * 2f;
				yield return null;
			}
		}
		else if (dir == "OUT")
		{
			fader = 0f;
			while (fader < 1f)
			{
				fader += Time.deltaTime * 2f;
				yield return null;
			}
		}
	}

	/// <summary>
	/// Always waits for the screen to be fully covered before acting. Scene routes then load
	/// another scene; the view routes set or clear GameManager flags under the cover and then
	/// uncover the screen again.
	/// </summary>
	public IEnumerator gotoLevel(string level)
	{
		// Yielding on the nested coroutine suspends this one until doFader("OUT") has finished.
		yield return StartCoroutine_Auto(doFader("OUT"));
		if (level == "scores")
		{
			Application.LoadLevel("_Scores");
		}
		else if (level == "menu")
		{
			Application.LoadLevel("_Title");
		}
		else if (level == "levelbuilder")
		{
			Application.LoadLevel("_LevelBuilder");
		}
		else if (level == "sandbox")
		{
			Application.LoadLevel("_Sandbox");
		}
		else if (level == "gameoptions")
		{
			GameManager.opt_gameoptions = true;
			// The flag is set while the overlay covers the screen, so the options view appears as
			// the fade clears.
			yield return StartCoroutine_Auto(doFader("IN"));
		}
		else if (level == "instructions")
		{
			GameManager.opt_instructions = true;
			yield return StartCoroutine_Auto(doFader("IN"));
		}
		else if (level == "revmenu")
		{
			GameManager.opt_instructions = false;
			GameManager.opt_gameoptions = false;
			yield return StartCoroutine_Auto(doFader("IN"));
		}
	}

	/// <summary>
	/// Draws a two-column legend of in-game keys inside a fixed 580x175 area. It is called from
	/// help page 2 while the instructions area is open, so its rect is placed within that area.
	/// </summary>
	public void showGameKeys()
	{
		GUILayout.BeginArea(new Rect(10f, 230f, 580f, 175f), "Game Keyboard Controls", "D_BOXFRAME_WHITE");
		GUILayout.Space(30f);
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		GUILayout.Space(10f);
		GUILayout.Label("1", "D_BOX_SQUARE_LOADER", GUILayout.Width(20f), GUILayout.Height(20f));
		GUILayout.Space(10f);
		GUILayout.Label("Heal Selected Tower", new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(5f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(10f);
		GUILayout.Label("2", "D_BOX_SQUARE_LOADER", GUILayout.Width(20f), GUILayout.Height(20f));
		GUILayout.Space(10f);
		GUILayout.Label("Upgrade Selected Tower Damage Ability", new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(5f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(10f);
		GUILayout.Label("P", "D_BOX_SQUARE_LOADER", GUILayout.Width(20f), GUILayout.Height(20f));
		GUILayout.Space(10f);
		GUILayout.Label("Pause / UnPause the current game", new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(5f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(10f);
		GUILayout.Label("[", "D_BOX_SQUARE_LOADER", GUILayout.Width(20f), GUILayout.Height(20f));
		GUILayout.Space(10f);
		GUILayout.Label("Decrease Game Speed", new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(5f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(10f);
		GUILayout.Label("]", "D_BOX_SQUARE_LOADER", GUILayout.Width(20f), GUILayout.Height(20f));
		GUILayout.Space(10f);
		GUILayout.Label("Increase Game Speed", new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.Space(10f);
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		GUILayout.Space(30f);
		GUILayout.Label("3", "D_BOX_SQUARE_LOADER", GUILayout.Width(20f), GUILayout.Height(20f));
		GUILayout.Space(10f);
		GUILayout.Label("Upgrade Selected Tower Fire Frequency", new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(5f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(30f);
		GUILayout.Label("4", "D_BOX_SQUARE_LOADER", GUILayout.Width(20f), GUILayout.Height(20f));
		GUILayout.Space(10f);
		GUILayout.Label("Upgrade Selected Tower Target Range", new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(5f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(10f);
		GUILayout.Label("ESC", "D_BOX_SQUARE_LOADER", GUILayout.Width(40f), GUILayout.Height(20f));
		GUILayout.Space(10f);
		GUILayout.Label("Exit current game", new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(5f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(10f);
		GUILayout.Label("CTRL", "D_BOX_SQUARE_LOADER", GUILayout.Width(40f), GUILayout.Height(20f));
		GUILayout.Space(10f);
		GUILayout.Label("Zoom in/out of the game circuit", new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(5f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(10f);
		GUILayout.Label("SPACE", "D_BOX_SQUARE_LOADER", GUILayout.Width(40f), GUILayout.Height(20f));
		GUILayout.Space(10f);
		GUILayout.Label("Clear Current Selection", new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}

	/// <summary>
	/// Draws the level-editor key legend in the same layout as showGameKeys. A blank row in the
	/// left column keeps it as tall as the right column.
	/// </summary>
	public void showEditorKeys()
	{
		GUILayout.BeginArea(new Rect(10f, 280f, 580f, 120f), "Editor Keyboard Controls", "D_BOXFRAME_WHITE");
		GUILayout.Space(30f);
		GUILayout.BeginHorizontal();
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		GUILayout.Space(10f);
		GUILayout.Label("R", "D_BOX_SQUARE_LOADER", GUILayout.Width(20f), GUILayout.Height(20f));
		GUILayout.Space(10f);
		GUILayout.Label("Rotate Selected Map Element", new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(5f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(10f);
		GUILayout.Label(" ", "D_BOX_SQUARE_LOADER", GUILayout.Width(20f), GUILayout.Height(20f));
		GUILayout.Space(10f);
		GUILayout.Label(" ", new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.Space(10f);
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		GUILayout.Space(10f);
		GUILayout.Label("DEL", "D_BOX_SQUARE_LOADER", GUILayout.Width(40f), GUILayout.Height(20f));
		GUILayout.Space(10f);
		GUILayout.Label("Delete current Map Element or circuit joint", new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(5f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(10f);
		GUILayout.Label("SPACE", "D_BOX_SQUARE_LOADER", GUILayout.Width(40f), GUILayout.Height(20f));
		GUILayout.Space(10f);
		GUILayout.Label("Add new circuit length", new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}

	public void Main()
	{
	}
}
