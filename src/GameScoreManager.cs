/*
 * Shows a paged high-score table fetched from a web server, with a fade in on entry and a fade out
 * back to the title scene. Start launches the first fetch and the fade in. OnGUI redraws every
 * frame from fields that GetScores fills: the page text, the ready flag and the cur and recs
 * counters. The paging and filter buttons change the offset or the filter flag, then run GetScores
 * again, which builds its request through WhichScores.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GameScoreManager : MonoBehaviour
{
	public GUISkin mySkin;
	public Texture2D menu_background;
	public Texture2D menu_background_glow;
	public Texture2D main_logo;
	private string myRank = string.Empty;
	private string myScore = string.Empty;
	private string myStat = string.Empty;
	/// <summary>
	/// cur and recs come from each server reply, and Next stays enabled while cur is below recs.
	/// </summary>
	private int cur = 0;
	private int recs = 0;
	private bool readyPage = false;
	/// <summary>
	/// Record offset sent as num. Each Previous or Next click moves it by 26, so two Next clicks
	/// from the start send 52.
	/// </summary>
	private int filterNumber = 0;
	private string filterText = string.Empty;
	private float tm = 0;
	
	/// <summary>
	/// Alpha of the full-screen glow overlay: 1 covers the screen and 0 draws nothing.
	/// </summary>
	private float fader = 1;
	public void Awake()
	{
		// The label names what a click will do, so while filtering is on it offers to show all
		// scores.
		if (GameManager.opt_filterHS)
			filterText = "Show All Scores";
		else
			filterText = "Show My Scores";
	}
	
	public void Start()
	{
		StartCoroutine(GetScores());
		StartCoroutine(doFader("IN"));
	}
	
	/// <summary>
	/// Fader moves 2 per second, so each fade takes about half a second. Any string other than "IN"
	/// or "OUT" ends the coroutine at once.
	/// </summary>
	public IEnumerator doFader(string dir)
	{
		if (dir == "IN")
		{
			fader = 1;
			while (fader > 0)
			{
				fader -= Time.deltaTime * 2;
				yield return null;
			}
		}
		else
		{
			if (dir == "OUT")
			{
				fader = 0;
				while (fader < 1)
				{
					fader += Time.deltaTime * 2;
					yield return null;
				}
				Application.LoadLevel("_Title");
			}
		}
	}
	
	public void OnGUI()
	{
		GUI.skin = mySkin;
		
		// draw an overlay which is the main menu background logo
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), menu_background);
		// draw the main menu top logo
		GUI.DrawTexture(new Rect(Screen.width / 2 - 256, Screen.height / 2 - 222, 512, 64), main_logo);
		// draw the version number just below the logo
		GUI.Label(new Rect(Screen.width / 2 - 256, Screen.height / 2 - 182, 512, 24), "v" + GameManager.version, "labelr");
			
		GUI.Box(new Rect(Screen.width / 2 - 300, Screen.height / 2 - 160, 600, 350), "High Score List", "D_BOXFRAME_WHITE");
		
		GUILayout.BeginArea(new Rect(Screen.width / 2 - 290, Screen.height / 2 - 150, 580, 380));
		GUILayout.BeginVertical();
		GUILayout.Space(25);
		if (readyPage)
			GUILayout.Label("    # Name              Level                     Rank                 Towers  Enemies  Wave", "scoresfont_y");
		else
			GUILayout.Label(" ", "scoresfont_y");
		GUILayout.Space(2);
		// The fixed height keeps the buttons in place however long the page text is.
		GUILayout.Label(myScore, "scoresfont", GUILayout.Height(306));
		// Scroll list buttons
		GUILayout.BeginHorizontal();
		if (readyPage)
			GUI.enabled = true;
		else
			GUI.enabled = false;
		// Previous is enabled only when the offset is past the first page.
		if (filterNumber > 0)
			GUI.enabled = true;
		else
			GUI.enabled = false;
		if (GUILayout.Button("Previous", GUILayout.Width(100), GUILayout.Height(30)))
		{
			filterNumber = filterNumber - 26;
			StartCoroutine(GetScores());
		}
		if (cur < recs)
			GUI.enabled = true;
		else
			GUI.enabled = false;
		if (GUILayout.Button("Next", GUILayout.Width(100), GUILayout.Height(30)))
		{
			filterNumber = filterNumber + 26;
			StartCoroutine(GetScores());
		}
		GUI.enabled = true;
		if (!GameManager.Demo)
		{
			GUILayout.FlexibleSpace();
			if (GUILayout.Button(filterText, GUILayout.Width(140), GUILayout.Height(30)))
			{
				GameManager.opt_filterHS = !GameManager.opt_filterHS;
				if (GameManager.opt_filterHS)
					filterText = "Show All Scores";
				else
					filterText = "Show My Scores";
				// A filter change goes back to the first page of the new list.
				filterNumber = 0;
				StartCoroutine(GetScores());
			}
		}
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("MAIN MENU", GUILayout.Width(100), GUILayout.Height(30)))
			StartCoroutine(doFader("OUT"));
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.EndArea();
		// The overlay is drawn last so that it covers everything else while fading.
		if (fader > 0)
		{
			Color color = GUI.color;
			color.a = fader;
			GUI.color = color;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), menu_background_glow);
		}
	}
	
	public IEnumerator GetScores()
	{
		// Clearing readyPage hides the column header until the reply arrives.
		readyPage = false;
		myScore = "Loading scores, please wait...\n";
		WWW w = null;
		string text = string.Empty;
		string[] parts = null;
		w = new WWW(WhichScores());
		yield return w;
		// A reply that contains "ERROR" anywhere is treated like a failed connection.
		if (w.error != null || w.data.IndexOf("ERROR") > -1)
		{
			myScore = "Unable to connect to the scores server";
		}
		else
		{
			text = WWW.UnEscapeURL(w.data);
			
			// The reply has the form text@cur@recs. For example, a reply ending "@26@80" sets cur
			// to 26 and recs to 80, so Next stays enabled.
			parts = text.ToString().Split("@"[0]);
			myScore = parts[0];
			cur = int.Parse(parts[1]);
			recs = int.Parse(parts[2]);
			readyPage = true;
			w = null;
		}
	}
	
	public string WhichScores()
	{
		if (GameManager.opt_filterHS)
		{
			// With filtering on, the web player sends GameManager.myIP as the user id, and other
			// builds send the stored "userid" preference.
			if (GameManager.iWoz == "WebPlayer")
				return "http://scores.example/circuitdefenders/get_score.asp?userid=" + WWW.EscapeURL(GameManager.myIP) + "&num=" + filterNumber;
			else
				return "http://scores.example/circuitdefenders/get_score.asp?userid=" + WWW.EscapeURL(PlayerPrefs.GetString("userid")) + "&num=" + filterNumber;
		}
		else
			return "http://scores.example/circuitdefenders/get_score.asp?num=" + filterNumber;
	}
	
	// Main function
	public void Main()
	{
	}
}
