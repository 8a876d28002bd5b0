/*
 * Draws the in-game HUD, overlays and selection windows with Unity's immediate-mode GUI, reading
 * and writing shared state on a GameLogic component and on static GameManager settings.
 * FixedUpdate does the per-step bookkeeping: it moves collected coins, advances the fade values,
 * works out the wave graphic and the clock, tracks which enemy or tower is selected, and builds
 * stat strings for the tower shown in the shop strip. OnGUI then reads those fields and
 * GameLogic's flags to pick one screen: the rank-up dialog, the pre-start countdown, the game-over
 * or quit summary, the pause help, or the live HUD with its shop strip and options panel. For a
 * selected enemy or tower, OnGUI opens enemyWindow or towerWindow as a draggable window. The
 * coroutines doFader and doFirstPlayFlasher animate alpha fields that OnGUI reads each frame.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class GameGUI : MonoBehaviour {
	
	/// <summary>
	/// Awake replaces whatever is assigned here with the component found on the "_GameLogic"
	/// object.
	/// </summary>
	public  GameLogic GameLogic ; 
	
	public  GUISkin mySkin ; 
	
	public  Texture2D menu_background_glow ; 
	
	public  Texture2D options_minus ; 
	
	public  Texture2D options_plus ; 
	
	/// <summary>
	/// Alpha of the full-screen glow texture drawn last in OnGUI. It starts at 1 so the scene opens
	/// fully covered, and doFader animates it.
	/// </summary>
	private float  fader  =  1.0f ; 
	
	/// <summary>
	/// Declared dynamic so that TowerLogic members are resolved at run time. It is null whenever
	/// the current selection is not a tower.
	/// </summary>
	public  dynamic tLogic ; 
	
	public  EnemyLogic eLogic ; 
	
	/// <summary>
	/// Shop prefabs, indexed by currentItemNum. towerObjectsLow is used instead when
	/// GameManager.opt_low_spec is set. The same index is also read from towerPrices and the three
	/// towerImages128 arrays, so each of them needs at least as many entries as towerImages.
	/// </summary>
	public  Transform[] towerObjects ; 
	
	public  Transform[] towerObjectsLow ; 
	
	public  Texture2D[] towerImages ; 
	
	public  Texture2D[] towerImages128 ; 
	
	public  Texture2D[] towerImages128o ; 
	
	public  Texture2D[] towerImages128r ; 
	
	/// <summary>
	/// Compared with GameLogic.money to choose between the red unaffordable image and a clickable
	/// button.
	/// </summary>
	public  int[] towerPrices ; 
	
	public  Texture2D[] enemyImages ; 
	
	public  Texture2D strip_health ; 
	
	public  Texture2D strip_damage ; 
	
	public  Texture2D strip_rate ; 
	
	public  Texture2D strip_radius ; 
	
	public  Texture2D strip_shots ; 
	
	public  Texture2D strip_kills ; 
	
	public  Texture2D strip_blank ; 
	
	public  Texture2D info_health ; 
	
	public  Texture2D info_damage ; 
	
	public  Texture2D info_rate ; 
	
	public  Texture2D info_radius ; 
	
	public  Texture2D indicator_off ; 
	
	public  Texture2D indicator_dull ; 
	
	public  Texture2D indicator_bright ; 
	
	/// <summary>
	/// Indexed by (int)(myHealthValue / 1.25 + 1). For example, a health value of 5 gives 4 + 1 =
	/// 5, so this array needs one slot more than the top value divided by 1.25.
	/// </summary>
	public  Texture2D[] healthImages ; 
	
	/// <summary>
	/// Indexed by the damage, rate and radius upgrade pointers. A pointer can equal the length of
	/// its cost array (the MAX state), so this array needs one entry more than the longest cost
	/// list.
	/// </summary>
	public  Texture2D[] powerImages ; 
	
	public  Texture2D Tower_Bottom ; 
	
	public  Texture2D top_background ; 
	
	/// <summary>
	/// Indexed by gt_graphicnum. While the wave countdown is below 10 that index is between 0 and
	/// 10.
	/// </summary>
	public  Texture2D[] wave_graphic ; 
	
	/// <summary>
	/// Indexed directly by GameLogic.enemiesSucceded.
	/// </summary>
	public  Texture2D[] enemy_win ; 
	
	public  Texture2D black_background ; 
	
	/// <summary>
	/// The last selection that FixedUpdate saw, kept so a change of selection can be detected and
	/// the cached logic cleared.
	/// </summary>
	private Transform myItem ; 
	
	/// <summary>
	/// Position in the shop strip. The arrow buttons keep it between 0 and towerImages.Length - 1.
	/// </summary>
	private  int currentItemNum  =  0 ; 
	
	/// <summary>
	/// The prefab whose stat strings were last built. Comparing against it means the strings are
	/// rebuilt only when the shop item or the spec setting changes.
	/// </summary>
	private Transform currentItem ; 
	
	public  dynamic currentLogic ; 
	
	/// <summary>
	/// Price to heal the selected tower back to full. FixedUpdate sets it and towerWindow reads it,
	/// where 0 shows MAX.
	/// </summary>
	private  int health_cost  =  0 ; 
	
	private  string rateString  =  string.Empty ; 
	
	private  string radiusString  =  string.Empty ; 
	
	private  string damageString  =  string.Empty ; 
	
	/// <summary>
	/// Minutes and seconds of GameLogic.gameTime for the top bar clock, filled in by FixedUpdate.
	/// </summary>
	private  int gt_mins  =  0 ; 
	
	private  int gt_secs  =  0 ; 
	
	public  int gt_graphicnum  =  10 ; 
	
	/// <summary>
	/// HUD alpha. It rises by deltaTime each fixed step once the game has started or during first
	/// play, and stops at 1.
	/// </summary>
	private float  guiFader  =  0.0f ; 
	
	/// <summary>
	/// Alpha of the first-play overlay. It rises only after guiFader has passed 0.98 and falls back
	/// once first play ends.
	/// </summary>
	private float  firstPlayFader  =  0.0f ; 
	
	/// <summary>
	/// Alpha of the highlighted start button drawn over the plain one. doFirstPlayFlasher sweeps it
	/// between 0 and 1.1.
	/// </summary>
	private float  firstPlayFlasher  =  0.0f ; 
	
	/// <summary>
	/// Counts clicks on the destroy button. The first click arms it ("Sure?") and the second click
	/// destroys the tower. FixedUpdate sets it back to 0 whenever the selection changes or clears.
	/// </summary>
	private  int slaughterClicker  =  0 ; 
	
	private  string slaughterMessage  =  string.Empty ; 
	
	/// <summary>
	/// Both window rectangles are placed 225 px from the right edge, using the screen width at the
	/// moment the component is created. The tower window's height is reassigned in OnGUI for each
	/// tower type.
	/// </summary>
	private Rect propertyWindowRectEnemy  =  new Rect((Screen.width - 225), 10, 215, 245 ) ; 
	
	private Rect propertyWindowRectTower  =  new Rect((Screen.width - 225), 10, 215, 400 ) ; 
	
	/// <summary>
	/// Running y cursor inside the window functions. Each window resets it on entry and moves it
	/// down one row at a time.
	/// </summary>
	public  int posY  =  140 ; 
	
	/// <summary>
	/// OnGUI draws the live HUD only while this is true, and nothing in this class ever sets it
	/// false.
	/// </summary>
	private bool showGUI  =  true ; 
	
	/// <summary>
	/// Slide state of the mini options panel. When collapsed, the panel sits at (width - 25, height
	/// - 25), so only a 25 px corner with its toggle button shows. When open, it moves to (width -
	/// 155, height - 100).
	/// </summary>
	private float  mini_options_fader  =  0 ; 
	
	private float  mini_options_x  =  (Screen.width - 25) ; 
	
	private float  mini_options_y  =  (Screen.height - 25) ; 
	
	/// <summary>
	/// State of the "Dont show in this game" toggle on the rank-up dialog, read when Continue is
	/// pressed.
	/// </summary>
	private bool show  =  false ; 
	
	/// <summary>
	/// Camera found by tag. towerWindow shows povTexture only while this camera is parented inside
	/// the selected tower.
	/// </summary>
	private Transform povCamera ; 
	
	public  RenderTexture povTexture ; 
	
	/// <summary>
	/// Both lookups go by name or tag. If either object is missing, Find returns null and the
	/// chained call throws before any coroutine starts.
	/// </summary>
	public virtual  void Awake (  )  {
		GameLogic  =  (( GameLogic )(GameObject.Find("_GameLogic").GetComponent("GameLogic")) ); 
		povCamera  =  GameObject.FindWithTag("pov_camera").transform ; 
		currentItem  =  null ; 
		myItem  =  null ; 
		// Starts the fade-in of the glow overlay. The flasher runs only on first play, since its
		// loop ends as soon as GameManager.firstPlay is false.
		StartCoroutine(doFader("IN"));
		if (  GameManager.firstPlay  )		StartCoroutine(doFirstPlayFlasher());
	}
	
	/// <summary>
	/// Each cycle first waits for firstPlayFader to reach 1. It then raises the flasher at 2 per
	/// second past 1.1 (about 0.55 s), holds it for 0.5 s, and lowers it at the same rate below 0.
	/// The outer loop re-checks GameManager.firstPlay only between cycles, so a cycle that has
	/// started runs to the end.
	/// </summary>
	public virtual  IEnumerator doFirstPlayFlasher (  )  {
		while (  GameManager.firstPlay  )		{
			while (  firstPlayFader  <  1.0f  )			{
				yield return null;
			}
			firstPlayFlasher  =  0.0f ; 
			while (  firstPlayFlasher  <=  1.1f  )			{
				firstPlayFlasher +=  ( Time.deltaTime * 2 ) ; 
				yield return null;
			}
			yield return new WaitForSeconds(0.5f);
			firstPlayFlasher  =  1.1f ; 
			while (  firstPlayFlasher  >=  0f  )			{
				firstPlayFlasher -=  ( Time.deltaTime * 2 ) ; 
				yield return null;
			}
		}
		yield break;
	}
	
	/// <summary>
	/// The whole update is skipped once GameLogic.gameOver is set, so coins, faders and stat
	/// strings freeze on the game-over screen.
	/// </summary>
	public virtual  void FixedUpdate (  )  {
		if (  GameLogic.gameOver  ==  false  )		{
			// Each coin eases toward (50, height - 50, 50) and its fader eases toward 0, both by a
			// deltaTime fraction per step. With a 0.02 s step, a fader that starts at 1 falls
			// below 0.05 after about 148 steps, roughly 3 s, and the coin is then removed.
			for ( int i  =  0 ; i  <  GameLogic.monies.length ; i++ )			{
				dynamic coin  =  GameLogic.monies[i] ; 
				coin.pos  =  Vector3.Lerp( (Vector3)coin.pos , new Vector3(50, Screen.height - 50, 50) , Time.deltaTime ); 
				coin.fader  =  Mathf.Lerp( (float)coin.fader , 0.0f , Time.deltaTime ); 
				coin.trail.position  =  coin.pos ; 
				if (  ( coin.fader  <  0.05f )  )				{
					// Emission is switched off before the coin is removed. The post-decrement i--
					// keeps the loop index pointing at the coin that shifts into the freed slot,
					// so that coin is not skipped.
					coin.trail.GetComponent<ParticleEmitter>().emit  =  false ; 
					(( System.Collections.IList )GameLogic.monies).RemoveAt(i--) ; 
				}
			}
			// When the game has started during first play, both lines add to guiFader, so the HUD
			// can fade in at up to twice the normal speed.
			if (  GameLogic.gameStarted  &&  (guiFader  <  1.0f)  )			guiFader  +=  Time.deltaTime ; 
			// The else-if chain keeps the steps in order. During first play the HUD fades in
			// first, and only once guiFader is 1 or more (and above 0.98) does firstPlayFader
			// rise. After first play ends, firstPlayFader decays.
			if (  GameManager.firstPlay  &&  (guiFader  <  1.0f)  )			guiFader  +=  Time.deltaTime ; 
			else if (  GameManager.firstPlay  &&  (guiFader  >  0.98f)  &&  (firstPlayFader  <  1.0f)  )			firstPlayFader  +=  Time.deltaTime ; 
			else if (  ! GameManager.firstPlay  &&  (firstPlayFader  >  0.0f)  )			firstPlayFader  -=  Time.deltaTime ; 
			if (  GameLogic.nextWaveCounter  <  10  )			{
				// Counts down the wave graphic from 10. For a counter of 3.456, Mathf.Round(345.6)
				// / 100 = 3.46, and 10 - 3.46 = 6.54 truncates to 6. A counter of 0 gives 10.
				// While the counter is below 10, enemyNumCountdown is also held at 10.
				gt_graphicnum  =  (int)(10 - Mathf.Round( GameLogic.nextWaveCounter * 100 ) / 100) ; 
				GameLogic.enemyNumCountdown  =  10 ; 
			}
			else			{
				// Once the counter reaches 10, the graphic shows the remaining enemy count kept by
				// GameLogic.
				gt_graphicnum  =  GameLogic.enemyNumCountdown ; 
			}
			// The panel moves 5 × deltaTime of the remaining distance per step, and it keeps
			// moving only while its fader is still changing. The slide therefore stops after about
			// 1 s of fader travel, by which time roughly 0.9^50 ≈ 0.5% of the distance remains at
			// 0.02 s steps.
			if (  GameLogic.mini_options  &&  (mini_options_fader  <  1.0f)  )			{
				mini_options_fader  +=  Time.deltaTime ; 
				mini_options_x  =  Mathf.Lerp( mini_options_x , (Screen.width - 155) , ( Time.deltaTime * 5 ) ) ; 
				mini_options_y  =  Mathf.Lerp( mini_options_y , (Screen.height - 100) , ( Time.deltaTime * 5 ) ) ; 
			}
			else if (  ( GameLogic.mini_options  ==  false )  &&  (mini_options_fader  >  0.0f)  )			{
				mini_options_fader  -=  Time.deltaTime ; 
				mini_options_x  =  Mathf.Lerp( mini_options_x , (Screen.width - 25) , ( Time.deltaTime * 5 ) ) ; 
				mini_options_y  =  Mathf.Lerp( mini_options_y , (Screen.height - 25) , ( Time.deltaTime * 5 ) ) ; 
			}
			// Minutes are updated only after the first minute. For a gameTime of 125.7 this gives
			// 2 minutes and int(125.7 - 120) = 5 seconds.
			if (  GameLogic.gameTime  >  60  )			gt_mins  =  (int)( GameLogic.gameTime / 60 ) ; 
			gt_secs  =  (int)( GameLogic.gameTime - ( gt_mins * 60 ) ) ; 
			// A new non-null selection drops the cached logic and the destroy confirmation, so the
			// next block looks up the component again.
			if (  ( myItem  !=  GameLogic.mySelectedItem )  &&  (GameLogic.mySelectedItem != null)  )			{
				myItem  =  GameLogic.mySelectedItem ; 
				tLogic  =  null ; 
				eLogic  =  null ; 
				slaughterClicker  =  0 ; 
				slaughterMessage  =  string.Empty ; 
			}
			// The component is resolved by tag. A selection tagged neither "enemy" nor "tower"
			// leaves both references null, so this lookup runs again on every step.
			if (  (( GameLogic.mySelectedItem != null )  &&  (tLogic == null))  &&  (eLogic == null)  )			{
				if (  GameLogic.mySelectedItem.tag  ==  "enemy"  )				eLogic  =  (( EnemyLogic )(GameLogic.mySelectedItem.GetComponent("EnemyLogic")) ); 
				else if (  GameLogic.mySelectedItem.tag  ==  "tower"  )				tLogic  =  GameLogic.mySelectedItem.GetComponent("TowerLogic") ; 
			}
			else if (  GameLogic.mySelectedItem  ==  null  )			{
				// Clearing the selection also resets the destroy confirmation, so reselecting a
				// tower starts again from the price label.
				if (  (tLogic != null)  ||  (eLogic != null)  )				{
					tLogic  =  null ; 
					eLogic  =  null ; 
					slaughterClicker  =  0 ; 
					slaughterMessage  =  string.Empty ; 
				}
			}
			// Heal price grows with missing health and with the wave number. For example, a tower
			// with 100 start health at 50, on wave 3, gives 50 / 10 × 3 = 15.
			if (  tLogic != null  )			if (  tLogic._health < tLogic._starthealth  )			health_cost  =  (int)( ( ( tLogic._starthealth - tLogic._health ) / 10 ) * GameLogic.waveNum ) ; 
			else			health_cost  =  0 ; 
			if (  (GameManager.opt_low_spec == false)  )			{
				// The stat strings are rebuilt only when the shop item changes. The same formulas
				// run for the low-spec prefab list in the else branch.
				if (  (currentItem != towerObjects[currentItemNum])  )				{
					currentItem  =  towerObjects[currentItemNum] ; 
					currentLogic  =  currentItem.GetComponent("TowerLogic") ; 
					if (  currentLogic._name == "Radar"  )					{
						// Each string shows the base value and the fully upgraded value, giving
						// shots per minute as 60 / rate. For example, a start rate of 2 with 4
						// upgrades of 0.25 gives "30.0p/m..60.0p/m". Radar towers show only this
						// rate; the empty radius and damage strings hide those rows in the shop
						// strip.
						rateString  =  (((( (60 / currentLogic._startrate ).ToString("#.0") + "p/m..") + (60 / ( currentLogic._startrate - ( currentLogic.rateCosts.Length * currentLogic.rateInc ) ) ).ToString("#.0") ) + "p/m") ) ; 
						radiusString  =  string.Empty ; 
						damageString  =  string.Empty ; 
					}
					else if (  currentLogic._name == "Health"  )					{
						rateString  =  (((( (60 / currentLogic._startrate ).ToString("#.0") + "p/m..") + (60 / ( currentLogic._startrate - ( currentLogic.rateCosts.Length * currentLogic.rateInc ) ) ).ToString("#.0") ) + "p/m") ) ; 
						// The radius goes from the start value to start + upgrades × step. For
						// example, 10 with 3 upgrades of 2 gives "10u..16u". Health towers get
						// rate and radius but no damage.
						radiusString  =  ((((currentLogic._startradius + "u..") + ( currentLogic._startradius + ( currentLogic.radiusCosts.Length * currentLogic.radiusInc ) )) + "u") ) ; 
						damageString  =  string.Empty ; 
					}
					else					{
						rateString  =  (((( (60 / currentLogic._startrate ).ToString("#.0") + "p/m..") + (60 / ( currentLogic._startrate - ( currentLogic.rateCosts.Length * currentLogic.rateInc ) ) ).ToString("#.0") ) + "p/m") ) ; 
						radiusString  =  ((((currentLogic._startradius + "u..") + ( currentLogic._startradius + ( currentLogic.radiusCosts.Length * currentLogic.radiusInc ) )) + "u") ) ; 
						// Any tower other than Radar or Health shows all three ranges. Damage is
						// built the same way and ends in "hp".
						damageString  =  ((((currentLogic._startdamage + "hp..") + ( currentLogic._startdamage + ( currentLogic.damageCosts.Length * currentLogic.damageInc ) )) + "hp") ) ; 
					}
				}
			}
			else			{
				if (  (currentItem != towerObjectsLow[currentItemNum])  )				{
					currentItem  =  towerObjectsLow[currentItemNum] ; 
					currentLogic  =  currentItem.GetComponent("TowerLogic") ; 
					if (  currentLogic._name == "Radar"  )					{
						rateString  =  (((( (60 / currentLogic._startrate ).ToString("#.0") + "p/m..") + (60 / ( currentLogic._startrate - ( currentLogic.rateCosts.Length * currentLogic.rateInc ) ) ).ToString("#.0") ) + "p/m") ) ; 
						radiusString  =  string.Empty ; 
						damageString  =  string.Empty ; 
					}
					else if (  currentLogic._name == "Health"  )					{
						rateString  =  (((( (60 / currentLogic._startrate ).ToString("#.0") + "p/m..") + (60 / ( currentLogic._startrate - ( currentLogic.rateCosts.Length * currentLogic.rateInc ) ) ).ToString("#.0") ) + "p/m") ) ; 
						radiusString  =  ((((currentLogic._startradius + "u..") + ( currentLogic._startradius + ( currentLogic.radiusCosts.Length * currentLogic.radiusInc ) )) + "u") ) ; 
						damageString  =  string.Empty ; 
					}
					else					{
						rateString  =  (((( (60 / currentLogic._startrate ).ToString("#.0") + "p/m..") + (60 / ( currentLogic._startrate - ( currentLogic.rateCosts.Length * currentLogic.rateInc ) ) ).ToString("#.0") ) + "p/m") ) ; 
						radiusString  =  ((((currentLogic._startradius + "u..") + ( currentLogic._startradius + ( currentLogic.radiusCosts.Length * currentLogic.radiusInc ) )) + "u") ) ; 
						damageString  =  ((((currentLogic._startdamage + "hp..") + ( currentLogic._startdamage + ( currentLogic.damageCosts.Length * currentLogic.damageInc ) )) + "hp") ) ; 
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Only one main screen is drawn per frame. The order of checks is: countdown before start, the
	/// summary while gameScore &gt; 0, then the live HUD or the pause screen. The rank-up dialog is
	/// drawn first, on top of that choice, and the glow fader is drawn last over everything.
	/// </summary>
	public virtual  void OnGUI (  )  {
		GUI.skin  =  mySkin ; 
		if (  GameLogic.gameStage  )		{
			GUI.Box(new Rect((Screen.width / 2 - 150), (Screen.height / 2 - 90), 300, 180), string.Empty, GUI.skin.GetStyle("D_BOXFRAME_WHITE"));
			GUILayout.BeginArea(new Rect((Screen.width / 2 - 150), (Screen.height / 2 - 90), 300, 180), "Congratulations!", GUI.skin.GetStyle("D_BOXFRAME_WHITE"));
			GUILayout.Space(25);
			GUILayout.FlexibleSpace();
			GUILayout.Label((("You Have reached wave " + GameLogic.waveNum ) + " !!") , GUI.skin.GetStyle("TOWER_CENTER_W"), GUILayout.Width(300));
			GUILayout.Space(5);
			GUILayout.Label("You have been promoted to" , GUI.skin.GetStyle("TOWER_CENTER_W"), GUILayout.Width(300));
			GUILayout.Space(10);
			// rankNames is indexed by myRank, so myRank has to stay within that list.
			GUILayout.Label(GameLogic.rankNames[GameLogic.myRank].ToString() , GUI.skin.GetStyle("TOWER_CENTER"), GUILayout.Width(300));
			GUILayout.Space(10);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// Continue closes the dialog and sets Time.timeScale back to the game's chosen
			// multiplier. If "Dont show" is ticked, it also clears GameManager.opt_skiprank and
			// writes opt_firstPlay to PlayerPrefs.
			if (  GUILayout.Button("Continue", GUILayout.Width(100), GUILayout.Height(22))  )			{
				GameLogic.gameStage  =  false ; 
				Time.timeScale  =  GameLogic.gameTimeMultiplyer ; 
				if (  show  )				{
					GameManager.opt_skiprank  =  false ; 
					PlayerPrefs.SetInt("opt_firstPlay", GameManager.opt_firstPlay ? 1 : 0);
				}
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			show  =  GUILayout.Toggle(show, "Dont show in this game" , GUI.skin.GetStyle("D_TOGGLE"), GUILayout.Width(140));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndArea();
		}
		// Before the first wave starts, and outside first play, only the countdown text is drawn,
		// on a half-transparent black strip.
		if (  (GameLogic.gameStarted == false)  &&  (GameManager.firstPlay == false)  )		{
			if (  GameLogic.gameOver == false  )			{
				GUI.color  =  new Color(GUI.color.r,GUI.color.g,GUI.color.b,0.5f) ; 
				GUI.DrawTexture(new Rect((Screen.width / 2 - 100), (Screen.height / 2 - 20), 200, 40), black_background);
				GUI.color  =  new Color(GUI.color.r,GUI.color.g,GUI.color.b,1.0f) ; 
				GUI.Label(new Rect((Screen.width / 2 - 100), (Screen.height / 2 - 10), 200, 20), GameLogic.countdown, GUI.skin.GetStyle("TOWER_CENTER_W"));
			}
		}
		else if (  GameLogic.gameScore  >  0  )		{
			GUI.color  =  new Color(GUI.color.r,GUI.color.g,GUI.color.b,0.5f) ; 
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), black_background);
			GUI.color  =  new Color(GUI.color.r,GUI.color.g,GUI.color.b,1.0f) ; 
			// The title says "quit" or "game over" depending on GameManager.wanttoquit. The rest
			// of the panel is the same in both cases.
			if (  GameManager.wanttoquit  )			GUI.Box(new Rect((Screen.width / 2 - 150), (Screen.height / 2 - 100), 300, 250), new GUIContent("W A N T  T O  Q U I T ?", "Dont Click!"), GUI.skin.GetStyle("D_BOXFRAME_WHITE"));
			else			GUI.Box(new Rect((Screen.width / 2 - 150), (Screen.height / 2 - 100), 300, 250), new GUIContent("G A M E  O V E R !", "Dont Click!"), GUI.skin.GetStyle("D_BOXFRAME_WHITE"));
			GUILayout.BeginArea(new Rect((Screen.width / 2 - 140), (Screen.height / 2 - 90), 280, 230));
			if (  GameLogic.gameScore  ==  1  )			{
				GUILayout.BeginVertical();
				GUILayout.Space(20);
				GUILayout.BeginHorizontal();
				GUILayout.Label("Rank: ", GUI.skin.GetStyle("TOP_TEXT"), GUILayout.Width(60));
				GUILayout.Label(GameLogic.rankNames[GameLogic.myRank].ToString() , GUI.skin.GetStyle("TOP_TEXT_W"));
				GUILayout.EndHorizontal();
				GUILayout.Space(5);
				GUILayout.BeginHorizontal();
				GUILayout.Label("Wave: ", GUI.skin.GetStyle("TOP_TEXT"), GUILayout.Width(60));
				GUILayout.Label(GameLogic.waveNum.ToString() , GUI.skin.GetStyle("TOP_TEXT_W"));
				GUILayout.EndHorizontal();
				GUILayout.Space(5);
				GUILayout.BeginHorizontal();
				GUILayout.Label("Bank: ", GUI.skin.GetStyle("TOP_TEXT"), GUILayout.Width(60));
				GUILayout.Label(("$" + GameLogic.money.ToString()) , GUI.skin.GetStyle("TOP_TEXT_W"));
				GUILayout.EndHorizontal();
				GUILayout.Space(5);
				GUILayout.BeginHorizontal();
				GUILayout.Label("Spent: ", GUI.skin.GetStyle("TOP_TEXT"), GUILayout.Width(60));
				GUILayout.Label(("$" + GameLogic.spent.ToString()) , GUI.skin.GetStyle("TOP_TEXT_W"));
				GUILayout.EndHorizontal();
				GUILayout.Space(5);
				// A score can be named and saved only after at least one wave has been reached.
				// Otherwise the name is shown read-only and no save button appears.
				if (  GameLogic.waveNum  >  0  )				{
					GUILayout.BeginHorizontal();
					GUILayout.Label("Name: ", GUI.skin.GetStyle("TOP_TEXT"), GUILayout.Width(55));
					GameManager.uname  =  GUILayout.TextField(GameManager.uname, GUILayout.Width(130));
					GUILayout.EndHorizontal();
				}
				else				{
					GUILayout.BeginHorizontal();
					GUILayout.Label("Name: ", GUI.skin.GetStyle("TOP_TEXT"), GUILayout.Width(55));
					GUILayout.Label(GameManager.uname, GUI.skin.GetStyle("TOP_TEXT_W"));
					GUILayout.EndHorizontal();
				}
				// Forces controls back to enabled, since an earlier window may have left
				// GUI.enabled false.
				GUI.enabled  =  true ; 
				GUILayout.FlexibleSpace();
				GUILayout.Label(GameLogic.saveMessage, GUI.skin.GetStyle("labelC_small_red"));
				GUILayout.FlexibleSpace();
				if (  GameLogic.waveNum  >  0  )				{
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					if (  GameManager.Demo  ==  false  )					{
						// The name is stored first and the save coroutine is then started on
						// GameLogic, so it runs on that object. GameLogic.saveMessage, shown
						// above, is where its feedback appears.
						if (  GUILayout.Button("Save Score & EXIT", GUILayout.Width(180))  )						{
							PlayerPrefs.SetString("uname", GameManager.uname);
							GameLogic.StartCoroutine(GameLogic.saveScore());
						}
					}
					else					GUILayout.Label("Score Saving Disabled in demo");
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
				}
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				// Continue Game appears only when the summary was opened by quitting. It reopens
				// play at the chosen speed, or still paused if it was.
				if (  (GameManager.wanttoquit == true)  &&  (GUILayout.Button("Continue Game", GUILayout.Width(180)))  )				{
					GameLogic.gameScore  =  0 ; 
					GameLogic.gameOver  =  false ; 
					GameManager.wanttoquit  =  false ; 
					Time.timeScale  =  GameLogic.gamePause ? 0 : GameLogic.gameTimeMultiplyer ; 
				}
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				if (  GUILayout.Button("Main Menu", GUILayout.Width(180))  )				{
					// gameScore is set to 3 before the level loads, so any frames drawn before the
					// load show only the empty backdrop and no summary buttons.
					GameLogic.gameScore  =  3 ; 
					GameManager.instance.playMusicTrack("menu");
					Application.LoadLevel("_Title");
				}
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
			}
			else if (  GameLogic.gameScore  ==  2  )			{
				GUILayout.BeginVertical();
				GUILayout.FlexibleSpace();
				// Shown when gameScore is 2. The only option returns to the title scene with the
				// menu music.
				GUILayout.Label("There has been a problem saving your score. The Quamelin games server could not be reached." );
				GUILayout.Space(10);
				GUILayout.BeginHorizontal();
				GUILayout.FlexibleSpace();
				if (  GUILayout.Button("Continue")  )				{
					GameManager.instance.playMusicTrack("menu");
					Application.LoadLevel("_Title");
				}
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.FlexibleSpace();
				GUILayout.EndVertical();
			}
			GUILayout.EndArea();
		}
		else if (  ((GameLogic.gameStarted == true)  &&  (GameLogic.gameOver == false)) || GameManager.firstPlay == true  )		{
			if (  showGUI  )			{
				if (  (GameLogic.gamePause == false)  )				{
					if (  (GameLogic.gameStage == false)  )					{
						// The first-play overlays are drawn at firstPlayFader alpha. Two buttons
						// share one rectangle: the second uses the flasher alpha and sits on top
						// to give the pulse effect. A click on either clears any pending placement
						// and the selection, saves firstPlay as 0 unless opt_firstPlay is set, and
						// ends first play.
						if (  GameManager.firstPlay  )						{
							GUI.color  =  new Color(GUI.color.r,GUI.color.g,GUI.color.b,firstPlayFader) ; 
							GUI.Label(new Rect(80, 75, 544, 192), string.Empty, GUI.skin.GetStyle("firstTop"));
							GUI.Label(new Rect(20, Screen.height - 310, 461, 196), string.Empty, GUI.skin.GetStyle("firstBottom"));
							GUI.Label(new Rect((Screen.width - 280), (Screen.height - 180), 254, 152), string.Empty, GUI.skin.GetStyle("firstOptions"));
							if (  GUI.Button(new Rect(500, Screen.height - 310, 240, 110), string.Empty, GUI.skin.GetStyle("firstStart"))  )							{
								GameLogic.myNewItem  =  null ; 
								GameLogic.mySelectedItem  =  null ; 
								if (  GameManager.opt_firstPlay  ==  false  )								PlayerPrefs.SetInt("firstPlay", 0);
								GameManager.firstPlay  =  false ; 
							}
							GUI.color  =  new Color(GUI.color.r,GUI.color.g,GUI.color.b,firstPlayFlasher) ; 
							if (  GUI.Button(new Rect(500, Screen.height - 310, 240, 110), string.Empty, GUI.skin.GetStyle("firstStartOver"))  )							{
								GameLogic.myNewItem  =  null ; 
								GameLogic.mySelectedItem  =  null ; 
								if (  GameManager.opt_firstPlay  ==  false  )								PlayerPrefs.SetInt("firstPlay", 0);
								GameManager.firstPlay  =  false ; 
							}
						}
						// The "plus" panel image is drawn at the HUD alpha. The "minus" image is
						// drawn over it at mini_options_fader, so the two cross-fade as the panel
						// opens and closes.
						GUI.color  =  new Color(GUI.color.r,GUI.color.g,GUI.color.b,guiFader) ; 
						GUI.DrawTexture(new Rect(mini_options_x, mini_options_y, 150, 100), options_plus);
						GUI.color  =  new Color(GUI.color.r,GUI.color.g,GUI.color.b,mini_options_fader) ; 
						GUI.DrawTexture(new Rect(mini_options_x, mini_options_y, 150, 100), options_minus);
						GUI.color  =  new Color(GUI.color.r,GUI.color.g,GUI.color.b,guiFader) ; 
						// The 20 px corner button toggles the panel. Closing the panel saves the
						// voice-over and volume settings. In both directions, any pending tower
						// placement is dropped.
						if (  GUI.Button(new Rect(mini_options_x, mini_options_y, 20, 20), new GUIContent(string.Empty, "Don't Click"), GUI.skin.GetStyle("boxEmpty"))  )						{
							if (  GameLogic.mini_options  )							{
								PlayerPrefs.SetInt("opt_voiceover", GameManager.opt_voiceover ? 1 : 0);
								PlayerPrefs.SetFloat("opt_volume", GameManager.opt_volume);
								GameLogic.myNewItem  =  null ; 
							}
							else							GameLogic.myNewItem  =  null ; 
							GameLogic.mini_options  =  ! GameLogic.mini_options ; 
						}
						// Inside the group, rectangles are relative to the panel's current sliding
						// position, so the controls move with it.
						GUI.BeginGroup(new Rect(mini_options_x, mini_options_y, 150, 100), new GUIContent(string.Empty, "Dont Click!"));
						GUI.Label(new Rect(80, 5, 60, 18), GameManager.instance.fps_string, GUI.skin.GetStyle("labelR"));
						// Sound mode cycles through 0..3 and wraps in both directions (0 - 1
						// becomes 3). Each change is saved to PlayerPrefs and applied straight
						// away.
						if (  GUI.Button(new Rect(5, 27, 14, 14), string.Empty, GUI.skin.GetStyle("D_ARROW_L"))  )						{
							GameManager.opt_sound  -=  1 ; 
							if (  GameManager.opt_sound  <  0  )							GameManager.opt_sound  =  3 ; 
							PlayerPrefs.SetInt("opt_sound", GameManager.opt_sound);
							GameManager.instance.setSound();
						}
						switch (  GameManager.opt_sound  )						{
						case 0:							GUI.Label(new Rect(21, 25, 112, 20), "Sound Off", GUI.skin.GetStyle("labelC"));
							break;
						case 1:							GUI.Label(new Rect(21, 25, 112, 20), "Just SFX", GUI.skin.GetStyle("labelC"));
							break;
						case 2:							GUI.Label(new Rect(21, 25, 112, 20), "Just Music", GUI.skin.GetStyle("labelC"));
							break;
						case 3:							GUI.Label(new Rect(21, 25, 112, 20), "Music & SFX", GUI.skin.GetStyle("labelC"));
							break;
						}
						if (  GUI.Button(new Rect(131, 27, 14, 14), string.Empty, GUI.skin.GetStyle("D_ARROW_R"))  )						{
							GameManager.opt_sound  +=  1 ; 
							if (  GameManager.opt_sound  >  3  )							GameManager.opt_sound  =  0 ; 
							PlayerPrefs.SetInt("opt_sound", GameManager.opt_sound);
							GameManager.instance.setSound();
						}
						GUI.Label(new Rect(5, 50, 14, 20), "L", GUI.skin.GetStyle("labelC"));
						// The slider value is applied to the music every frame. It is written to
						// PlayerPrefs only when the panel closes.
						GameManager.opt_volume  =  GUI.HorizontalSlider(new Rect(21, 50, 105, 14), GameManager.opt_volume, 0f, 1f);
						GameManager.instance.music_volume(GameManager.opt_volume);
						GUI.Label(new Rect(131, 50, 14, 20), "H", GUI.skin.GetStyle("labelC"));
						GameManager.opt_voiceover  =  GUI.Toggle(new Rect(20, 75, 145, 20), GameManager.opt_voiceover, "Play Voice Over", GUI.skin.GetStyle("D_TOGGLE"));
						GUI.EndGroup();
						// Copies the hovered control's tooltip to GameLogic.guiHover. Controls
						// given a non-empty tooltip make that value non-empty while the pointer is
						// over them.
						GameLogic.guiHover  =  GUI.tooltip ; 
						GUI.color  =  new Color(GUI.color.r,GUI.color.g,GUI.color.b,guiFader) ; 
						GUI.DrawTexture(new Rect(5, 5, 333, 70), top_background);
						GUI.Label(new Rect(9, 25, 60, 26), GameLogic.waveNum.ToString() , GUI.skin.GetStyle("TOWER_CENTER_W"));
						GUI.Label(new Rect(73, 0, 100, 26), ("$" + GameLogic.money.ToString()) , GUI.skin.GetStyle("TOP_TEXT"));
						GUI.Label(new Rect(150, 0, 100, 26), ("$" + GameLogic.spent.ToString()) , GUI.skin.GetStyle("TOP_TEXT"));
						GUI.Label(new Rect(126, 50, 40, 26), Time.timeScale.ToString("f1") , GUI.skin.GetStyle("TOP_TEXT_SM"));
						// Minutes are padded to three digits and seconds to two. For example, 2
						// minutes and 5 seconds shows as "002:05".
						GUI.Label(new Rect(180, 50, 80, 26), (((gt_mins.ToString().PadLeft(3, char.Parse("0")) + ":") + gt_secs.ToString().PadLeft(2, char.Parse("0"))) ) , GUI.skin.GetStyle("TOP_TEXT"));
						GUI.Label(new Rect(74, 25, 100, 26), GameLogic.rankNames[GameLogic.myRank].ToString() , GUI.skin.GetStyle("TOP_TEXT_SM"));
						GUI.Label(new Rect(242, 0, 30, 26), ((GameLogic.numTowers.ToString() + "/") + GameLogic.numTowersAll.ToString() ) , GUI.skin.GetStyle("TOP_TEXT_SM"));
						GUI.Label(new Rect(289, 0, 30, 26), GameLogic.enemiesDestroyed.ToString() , GUI.skin.GetStyle("TOP_TEXT_SM"));
						GUI.DrawTexture(new Rect(5, 5, 68, 68), wave_graphic[gt_graphicnum]);
						GUI.DrawTexture(new Rect(5, 75, 70, 159), enemy_win[GameLogic.enemiesSucceded]);
						// The next-wave button appears only with fewer than 2 spawners and no
						// rank-up dialog. During first play it is drawn but clicks on it do
						// nothing.
						if (  GameLogic.numEnemySpawners  <  2  )						if (  GameLogic.gameStage  ==  false  )						if (  GUI.Button(new Rect(66, 55, 18, 18), new GUIContent(string.Empty, "Dont Click"), GUI.skin.GetStyle("NEXT_WAVE"))  )						if (  GameManager.firstPlay  ==  false  )			GameLogic.doNextWave();
						if (  (towerObjects.Length  >  0)  &&  (towerImages.Length  >  0)  )						{
							GUI.DrawTexture(new Rect(5, Screen.height - 100, 400, 100), Tower_Bottom);
							// Each arrow is drawn only when it can move, because the && stops
							// before GUI.Button at either end. Changing the item drops any pending
							// placement.
							if (  (currentItemNum  >  0)  &&  (GUI.Button(new Rect(5, Screen.height - 100, 20, 26), string.Empty, GUI.skin.GetStyle("TOWER_BUTTON_LEFT")))  )							{
								GameLogic.myNewItem  =  null ; 
								currentItemNum  -=  1 ; 
								if (  currentItemNum  <  0  )								currentItemNum  =  0 ; 
							}
							if (  ((currentItemNum  <  ( towerImages.Length - 1 ))  &&  (GUI.Button(new Rect(134, Screen.height - 100, 20, 26), string.Empty, GUI.skin.GetStyle("TOWER_BUTTON_RIGHT"))))  )							{
								GameLogic.myNewItem  =  null ; 
								currentItemNum  +=  1 ; 
								if (  currentItemNum  >  ( towerImages.Length - 1 )  )								currentItemNum  =  ( towerImages.Length - 1 ) ; 
							}
							// An unaffordable tower shows a red image and no button. An affordable
							// one is a toggle: clicking sets it as GameLogic.myNewItem, or clears
							// it if it is already pending, and the "o" image marks the pending
							// state.
							if (  (towerPrices[currentItemNum]  >  GameLogic.money)  )							{
								GUI.DrawTexture(new Rect(15, Screen.height - 128, 128, 128), towerImages128r[currentItemNum]);
							}
							else if (  (GameManager.opt_low_spec == false)  )							{
								if (  (GameLogic.myNewItem != towerObjects[currentItemNum])  )								{
									if (  GUI.Button(new Rect(15, Screen.height - 128, 128, 128), new GUIContent( towerImages128[currentItemNum], "Dont Click!"), GUI.skin.GetStyle("TOWER_BUTTON"))  )									if (  (GameLogic.myNewItem != towerObjects[currentItemNum])  )									GameLogic.myNewItem  =  towerObjects[currentItemNum]; else GameLogic.myNewItem  =  null ; 
								}
								else								{
									if (  GUI.Button(new Rect(15, Screen.height - 128, 128, 128), new GUIContent( towerImages128o[currentItemNum], "Dont Click!"), GUI.skin.GetStyle("TOWER_BUTTON"))  )									if (  (GameLogic.myNewItem != towerObjects[currentItemNum])  )									GameLogic.myNewItem  =  towerObjects[currentItemNum]; else GameLogic.myNewItem  =  null ; 
								}
							}
							else							{
								// The low-spec branch works the same way but compares against and
								// places prefabs from towerObjectsLow.
								if (  (GameLogic.myNewItem != towerObjectsLow[currentItemNum])  )								{
									if (  GUI.Button(new Rect(15, Screen.height - 128, 128, 128), new GUIContent( towerImages128[currentItemNum], "Dont Click!"), GUI.skin.GetStyle("TOWER_BUTTON"))  )									if (  (GameLogic.myNewItem != towerObjectsLow[currentItemNum])  )									GameLogic.myNewItem  =  towerObjectsLow[currentItemNum]; else GameLogic.myNewItem  =  null ; 
								}
								else								{
									if (  GUI.Button(new Rect(15, Screen.height - 128, 128, 128), new GUIContent( towerImages128o[currentItemNum], "Dont Click!"), GUI.skin.GetStyle("TOWER_BUTTON"))  )									if (  (GameLogic.myNewItem != towerObjectsLow[currentItemNum])  )									GameLogic.myNewItem  =  towerObjectsLow[currentItemNum]; else GameLogic.myNewItem  =  null ; 
								}
							}
							// currentLogic stays null until the first FixedUpdate picks a shop
							// item, so the info panel is skipped until then.
							if (  currentLogic != null  )							{
								GUI.Label(new Rect(160, Screen.height - 102, 100, 26), currentLogic._name, GUI.skin.GetStyle("TOWER_NAME"));
								GUI.Label(new Rect(325, Screen.height - 102, 70, 26), ("$" + currentLogic._cost) , GUI.skin.GetStyle("TOWER_PRICE"));
								GUI.Label(new Rect(145, Screen.height - 75, 255, 75), currentLogic._desc);
								GUI.DrawTexture(new Rect(147, Screen.height - 38, 92, 16), info_health);
								GUI.Label(new Rect(167, Screen.height - 38, 70, 16), (currentLogic._starthealth + "hp") , GUI.skin.GetStyle("info"));
								// Empty strings, set in FixedUpdate for Radar and Health towers,
								// hide the matching info row.
								if (  radiusString  !=  string.Empty  )								{
									GUI.DrawTexture(new Rect(147, Screen.height - 20, 92, 16), info_radius);
									GUI.Label(new Rect(167, Screen.height - 20, 70, 16), radiusString, GUI.skin.GetStyle("info"));
								}
								if (  rateString  !=  string.Empty  )								{
									GUI.DrawTexture(new Rect(250, Screen.height - 38, 151, 16), info_rate);
									GUI.Label(new Rect(314, Screen.height - 38, 85, 16), rateString, GUI.skin.GetStyle("info"));
								}
								if (  damageString  !=  string.Empty  )								{
									GUI.DrawTexture(new Rect(250, Screen.height - 20, 151, 16), info_damage);
									GUI.Label(new Rect(314, Screen.height - 20, 85, 16), damageString, GUI.skin.GetStyle("info"));
								}
							}
							GameLogic.guiHover  =  GUI.tooltip ; 
						}
						GUI.depth  =  2 ; 
						// An enemy selection takes priority. The enemy window uses ID 0 and the
						// tower window ID 1; each returned rectangle is stored so that dragging
						// persists.
						if (  (GameLogic.mySelectedItem != null)  &&  (eLogic != null)  )						propertyWindowRectEnemy  =  GUI.Window(0, propertyWindowRectEnemy, enemyWindow, new GUIContent(("Details: " + eLogic._name.ToString()) , "Dont Click!"));
						else if (  (GameLogic.mySelectedItem != null)  &&  (tLogic != null)  )						{
							// The window height matches the rows towerWindow draws for each type:
							// Radar has the fewest rows, Health a few more, and other towers also
							// have damage, shots, kills and possibly the view image.
							if (  tLogic._name == "Radar"  )							propertyWindowRectTower.height  =  235 ; 
							else if (  tLogic._name == "Health"  )							propertyWindowRectTower.height  =  255 ; 
							else							propertyWindowRectTower.height  =  427 ; 
							propertyWindowRectTower  =  GUI.Window(1, propertyWindowRectTower, towerWindow, new GUIContent(("Details: " + (string)tLogic._name.ToString()) , "Dont Click!"));
							// Keeps the tower window focused every frame, so its keyboard
							// shortcuts reach towerWindow's event checks.
							GUI.FocusWindow(1);
						}
					}
				}
				else				{
					// The pause screen dims the view, lists the keyboard controls, and its
					// Continue button sets Time.timeScale back to the chosen multiplier.
					GUI.color  =  new Color(GUI.color.r,GUI.color.g,GUI.color.b,0.5f) ; 
					GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), black_background);
					GUI.color  =  new Color(GUI.color.r,GUI.color.g,GUI.color.b,1.0f) ; 
					GUILayout.BeginArea(new Rect((Screen.width / 2 - 165), (Screen.height / 2 - 210), 330, 420), "Keyboard Controls", GUI.skin.GetStyle("D_BOXFRAME_WHITE"));
					GUILayout.Space(30);
					GUILayout.BeginVertical();
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					GUILayout.Label("G A M E  P A U S E D" , GUI.skin.GetStyle("TOWER_CENTER"));
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(15);
					GUILayout.BeginHorizontal();
					GUILayout.Space(30);
					GUILayout.Label("1", GUI.skin.GetStyle("D_BOX_SQUARE_LOADER"), GUILayout.Width(20), GUILayout.Height(20));
					GUILayout.Space(10);
					GUILayout.Label("Heal Selected Tower");
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(5);
					GUILayout.BeginHorizontal();
					GUILayout.Space(30);
					GUILayout.Label("2", GUI.skin.GetStyle("D_BOX_SQUARE_LOADER"), GUILayout.Width(20), GUILayout.Height(20));
					GUILayout.Space(10);
					GUILayout.Label("Upgrade Selected Tower Damage Ability");
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(5);
					GUILayout.BeginHorizontal();
					GUILayout.Space(30);
					GUILayout.Label("3", GUI.skin.GetStyle("D_BOX_SQUARE_LOADER"), GUILayout.Width(20), GUILayout.Height(20));
					GUILayout.Space(10);
					GUILayout.Label("Upgrade Selected Tower Fire Frequency");
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(5);
					GUILayout.BeginHorizontal();
					GUILayout.Space(30);
					GUILayout.Label("4", GUI.skin.GetStyle("D_BOX_SQUARE_LOADER"), GUILayout.Width(20), GUILayout.Height(20));
					GUILayout.Space(10);
					GUILayout.Label("Upgrade Selected Tower Target Range");
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(5);
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					GUILayout.Label("Note: Tower upgrades only if funds available.");
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(20);
					GUILayout.BeginHorizontal();
					GUILayout.Space(30);
					GUILayout.Label("P", GUI.skin.GetStyle("D_BOX_SQUARE_LOADER"), GUILayout.Width(20), GUILayout.Height(20));
					GUILayout.Space(10);
					GUILayout.Label("Pause / UnPause the current game");
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(5);
					GUILayout.BeginHorizontal();
					GUILayout.Space(30);
					GUILayout.Label("[", GUI.skin.GetStyle("D_BOX_SQUARE_LOADER"), GUILayout.Width(20), GUILayout.Height(20));
					GUILayout.Space(10);
					GUILayout.Label("Decrease Game Speed");
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(5);
					GUILayout.BeginHorizontal();
					GUILayout.Space(30);
					GUILayout.Label("]", GUI.skin.GetStyle("D_BOX_SQUARE_LOADER"), GUILayout.Width(20), GUILayout.Height(20));
					GUILayout.Space(10);
					GUILayout.Label("Increase Game Speed");
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(5);
					GUILayout.BeginHorizontal();
					GUILayout.Space(10);
					GUILayout.Label("ESC", GUI.skin.GetStyle("D_BOX_SQUARE_LOADER"), GUILayout.Width(40), GUILayout.Height(20));
					GUILayout.Space(10);
					GUILayout.Label("Exit current game");
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(5);
					GUILayout.BeginHorizontal();
					GUILayout.Space(10);
					GUILayout.Label("CTRL", GUI.skin.GetStyle("D_BOX_SQUARE_LOADER"), GUILayout.Width(40), GUILayout.Height(20));
					GUILayout.Space(10);
					GUILayout.Label("Zoom in / out of game circuit");
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(5);
					GUILayout.BeginHorizontal();
					GUILayout.Space(10);
					GUILayout.Label("SPACE", GUI.skin.GetStyle("D_BOX_SQUARE_LOADER"), GUILayout.Width(40), GUILayout.Height(20));
					GUILayout.Space(10);
					GUILayout.Label("Clear Selection");
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.FlexibleSpace();
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					if (  GUILayout.Button("Continue Game", GUILayout.Width(150))  )					{
						GameLogic.gamePause  =  false ; 
						Time.timeScale  =  GameLogic.gameTimeMultiplyer ; 
					}
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(10);
					GUILayout.EndVertical();
					GUILayout.EndArea();
				}
			}
		}
		// Drawn after everything else so the fade covers all the GUI. It is skipped once doFader
		// has pushed the value to 0 or below.
		if (  fader  >  0  )		{
			GUI.color  =  new Color(GUI.color.r,GUI.color.g,GUI.color.b,fader) ; 
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), menu_background_glow);
		}
	}
	
	/// <summary>
	/// "IN" runs the glow from 1 down past 0 at 1 per second (about 1 s). "OUT" runs it from 0 up
	/// past 1 at 2 per second (about 0.5 s). Any other string ends at once without changing fader.
	/// </summary>
	public virtual  IEnumerator doFader( string dir  )	 {
		if (  dir  ==  "IN"  )		{
			fader  =  1.0f ; 
			while (  fader  >  0f  )			{
				fader  -=  Time.deltaTime ; 
				yield return null;
			}
		}
		else if (  dir  ==  "OUT"  )		{
			fader  =  0 ; 
			while (  fader  <  1.0f  )			{
				fader  +=  ( Time.deltaTime * 2 ) ; 
				yield return null;
			}
		}
		yield break;
	}
	
	public virtual  void enemyWindow ( int windowID  )	 {
		// The health strip starts at y 210, below the full-size enemy image.
		posY  =  210 ; 
		GUI.depth  =  2 ; 
		// Image picked by eLogic.enemyNum, so enemyImages has to cover every enemy number.
		GUI.Label(new Rect(5, 15, 213, 213), enemyImages[eLogic.enemyNum]);
		GUI.Label(new Rect(0, 25, 213, 20), new GUIContent (eLogic._desc, "Dont Click!"), GUI.skin.GetStyle("labelC_small_red"));
		GUI.DrawTexture(new Rect(2, posY, 213, 18), strip_health);
		GUI.Label(new Rect(34, posY + 1, 68, 16), new GUIContent( (eLogic.myHealth + " hp "), "Dont Click!"), GUI.skin.GetStyle("upgrade"));
		// Example: a myHealthValue of 2.5 gives 2.5 / 1.25 + 1 = 3, so healthImages[3] is drawn.
		GUI.DrawTexture(new Rect(103, posY + 2, 72, 14), healthImages[(int)( eLogic.myHealthValue / 1.25f + 1 )]);
		// Dragging by the 30 px title bar is allowed only while the window is strictly inside the
		// screen. If it reaches an edge, it is pushed back 10 px instead. For example, on a 1024
		// px screen a 215 px wide window at x 810 is moved to 1024 - 215 - 10 = 799.
		if (  (propertyWindowRectEnemy.x  >  1)  &&  ((propertyWindowRectEnemy.x  <  ( Screen.width - propertyWindowRectEnemy.width - 1 ))  &&  ((propertyWindowRectEnemy.y  >  1)  &&  (propertyWindowRectEnemy.y  <  ( Screen.height - propertyWindowRectEnemy.height - 1 ))))  )		GUI.DragWindow(new Rect(0, 0, 215, 30));
		else		{
			if (  propertyWindowRectEnemy.x  <  2  )			propertyWindowRectEnemy.x  =  10 ; 
			if (  propertyWindowRectEnemy.y  <  2  )			propertyWindowRectEnemy.y  =  10 ; 
			if (  propertyWindowRectEnemy.x  >  ( Screen.width - propertyWindowRectEnemy.width - 2 )  )			propertyWindowRectEnemy.x  =  ( Screen.width - propertyWindowRectEnemy.width - 10 ) ; 
			if (  propertyWindowRectEnemy.y  >  ( Screen.height - propertyWindowRectEnemy.height - 2 )  )			propertyWindowRectEnemy.y  =  ( Screen.height - propertyWindowRectEnemy.height - 10 ) ; 
		}
		// Sets the hover tooltip from inside the window, where its controls report it.
		GameLogic.guiHover  =  GUI.tooltip ; 
	}
	
	public virtual  void towerWindow ( int windowID  )	 {
		// Rows start at y 160, under the 128 px tower image, and each following row moves the
		// cursor down 20 or 21 px.
		posY  =  160 ; 
		GUI.depth  =  2 ; 
		GUI.DrawTexture(new Rect(45, 30, 128, 128), towerImages128[(int)tLogic.towerNum]);
		GUI.DrawTexture(new Rect(2, posY, 213, 18), strip_blank);
		GUI.Label(new Rect(4, posY + 1, 100, 16), ("Value $" + tLogic._value.ToString()) , GUI.skin.GetStyle("non_upgrade"));
		GUI.Label(new Rect(102, posY + 1, 73, 16), "Destroy", GUI.skin.GetStyle("upgrade_c"));
		// The destroy amount is value / 5, rounded. For example, 230 gives 46. The button is
		// enabled only when that amount is above zero and no more than GameLogic.money.
		if (  (Mathf.Round((float)(tLogic._value / 5) ) <= GameLogic.money) && Mathf.Round((float)(tLogic._value / 5) ) > 0  )		GUI.enabled  =  true ; 
		else		GUI.enabled  =  false ; 
		// Two-click confirm: the first click changes the label to "Sure?". The second calls
		// slaughter with the amount and resets the counter.
		if (  slaughterClicker  ==  0  )		slaughterMessage  =  ("$" + Mathf.Round((float)(tLogic._value / 5) ).ToString()) ; 
		else if (  slaughterClicker  ==  1  )		slaughterMessage  =  "Sure?" ; 
		if (  GUI.Button(new Rect(175, posY + 1, 38, 16), slaughterMessage, GUI.skin.GetStyle("upgrade"))  )		{
			slaughterClicker  +=  1 ; 
			if (  slaughterClicker  ==  2  )			{
				tLogic.slaughter((int)Mathf.Round((float)(tLogic._value / 5) ));
				slaughterClicker  =  0 ; 
				slaughterMessage  =  string.Empty ; 
			}
		}
		GUI.enabled  =  true ; 
		posY  +=  21 ; 
		GUI.DrawTexture(new Rect(2, posY, 213, 18), strip_health);
		GUI.Label(new Rect(34, posY + 1, 68, 16), (string)(tLogic._health + " hp ") , GUI.skin.GetStyle("upgrade"));
		GUI.DrawTexture(new Rect(103, posY + 2, 72, 14), healthImages[(int)(tLogic.myHealthValue / 1.25f + 1)]);
		if (  health_cost  >  0  )		{
			if (  health_cost  <=  GameLogic.money  )			GUI.enabled  =  true ; 
			else			GUI.enabled  =  false ; 
			// Heals by clicking or by pressing "1". The key check also needs GUI.enabled, so the
			// key cannot heal when money is short. The health_cost computed in FixedUpdate is
			// passed on unchanged.
			if (  (GUI.Button(new Rect(175, posY + 1, 38, 16), new GUIContent( ("$" + health_cost), "Press 1 to upgrade this" ), GUI.skin.GetStyle("upgrade"))) || (GUI.enabled && (Event.current.type == EventType.KeyDown) && (Event.current.character == char.Parse("1")))  )			tLogic.addHealth(health_cost);
			GUI.enabled  =  true ; 
		}
		else		GUI.Label(new Rect(175, posY + 1, 38, 16), new GUIContent( "MAX", "Dont Click!"), GUI.skin.GetStyle("upgrade"));
		// Health, Radar and Dropships towers have no damage row.
		if (  (tLogic._name != "Health")  &&  ((tLogic._name != "Radar")  &&  (tLogic._name != "Dropships"))  )		{
			posY  +=  20 ; 
			GUI.DrawTexture(new Rect(2, posY, 213, 18), strip_damage);
			GUI.Label(new Rect(34, posY + 1, 68, 16), (string)(tLogic._damage + " hp ") , GUI.skin.GetStyle("upgrade"));
			GUI.DrawTexture(new Rect(103, posY + 2, 72, 14), powerImages[(int)tLogic.damagePointer]);
			// A pointer equal to the cost list length means every upgrade is bought, so "MAX" is
			// shown in place of a price. The rate and radius rows below use the same rule with
			// keys "3" and "4".
			if (  tLogic.damagePointer < tLogic.damageCosts.Length  )			{
				if (  tLogic.damageCosts[tLogic.damagePointer] <= GameLogic.money  )				GUI.enabled  =  true ; 
				else				GUI.enabled  =  false ; 
				if (  (GUI.Button(new Rect(175, posY + 1, 38, 16), new GUIContent( (string)("$" + tLogic.damageCosts[tLogic.damagePointer].ToString()), "Press 2 to upgrade this" ), GUI.skin.GetStyle("upgrade"))) || (GUI.enabled && (Event.current.type == EventType.KeyDown) && (Event.current.character == char.Parse("2")))  )				tLogic.addDamage();
				GUI.enabled  =  true ; 
			}
			else			GUI.Label(new Rect(175, posY + 1, 38, 16), new GUIContent( "MAX", "Dont Click!"), GUI.skin.GetStyle("upgrade"));
		}
		posY  +=  20 ; 
		GUI.DrawTexture(new Rect(2, posY, 213, 18), strip_rate);
		// Shows the current rate as shots per minute. For example, a _rate of 1.5 gives "40.0
		// p/m".
		GUI.Label(new Rect(34, posY + 1, 68, 16), (string)((60 / tLogic._rate).ToString("#.0") + " p/m ") , GUI.skin.GetStyle("upgrade"));
		GUI.DrawTexture(new Rect(103, posY + 2, 72, 14), powerImages[(int)tLogic.ratePointer]);
		if (  tLogic.ratePointer < tLogic.rateCosts.Length  )		{
			if (  tLogic.rateCosts[tLogic.ratePointer] <= GameLogic.money  )			GUI.enabled  =  true ; 
			else			GUI.enabled  =  false ; 
			if (  (GUI.Button(new Rect(175, posY + 1, 38, 16), new GUIContent( (string)("$" + tLogic.rateCosts[tLogic.ratePointer].ToString()), "Press 3 to upgrade this" ), GUI.skin.GetStyle("upgrade"))) || (GUI.enabled && (Event.current.type == EventType.KeyDown) && (Event.current.character == char.Parse("3")))  )			tLogic.addRate();
			GUI.enabled  =  true ; 
		}
		else		GUI.Label(new Rect(175, posY + 1, 38, 16), new GUIContent( "MAX", "Dont Click!"), GUI.skin.GetStyle("upgrade"));
		// Radar and Dropships towers have no radius row. Health towers keep it.
		if (  (tLogic._name != "Radar")  &&  (tLogic._name != "Dropships")  )		{
			posY  +=  20 ; 
			GUI.DrawTexture(new Rect(2, posY, 213, 18), strip_radius);
			GUI.Label(new Rect(34, posY + 1, 68, 16), (string)(tLogic._radius + " units ") , GUI.skin.GetStyle("upgrade"));
			GUI.DrawTexture(new Rect(103, posY + 2, 72, 14), powerImages[(int)tLogic.radiusPointer]);
			if (  tLogic.radiusPointer < tLogic.radiusCosts.Length  )			{
				if (  tLogic.radiusCosts[tLogic.radiusPointer] <= GameLogic.money  )				GUI.enabled  =  true ; 
				else				GUI.enabled  =  false ; 
				if (  (GUI.Button(new Rect(175, posY + 1, 38, 16), new GUIContent( (string)("$" + tLogic.radiusCosts[tLogic.radiusPointer].ToString()), "Press 4 to upgrade this" ), GUI.skin.GetStyle("upgrade"))) || (GUI.enabled && (Event.current.type == EventType.KeyDown) && (Event.current.character == char.Parse("4")))  )				tLogic.addRadius();
				GUI.enabled  =  true ; 
			}
			else			GUI.Label(new Rect(175, posY + 1, 38, 16), new GUIContent( "MAX", "Dont Click!"), GUI.skin.GetStyle("upgrade"));
		}
		if (  (tLogic._name != "Health")  &&  ((tLogic._name != "Radar")  &&  (tLogic._name != "Dropships"))  )		{
			posY  +=  20 ; 
			GUI.DrawTexture(new Rect(2, posY, 213, 18), strip_shots);
			GUI.Label(new Rect(36, posY + 1, 106, 16), (string)(tLogic._shots.ToString() + " shots fired") , GUI.skin.GetStyle("non_upgrade"));
			posY  +=  20 ; 
			GUI.DrawTexture(new Rect(2, posY, 213, 18), strip_kills);
			GUI.Label(new Rect(36, posY + 1, 106, 16), (string)(tLogic._kills.ToString() + " kills") , GUI.skin.GetStyle("non_upgrade"));
		}
		// The live camera image is shown only when the pov camera sits somewhere under the
		// selected tower's root, and never for Health or Radar towers.
		if (  ((tLogic._name != "Health")  &&  (tLogic._name != "Radar"))  &&  ((GameLogic.mySelectedItem != null)  &&  (povCamera.parent != null))  &&  (povCamera.parent.root == GameLogic.mySelectedItem)  )		{
			posY  +=  20 ; 
			GUI.DrawTexture(new Rect(2, posY, 211, 110), povTexture);
		}
		// Only the upgrade hints, whose tooltips contain "Press", are shown, in a strip just above
		// the rows. The "Dont Click!" tooltips are left out.
		if (  (GUI.tooltip.IndexOf("Press") > -1)  )		{
			GUI.Label(new Rect(2, 138, 211, 20), GUI.tooltip, GUI.skin.GetStyle("tooltip"));
		}
		// Same edge rule as the enemy window. With the height changing per tower type, a switch to
		// a taller window near the bottom edge pushes it back up.
		if (  (propertyWindowRectTower.x  >  1)  &&  ((propertyWindowRectTower.x  <  ( Screen.width - propertyWindowRectTower.width - 1 ))  &&  ((propertyWindowRectTower.y  >  1)  &&  (propertyWindowRectTower.y  <  ( Screen.height - propertyWindowRectTower.height - 1 ))))  )		GUI.DragWindow(new Rect(0, 0, 215, 30));
		else		{
			if (  propertyWindowRectTower.x  <  2  )			propertyWindowRectTower.x  =  10 ; 
			if (  propertyWindowRectTower.y  <  2  )			propertyWindowRectTower.y  =  10 ; 
			if (  propertyWindowRectTower.x  >  ( Screen.width - propertyWindowRectTower.width - 2 )  )			propertyWindowRectTower.x  =  ( Screen.width - propertyWindowRectTower.width - 10 ) ; 
			if (  propertyWindowRectTower.y  >  ( Screen.height - propertyWindowRectTower.height - 2 )  )			propertyWindowRectTower.y  =  ( Screen.height - propertyWindowRectTower.height - 10 ) ; 
		}
		GameLogic.guiHover  =  GUI.tooltip ; 
	}
	
	public virtual  void Main (  )  {
	}
	
}
