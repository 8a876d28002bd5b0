/*
 * Sets up and holds the game's global state: one object that survives scene loads, picks a
 * low-spec mode from the graphics device, and loads saved options from PlayerPrefs. In Start it
 * then either sends the player to the register scene or loads levels and opens the title scene.
 * Most settings are public static fields that other scripts read, and the instance field lets
 * callers reach the coroutines and music helpers. Levels come from scene objects passed to
 * fileIO.GOread and from server replies passed to fileIO.wwwload. While loadUserLevels runs, OnGUI
 * draws a progress bar, and the music helpers all drive the audio source on the audioclip
 * transform.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LevelDetails
{
    public int lID;
    public string lFilename;
    public string lVersion;
    public string lName;
    public string lOwner;
    public string lSerial;
    public int lUploaded;
    public int lZoom;
    public int lFav;
    public string lWaypoints;
    public string lMapElements;
}

[System.Serializable]
public class GameManager: MonoBehaviour
{
	public GUISkin mySkin;
	
	/// <summary>
	/// When true, Awake skips the stored registration lookup, Start loads local levels and goes
	/// straight to the title, and loadLocalLevels reads 3 scene levels instead of 10.
	/// </summary>
	public static bool Demo = true;
	
	public static string debugtext = string.Empty;
	
	public static string version = "1.0.3";
	public static string levelversion = "1";
	/// <summary>
	/// Ranges from 0 to 1; doFader ramps it and pins the end value.
	/// </summary>
	public static float fader = 1.0f;
	public static bool wanttoquit = false;
	public static bool pausing = false;
	public static bool loadinglevels = false;
	public static string uname = string.Empty;
	public static string uname_temp = string.Empty;
	public static string userid = string.Empty;
	/// <summary>
	/// Registration key: "WebPlayer" on web builds, otherwise read from PlayerPrefs when not in
	/// demo mode. Start treats null or empty as unregistered and loads the register scene, and
	/// getCustomerOk clears the stored copy on a 99 reply.
	/// </summary>
	public static string iWoz = string.Empty;
	/// <summary>
	/// Written by getCustomerOk and read by Start; it stays true on a timeout so an unreachable
	/// server does not block play.
	/// </summary>
	bool customerok = true;
	public static string myIP = string.Empty;
	public static bool opt_instructions = false;
	/// <summary>
	/// Set by Awake's graphics-device check, but a saved opt_low_spec pref, when present, overrides
	/// that detection.
	/// </summary>
	public static bool opt_low_spec = false;
	public static bool opt_gameoptions = false;
	public static int opt_music = 1;
	/// <summary>
	/// Sound mode as read by can_sfx and can_music: 0 gives nothing, 1 effects only, 2 music only,
	/// 3 both; the default is 3.
	/// </summary>
	public static int opt_sound = 3;
	/// <summary>
	/// Upper limit for music volume; music_volume never sets the source above it.
	/// </summary>
	public static float opt_volume = 1;
	public static bool opt_fps = true;
	public static bool opt_passthrough_map_elements = true;
	public static bool opt_passthrough_towers = true;
	public static bool opt_visualfx = true;
	public static bool opt_savescore = true;
	public static bool opt_skiprank = false;
	public static bool opt_lowspec = false;
	public static bool opt_loaduserlevels = true;
	public static bool opt_filterHS = false;
	public static bool opt_voiceover = true;
	public static bool opt_firstPlay = true;
	public static bool firstPlay = true;
	public static float fps_threshold = 20;
	
	public static int onlineLevelNum = 0;
	
	public static float camBounds = 0; // used for panning bounds
	public static Vector3 camCenter = Vector3.zero; // used for panning bounds
	public static int levelToPlay = 0; // which array level
	public static int levelToEdit = -1; // which array level is being edited
	
	/// <summary>
	/// doFavourites uses levelToPlay as the index into this list, so levelToPlay must stay within
	/// range.
	/// </summary>
	public static System.Collections.Generic.List<LevelDetails> s3Levels = new System.Collections.Generic.List<LevelDetails>();
	
	string loadinglevelsstatus = string.Empty;
	
	public static GameManager instance;
	
	public RenderTexture menuMAPrt;
		
	/// <summary>
	/// Lower-cased when the object is created, so Awake's substring checks ignore case.
	/// </summary>
	public string gfxCard = SystemInfo.graphicsDeviceName.ToLower();
	public string gfxVendor = SystemInfo.graphicsDeviceVendor.ToLower();
	
	public string fps_string = string.Empty;
	public float fps = 0.0f;
	
	/// <summary>
	/// Start depends on iWoz and the options read here, so they must be set first. Both this object
	/// and the music transform survive scene loads, so later scenes reach them through instance.
	/// </summary>
	public void Awake()
	{
		instance = this;
        DontDestroyOnLoad( this );
		DontDestroyOnLoad(audioclip);
		audioclip.audio.Stop();
	
		if(!opt_low_spec)
		{
			// Matches by substring, so a vendor containing intel, or a card name containing both
			// geforce and 5200, counts as low spec; any card name holding one of these numbers
			// next to its brand also matches.
			if(	gfxVendor.Contains("intel") || gfxVendor == "sis" 
			|| (gfxCard.Contains("geforce") && (gfxCard.Contains("5200") || gfxCard.Contains("5500") || gfxCard.Contains("6100")))
			|| (gfxCard.Contains("radeon") && (gfxCard.Contains("7500") || gfxCard.Contains("8500") || gfxCard.Contains("9200") || gfxCard.Contains("9500"))))
			{
				opt_low_spec = true;
				print("running low spec");
			}
		}
		
		// Web builds use a fixed key and fetch the IP with runInBackground off; other builds run
		// in background and, outside demo mode, read the stored key and call CheckHS.
		if(Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			iWoz = "WebPlayer";
			StartCoroutine(getIP());
			Application.runInBackground = false;
		}
		else
		{
			Application.runInBackground = true;
			if(!Demo)
			{
				iWoz = PlayerPrefs.GetString("iWoz", string.Empty);
				CheckHS.DoCheckHS();
			}
		}
		
		if(iWoz == "WebPlayer")
		{
			uname = "Quamelin";
			levelToPlay = 0;
		}
		else
		{
			// Booleans are stored as ints in PlayerPrefs, where 0 means false and any other value
			// true; the defaults given here decide each value on first run.
			uname = PlayerPrefs.GetString("uname", "Quamelin");
			levelToPlay = PlayerPrefs.GetInt("levelToPlay", levelToPlay);
			levelToPlay = 0;
			opt_music = PlayerPrefs.GetInt("opt_music", opt_music);
			opt_sound = PlayerPrefs.GetInt("opt_sound", opt_sound);
			opt_voiceover = (PlayerPrefs.GetInt("opt_voiceover", 1)==0)?false:true;
			opt_volume = PlayerPrefs.GetFloat("opt_volume", opt_volume);
			opt_fps = (PlayerPrefs.GetInt("opt_fps", 1)==0)?false:true;
			opt_passthrough_map_elements = (PlayerPrefs.GetInt("opt_passthrough_map_elements", 1)==0)?false:true;
			opt_passthrough_towers = (PlayerPrefs.GetInt("opt_passthrough_towers", 1)==0)?false:true;
			opt_visualfx = (PlayerPrefs.GetInt("opt_visualfx", 1)==0)?false:true;
			opt_savescore = (PlayerPrefs.GetInt("opt_savescore", 1)==0)?false:true;
			opt_skiprank = (PlayerPrefs.GetInt("opt_skiprank", 0)==0)?false:true;
			opt_lowspec = (PlayerPrefs.GetInt("opt_lowspec", 0)==0)?false:true;
			opt_loaduserlevels = (PlayerPrefs.GetInt("opt_loaduserlevels", 1)==0)?false:true;
			opt_filterHS = (PlayerPrefs.GetInt("opt_filterHS", 0)==0)?false:true;
			opt_firstPlay = (PlayerPrefs.GetInt("opt_firstPlay", 1)==0)?false:true;
			opt_low_spec = (PlayerPrefs.GetInt("opt_low_spec", opt_low_spec?1:0)==0)?false:true;
			if(opt_firstPlay)
				firstPlay = true;
			else
				firstPlay = false;
			
			// Applies the saved volume straight away, before playMusicTrack or music_volume scales
			// it per track.
			audioclip.audio.volume = opt_volume;
		}
	}
	
	// the frame rate in frames per second of unscaled time; while paused it keeps the last reading
	public void Update()
	{
		// Example: with timeScale 2, a 20 ms frame has a scaled deltaTime of 0.04, so 2/0.04 = 50.
		if(Time.timeScale > 0) fps = Time.timeScale / Time.deltaTime;
		fps_string = fps.ToString("f0") + " fps";
	}
	
	/// <summary>
	/// Runs as a coroutine after every Awake. Each branch ends in LoadLevel, and the yields make
	/// the title scene wait until level loading finishes. Register is chosen when no key is stored
	/// or when getCustomerOk reports the customer invalid.
	/// </summary>
	IEnumerator Start()
	{	
		// first step, verify acess to the web site
		if(!Demo)
		{
			if(iWoz == null || iWoz == string.Empty) // has not registered so must go to register scene
			{
				audioclip.audio.Stop();
				Application.LoadLevel("_Register");
			}
			else
			{
				if(iWoz == "WebPlayer")
				{
					setSound();
					// Web builds skip loadLocalLevels and fetch only other players' levels ("no").
					yield return StartCoroutine(loadUserLevels("no"));	
					Application.LoadLevel("_Title");
				}
				else
				{
					yield return StartCoroutine(getCustomerOk());
					if(!customerok)
					{
						// customer is no longer valid so stop audio and go to register scene
						audioclip.audio.Stop();
						Application.LoadLevel("_Register");
					} 
					else
					{
						if(customerok)
						{
							loadLocalLevels();
							setSound();
							if(GameManager.opt_loaduserlevels)
								yield return StartCoroutine(loadUserLevels("yes"));
							Application.LoadLevel("_Title");
						}	
					}
				}
			}
		}
		else
		{
			customerok = true;
			loadLocalLevels();
			setSound();
			Application.LoadLevel("_Title");
		}
	}
	
	/// <summary>
	/// Looks up scene objects Level0 to Level9 (Level0 to Level2 in demo) and passes each one
	/// found, with its index, to fileIO.GOread. Names that are not found are skipped, so gaps are
	/// allowed.
	/// </summary>
	public void loadLocalLevels()
	{
		// check each game object whether it is on (meaning it has been established and serialized to a file)
		int i;
		int howMany = 10;
		
		if(Demo)
			howMany = 3;

		for (i=0; i < howMany; i++)
		{
			if(GameObject.Find("Level"+i))
			{
				GameObject levelG = GameObject.Find("Level"+i).gameObject;
	            if (levelG != null)
					fileIO.GOread(levelG,i);
			}
		}
	}
	
	/// <summary>
	/// Draws the status text, a 400-pixel frame and the fill bar centred on screen;
	/// whiteloaderbarlength is the fill width in pixels, from 0 to 400.
	/// </summary>
	public void OnGUI()
	{
		if(loadinglevels)
		{
			GUI.skin = mySkin;
			GUI.Label(new Rect((Screen.width/2)-200,(Screen.height/2)-40,400,20), loadinglevelsstatus, "TOWER_CENTER_W");
			GUI.Box(new Rect((Screen.width/2)-200,(Screen.height/2)-20,400,40), string.Empty, "D_BOX_SQUARE_LOADER");
			GUI.DrawTexture(new Rect((Screen.width/2)-200,(Screen.height/2)-20, whiteloaderbarlength, 40), whiteloaderbar);
		}
	}
	
	public float whiteloaderbarlength = 0;
	
	/// <summary>
	/// myLevels is "yes" for the player's own levels and "no" for others' levels, and it is posted
	/// as the mine field. First it asks for a count with a 5-second limit. It then requests each
	/// level by its 1-based level_num with a 6-second limit each and hands the reply text to
	/// fileIO.wwwload. A failed level is logged and skipped without stopping the rest, and
	/// loadinglevels is cleared on every path.
	/// </summary>
	public IEnumerator loadUserLevels(string myLevels)
	{
		loadinglevels = true;
		loadinglevelsstatus = "ACCESSING QUAMELIN GAME SERVER";
		whiteloaderbarlength = 0.0f;
		
		// Gives OnGUI a second to show the status before the request goes out.
		yield return new WaitForSeconds(1.0f);
		
		float timer = 0;
		string levelcount_url;
		WWW levelcount_data;
		levelcount_url = "http://games.example/circuitdefenders/levels/getlevelcount.asp";
		WWWForm levelcount_form = new WWWForm();
		levelcount_form.AddField("userid", PlayerPrefs.GetString("userid"));
		levelcount_form.AddField("mine", myLevels);
		levelcount_form.AddField("levelversion", GameManager.levelversion);
		levelcount_data = new WWW(levelcount_url, levelcount_form);
		
		// The timer adds frame time, so the wait ends after about 5 seconds even if the request is
		// still running.
		while(levelcount_data.progress < 1 && timer < 5)
		{
			timer += Time.deltaTime;
			yield return null;
		}
		
		if(levelcount_data.error != null || levelcount_data.progress < 1)
		{
			// timeout retriving user levels (there might not be any) - proceed to title
			loadinglevelsstatus = "ERROR ACCESSING QUAMELIN GAME SERVER - SKIPPING LEVEL LOAD";
			yield return new WaitForSeconds(1.0f);
		}
		else
		{
			// received levelcount
			int new_onlineLevelNum;
			int new_onlineLevelNum_own = 0;
			// A reply that is not a number counts as zero levels and goes to the else branch.
			if(levelcount_data.data != null && int.TryParse(levelcount_data.data, out new_onlineLevelNum))
			{
				// Only "no" updates the shared onlineLevelNum; the own-levels count stays local to
				// this call.
				if(myLevels == "no")
				{
					// not mine
					GameManager.onlineLevelNum = new_onlineLevelNum;
					loadinglevelsstatus = "FOUND " + new_onlineLevelNum + " USER LEVELS";
					
				}
				else if(myLevels == "yes")
				{
					// my levels
					new_onlineLevelNum_own = new_onlineLevelNum;
					loadinglevelsstatus = "FOUND " + new_onlineLevelNum + " OF YOUR LEVELS";
				}
			}
			else
			{
				new_onlineLevelNum = 0;
				loadinglevelsstatus = "NO LEVELS FOUND";
				yield return new WaitForSeconds(1.0f);
			}
			
			if(new_onlineLevelNum > 0)
			{
				for(int loadlevel=0; loadlevel < new_onlineLevelNum; loadlevel++)
				{
					string url;
					WWW data;
					WWWForm form;
				
					loadinglevelsstatus = "LOADING USER LEVEL " + (loadlevel+1) + " of " + new_onlineLevelNum;
					url = "http://games.example/circuitdefenders/levels/getlevels2.asp";
					form = new WWWForm();
					form.AddField("userid", PlayerPrefs.GetString("userid", "webplayer"));
					form.AddField("mine", myLevels);
					form.AddField("levelversion", GameManager.levelversion);
					form.AddField("level_num", (loadlevel+1));
					data = new WWW(url, form);
					
					timer = 0;
					
					while(!data.isDone && timer < 6)
					{
						timer += Time.deltaTime;
						yield return null;
					}
					
					// A request that did not finish within 6 seconds has progress below 1 and is
					// logged instead.
					if(data.progress == 1)
					{					
						fileIO.wwwload(data.data,myLevels);
						// The bar width is the fraction of levels done: level 3 of 12 gives
						// 400*3/12 = 100 pixels.
						if(myLevels == "no")
							whiteloaderbarlength = 400*((float)(loadlevel+1)/(float)GameManager.onlineLevelNum);
						else if(myLevels == "yes")
							whiteloaderbarlength = 400*((float)(loadlevel+1)/(float)new_onlineLevelNum_own);
					}
					else
					{
						print("Could not load level " + (loadlevel+1));
						debugtext += "Could not load level " + (loadlevel+1) + "\n";
					}
				}
			}
		}
		
		loadinglevels = false;
	}
	
	/// <summary>
	/// Posts the favourite action for level id lvl. On success it removes the entry at levelToPlay
	/// and moves levelToPlay back by one unless it is already 0. For example, with 3 entries and
	/// levelToPlay 2, two entries remain and the index becomes 1.
	/// </summary>
	public IEnumerator doFavourites(int lvl, string action, int s3levelid)
	{
		
		string url;
		WWW data;
		WWWForm form;
		
		url = "http://games.example/circuitdefenders/levels/setfav.asp";
		form = new WWWForm();
		form.AddField("levelid", lvl);
		form.AddField("action", action);
		form.AddField("userid", PlayerPrefs.GetString("userid"));
		data = new WWW(url, form);
		
		// Yielding on a WWW waits until the request completes, with no timeout.
		yield return data;
		
		if(data.error == null)
		{
			GameManager.s3Levels.RemoveAt(GameManager.levelToPlay);
			if(GameManager.levelToPlay > 0)
				GameManager.levelToPlay--;
		}
	}
	
	/// <summary>
	/// On success it mirrors the server change locally on s3Levels[s3levelid], setting 1 for plus
	/// and 0 for minus; other actions change nothing locally.
	/// </summary>
	public IEnumerator doSharing(int lvl, string action, int s3levelid)
	{
		
		string url;
		WWW data;
		WWWForm form;
		
		url = "http://games.example/circuitdefenders/levels/setshare.asp";
		form = new WWWForm();
		form.AddField("levelid", lvl);
		form.AddField("action", action);
		form.AddField("userid", PlayerPrefs.GetString("userid"));
		data = new WWW(url, form);
		
		yield return data;
		
		if(data.error == null)
		{
			if(action == "minus")
				s3Levels[s3levelid].lUploaded = 0;
			else if(action == "plus")
				s3Levels[s3levelid].lUploaded = 1;
		}
	}
	
	/// <summary>
	/// Accepts any boxed number and caps it at opt_volume: with opt_volume at 0.3, an input of 0.5
	/// sets 0.3 and an input of 0.2 sets 0.2.
	/// </summary>
	public void music_volume(object v)
	{
		if(System.Convert.ToSingle(v) <= opt_volume)
			audioclip.audio.volume = System.Convert.ToSingle(v);
		else
			audioclip.audio.volume = opt_volume;
	}
	
	public void music_stop()
	{
		if(audioclip.audio.isPlaying)
			audioclip.audio.Stop();
	}
	
	/// <summary>
	/// Plays only when opt_sound allows music and nothing is already playing, so repeated calls do
	/// not restart the track.
	/// </summary>
	public void music_start()
	{
		if(can_music() && !audioclip.audio.isPlaying)
			audioclip.audio.Play();
	}
	
	public void OnApplicationQuit()
	{
		audioclip.audio.Stop();
	}
	
	/// <summary>
	/// Acts through instance on the persistent GameManager; opt_sound 0 or 1 stops music, and 2 or
	/// 3 starts it.
	/// </summary>
	public void setSound()
	{
		if(GameManager.opt_sound < 2)
			instance.music_stop();
		else
			instance.music_start();
	}
	
	public bool can_sfx()
	{
		if(GameManager.opt_sound == 1 || GameManager.opt_sound == 3)
			return true;
		else
			return false;
	}
	
	public bool can_music()
	{
		if(GameManager.opt_sound > 1)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Posts iWoz and waits up to 5 seconds. A reply of exactly 99 clears the stored key and sets
	/// customerok false. Any other finished reply, or a timeout, leaves customerok true so play
	/// goes on offline; a null reply body leaves it unchanged.
	/// </summary>
	public IEnumerator getCustomerOk()
	{
		string url;
		WWW data;
		WWWForm form;		
		
		url = "http://games.example/checkcustomerok.asp";
		form = new WWWForm();
		form.AddField ("who", iWoz);
		
		 float timeoutspan = 0;
		 mess += "checking customer via www\n";
		 data = new WWW(url, form);
		
		while (data.progress < 1 && timeoutspan < 5) // wait until checking has finished (might also timeout if browser is blocking domain)
		{
			timeoutspan += Time.deltaTime;
			yield return null;
		}
		if(data != null)
		{
			if(!data.isDone)
				customerok = true; // timeout access (might just be blocked website) so proceed offline...
			else
			{
				//magic number 99 means user not paid so we need to delete local id and fall back to register
	        	if(data.data != null)
				{
					if(data.data.ToString() == "99")
					{
						PlayerPrefs.SetString("iWoz", string.Empty);
						customerok = false;
					}
					else
					{
						customerok = true; 
					}
				}
			}
		}
		else
			customerok = true; // timeout access (might just be blocked website) so proceed offline...
	}
	
	string mess = string.Empty;
	
	/// <summary>
	/// Waits for the reply with no timeout; on error myIP becomes "webplayer", and otherwise it
	/// holds the reply text.
	/// </summary>
	public IEnumerator getIP()
	{
		WWW data = new WWW("http://games.example/circuitdefenders/getIP.asp");       
        yield return data;
		
		if(data.error == null)
			myIP = data.data.ToString();
        else 
			myIP = "webplayer";
		
		print(myIP);
	}
	
	/// <summary>
	/// IN ramps fader from 0 to 1 and OUT from 1 to 0, at one unit per second of scaled frame time.
	/// A full fade takes about a second and stalls while timeScale is 0. The final assignment
	/// removes any overshoot such as 1.013, and any other dir does nothing.
	/// </summary>
	public IEnumerator doFader(string dir)
	{
		if(dir == "IN")
		{
			fader = 0.0f;
			while (fader < 1.0f)
			{
				yield return null;			
				fader += Time.deltaTime;
			}
			fader = 1.0f;
		}
		else if(dir == "OUT")
		{
			fader = 1.0f;
			while (fader > 0.0f)
			{
				yield return null;
				fader -= Time.deltaTime;
			}
			fader = 0.0f;
		}
	}
	
	/// <summary>
	/// Stops the current track, then plays the named clip on loop at a per-track level capped by
	/// opt_volume: menu 0.5, slow 0.2, fast 0.1. An unknown name leaves music stopped, and nothing
	/// happens when opt_sound rules out music.
	/// </summary>
	public void playMusicTrack(string track)
	{
		if(GameManager.opt_sound > 1)
		{
			if(audioclip.audio.isPlaying)
				audioclip.audio.Stop();
			
			if(track == "menu")
			{
				music_volume(0.5f);
					audioclip.audio.clip = track_menu;
					audioclip.audio.Play();
					audioclip.audio.loop = true;
			}
			else if(track == "slow")
			{
				music_volume(0.2f);
					audioclip.audio.clip = track_game_slow;
					audioclip.audio.Play();
					audioclip.audio.loop = true;
			}
			else if(track == "fast")
			{
				music_volume(0.1f);
					audioclip.audio.clip = track_game_fast;
					audioclip.audio.Play();
					audioclip.audio.loop = true;
			}
		}
	}
	
	/// <summary>
	/// Holds the audio source that all the music code uses; Awake keeps it across scenes.
	/// </summary>
	public Transform audioclip;
    public AudioClip track_menu;
    public AudioClip track_game_slow;
    public AudioClip track_game_fast;
	
	public Texture2D whiteloaderbar;
	
	/// <summary>
	/// Returns false when the lower-cased word contains any entry as a substring, and true
	/// otherwise. Entries with spaces match only where the word has those spaces, so an entry with
	/// a leading space cannot match at the very start of the word.
	/// </summary>
	public bool checkBadnames(string word)
	{
		var badwords = new UnityScript.Lang.Array();
        badwords[0] = "fuck";
        badwords[1] = "cunt";
        badwords[2] = "asshole";
        badwords[3] = "bitch";
        badwords[4] = "shtoop";
        badwords[5] = "slut";
        badwords[6] = "whore";
        badwords[7] = "cock";
        badwords[8] = "pussylicker";
        badwords[9] = "fart";
        badwords[10] = "slag";
        badwords[11] = "rooter";
        badwords[12] = "suck";
        badwords[13] = "tits";
        badwords[14] = " bum";
		badwords[15] = "shlong";
        badwords[16] = "slag";
        badwords[17] = " poo ";
        badwords[18] = "shit";
        badwords[19] = "piss";
        badwords[20] = "urine";
		badwords[21] = "diareaha";
        badwords[22] = "turd";
        badwords[23] = "gonads";
        badwords[24] = "clitorous";
        badwords[25] = "labia";
        badwords[26] = "crap";
        badwords[27] = "wanker";
        badwords[28] = "arse ";
        badwords[29] = "fanny";
        badwords[30] = "sperm";
        badwords[31] = "sprog";
        badwords[32] = " cum ";
        badwords[33] = "phuck";
        badwords[34] = "phuk";
        badwords[35] = " suk ";
        badwords[36] = " suks ";
        badwords[37] = "jism";
        badwords[38] = "dick";
        badwords[39] = "penis";
        badwords[40] = "carnalingus";
        badwords[41] = "cunilingus";
        badwords[42] = "testicles";
        badwords[43] = "rectum";
        badwords[44] = "gooch";
        badwords[45] = "poofter";
        badwords[46] = " gay ";
        badwords[47] = "lesbian";
        badwords[48] = "homosexual";
        badwords[49] = "pillowbiter";
        badwords[50] = "donutpuncher";
        badwords[51] = "urinate";
        badwords[52] = "f u c k";
        badwords[53] = "c u n t";
        badwords[54] = " cock";
        badwords[55] = "cock ";
        badwords[56] = " cock";
        badwords[57] = " fuk";
        badwords[58] = " fuc";
        badwords[59] = "fuk ";
        badwords[60] = "fuc ";
        badwords[61] = "poobum";
        badwords[62] = " arse";
        badwords[63] = "FUCK";
        badwords[64] = "FUCK BUSH";
        badwords[65] = "Bitch";
		
		// Both sides are lower-cased, so upper-case entries match the same text as their
		// lower-case forms; the first hit ends the check.
		for(int i = 0; i < badwords.length; i++)
		{
			if (word.ToLower().IndexOf(((string)badwords[i]).ToLower()) > -1)
			   return false;
		}
		return true;
	}
}
