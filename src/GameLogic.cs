/*
 * Builds a level from the string data of the chosen level, then runs the round: a countdown, timed
 * enemy waves, pause and speed keys, quitting and posting the score. Awake reads the level's map
 * element and waypoint strings, spawns scenery and a road along the waypoints, and shifts
 * everything by the camera centre. The countdown coroutine sets gameStarted, and Update only runs
 * waves and end-of-game checks after that. Update calls doNextWave when the wave timer runs out,
 * and doNextWave calls doStageDisplay at set wave numbers. Time.timeScale is shared by pause,
 * speed, rank screen and quit, so each of them restores it in its own way.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using Boo.Lang;

[Serializable]
public class GameLogic : MonoBehaviour
{
	/// <summary>
	/// Indexed by myRank, which doNextWave can raise to at most 9, so all ten entries can be
	/// reached.
	/// </summary>
	public string[] rankNames;
	public voiceOvers gameVO;
	
	public float gameTime = 0f;
	/// <summary>
	/// Game speed used as Time.timeScale, kept between 1 and 6 by the speed buttons in Update.
	/// </summary>
	public float gameTimeMultiplyer = 1f;
	
	public bool gameStarted = false;
	public bool gameOver = false;
	public int gameScore = 0 ; // 0 =nothing, 1 = display savename 2 = network fail 3 = good save
	public bool gamePause = false;
	/// <summary>
	/// While true, Update stops the game logic and the speed keys, and doStageDisplay has set
	/// timeScale to 0.
	/// </summary>
	public bool gameStage = false;
	
	public string guiHover = String.Empty;
	public string saveMessage = String.Empty;
	public string countdown = String.Empty;
	public Transform mySelectedItem = null;
	public Transform myNewItem = null;
	public bool amZooming = false;
	
	public int myRank = 0;
	public int money = 0;
	public int spent = 0;
	public int shotsfired = 0;
	public int numTowers = 0;
	public int numTowersAll = 0;
	public int numTowersD = 0;
	
	public int numUpgrades = 0;
	public int numUpgradesD = 0;
	
	public Material baseRoadMaterial;
	
	public Transform Gravel_Road_Straight; 
	public Transform Gravel_Road_Circle; 

	public float nextWaveTime = 5f;
	public float nextWaveCounter = 0f;
	
	public int waveNum = 0; 
	public bool waveStarted=false; 
	
	public float nextEnemyTime = 5f;
	public float nextEnemyCounter = 0f;
	public int enemyCounter = 0;
	public int enemyNum=0; 
	public int enemyNumCountdown=10;
	public int enemiesSucceded=0;
	public int enemiesDestroyed=0;
	public float enemyArmourMultiplier=1f;
	
	public Transform enemySpawner;
	public int numEnemySpawners=0;

	/// <summary>
	/// The spawn point of the current wave, toggled between spawnPos_1 and spawnPos_2 by
	/// doNextWave.
	/// </summary>
	private Vector3 spawnPos;	
	private Vector3 spawnPos_1;
	private Vector3 spawnPos_2;	

	public bool mini_options = false;

	public Transform[] style1_objects;
	public Transform cpu;
	public Transform bluetooth;
	public Transform mapElementParent;
	public Transform roadElementParent;

	/// <summary>
	/// Path positions built in Awake and shifted by the camera centre, so they line up with the
	/// moved road.
	/// </summary>
	public UnityScript.Lang.Array wayPoints = new UnityScript.Lang.Array();
	private ArrayList roadArrayBits = new ArrayList();
	public UnityScript.Lang.Array monies = new UnityScript.Lang.Array();
	
	public void Awake() {
		if(GameManager.levelToPlay>-1) {
		
			rankNames = new string[] {"Strike Ensign","Strike Trooper","Strike Leader","Unit Commander","Delta Commander","Force General","Sky Marshal","Supreme Commander","Uber Supreme Commander","l33t"};

		
			// Both level strings hold '|'-separated records; map records are "x,z,rotation,name"
			// and waypoint records are "x,z".
			string[] lWaypoints=((string)RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay],"lWaypoints")).Split('|');
			string[] lMapElements=((string)RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay],"lMapElements")).Split('|');
			if(lMapElements.Length>0) {
				for(int lMEpos=0;lMEpos<lMapElements.Length;lMEpos++) {
					string[] mE_array=lMapElements[lMEpos].Split(',');
				
					if(mE_array.Length==4) {
						// A record that ends in a carriage return (code 13) would not match any
						// prefab name, so that last character is cut off first.
						string lastChar=mE_array[3].Substring(mE_array[3].Length-1, 1);
						int lastCharCode=Convert.ToInt32(lastChar[0]);
						if(lastCharCode==13)
							mE_array[3]=mE_array[3].Substring(0,mE_array[3].Length-1);
				
						for(int objNum=0;objNum<style1_objects.Length;objNum++) {
						
							// The element is placed only if its name matches a prefab in
							// style1_objects; records with unknown names are skipped.
							if(mE_array[3]==style1_objects[objNum].name) {
								Vector3 mapE_pos = new Vector3(UnityBuiltins.parseFloat(mE_array[0]),0,UnityBuiltins.parseFloat(mE_array[1]));
								Transform MEOBJECT=(Transform)UnityEngine.Object.Instantiate(style1_objects[objNum],mapE_pos,Quaternion.identity);
								Transform placementBad=MEOBJECT.transform.Find("placementBad");
								placementBad.renderer.enabled=false;
								Transform placementGood=MEOBJECT.transform.Find("placementGood");
								placementGood.renderer.enabled=false;

								// Scenery placed from level data only needs its mesh, so the
								// placement markers and the mapElement component are removed after
								// the markers are hidden.
								UnityEngine.Object.Destroy(MEOBJECT.GetComponent("mapElement"));
								UnityEngine.Object.Destroy(MEOBJECT.transform.Find("placementBad").gameObject);
								UnityEngine.Object.Destroy(MEOBJECT.transform.Find("placementGood").gameObject);
								int rot_amount=UnityBuiltins.parseInt(mE_array[2]);
								Vector3 angles = MEOBJECT.transform.localEulerAngles;
								angles.y=rot_amount;
								MEOBJECT.transform.localEulerAngles=angles;
								MEOBJECT.parent=mapElementParent;
							}
						}
					}	
				}
			}

			// Waypoint data is only read when it holds at least two entries; each valid entry is
			// "x,z" with y fixed at 1.
			if(lWaypoints.Length>1) {
		
				for(int wPos=0;wPos<lWaypoints.Length;wPos++) {
					string[] locWP=lWaypoints[wPos].Split(',');
				
					if(locWP.Length==2) {
						this.wayPoints.Add(new Vector3(UnityBuiltins.parseFloat(locWP[0]),1,UnityBuiltins.parseFloat(locWP[1])));
					}
				
				}

			} 	
			
			nextWaveCounter=nextWaveTime;
			nextEnemyCounter=nextEnemyTime;
		
			float lastY = 0.001f; // stop over lapping ?
			
			// Each segment gets a circle at its start and a straight piece stretched toward the
			// next waypoint; the last waypoint gets no road of its own.
			for (int i= 0; i<this.wayPoints.length-1;i++) {
			
			
				Transform roadbit2 = (Transform)UnityEngine.Object.Instantiate(Gravel_Road_Circle, (Vector3)this.wayPoints[i], Quaternion.identity);
				Vector3 roadbit2Pos = roadbit2.transform.position;
				roadbit2Pos.y=.02f;
				roadbit2.transform.position=roadbit2Pos;
				var roadbit2myWP=RuntimeServices.Invoke(roadbit2,"GetComponent",new object[]{"myMapPosition"});
				// The circle stores its segment index in myWPnum.
				RuntimeServices.SetProperty(roadbit2myWP,"myWPnum",i);
				roadbit2.parent=roadElementParent;
				float roadbitdis=Vector3.Distance((Vector3)this.wayPoints[i],(Vector3)this.wayPoints[i+1])/10;
			
				Transform roadbit = (Transform)UnityEngine.Object.Instantiate(Gravel_Road_Straight, (Vector3)this.wayPoints[i], Quaternion.identity);
				Vector3 roadbitPos = roadbit.transform.position;
				roadbitPos.y=lastY;
				roadbit.transform.position=roadbitPos;
				Vector3 roadbitScale = roadbit.transform.localScale;
				// The straight piece scales with distance/10*0.314, so two waypoints 20 apart give
				// a z scale of 2*0.314 = 0.628.
				roadbitScale.z=roadbitdis*0.314f;
				roadbit.transform.localScale=roadbitScale;
				var nextWP = this.wayPoints[i+1];
				RuntimeServices.SetProperty(nextWP,"y",.01f);
				roadbit.transform.LookAt((Vector3)nextWP);
				// Each straight piece sits 0.0005 higher than the one before, so overlapping
				// pieces do not share a height.
				lastY+=.0005f;
				roadbit.parent=roadElementParent;
			}

			// Placing the CPU and the bluetooth object needs at least two waypoints; the CPU sits
			// at the path's end facing back along it, and the bluetooth object sits at its start.
			Transform theCPU		= (Transform)UnityEngine.Object.Instantiate(cpu, (Vector3)this.wayPoints[this.wayPoints.length - 1], Quaternion.identity);
			theCPU.transform.LookAt((Vector3)this.wayPoints[this.wayPoints.length - 2]);
			theCPU.parent=mapElementParent;
		
			Transform theBluetooth		= (Transform)UnityEngine.Object.Instantiate(bluetooth, (Vector3)this.wayPoints[0], Quaternion.identity);
			theBluetooth.transform.LookAt((Vector3)this.wayPoints[1]);
		
			theBluetooth.parent=mapElementParent;
		
			RuntimeServices.Invoke(roadElementParent.GetComponent("boundsMaker"),"makeBounds",new object[]{});
		
			// offset map and road by the camera centre
			Vector3 offsetRoad=roadElementParent.position;
					
			// Both parents are moved by minus the camera centre on x and z; the road's two-step
			// update gives the same result as the map's.
			offsetRoad.z -= GameManager.camCenter.z;
			roadElementParent.position = offsetRoad;	
			
			offsetRoad.x = roadElementParent.position.x - GameManager.camCenter.x;
			roadElementParent.position = offsetRoad;
			
			Vector3 offsetMap=mapElementParent.position;
			
			offsetMap.z -= GameManager.camCenter.z;
			mapElementParent.position = offsetMap;
			
			Vector3 offsetMap2=mapElementParent.position;
			offsetMap2.x -= GameManager.camCenter.x;
			mapElementParent.position = offsetMap2;
			
			// The waypoints get the same shift as the parents, because they were read before the
			// road and scenery were moved.
			for (int ti=0;ti<wayPoints.length;ti++) {
				RuntimeServices.SetProperty(this.wayPoints[ti],"x",RuntimeServices.InvokeBinaryOperator("op_Subtraction",RuntimeServices.GetProperty(this.wayPoints[ti],"x"),GameManager.camCenter.x));
				RuntimeServices.SetProperty(this.wayPoints[ti],"z",RuntimeServices.InvokeBinaryOperator("op_Subtraction",RuntimeServices.GetProperty(this.wayPoints[ti],"z"),GameManager.camCenter.z));
			}
			
			spawnPos_1=GameObject.Find("spawn_1").transform.position;
			spawnPos_2=GameObject.Find("spawn_2").transform.position;
		
			// doNextWave toggles spawnPos before each wave, so starting here at spawn_1 puts the
			// first wave at spawn_2.
			spawnPos=spawnPos_1;
			
			
			GameManager.instance.playMusicTrack("slow");
			
			
			if(!Application.isEditor)
			money = 25;
		
			// Game logic in Update waits until this coroutine sets gameStarted.
			StartCoroutine_Auto	(doGameCountdown());
		}
	}
	
	public IEnumerator doGameCountdown() {
		// bit of a buffer
		GameManager.instance.StartCoroutine_Auto(GameManager.instance.doFader("OUT"));
		gameOver=false;
		GameManager.wanttoquit=false; // left set when the last game was quit with escape
		
		// On a first play the message shows for two seconds after a one-second wait, and the
		// numbered countdown is skipped.
		if(GameManager.firstPlay) {
			yield return new WaitForSeconds(1f);
			countdown="First Play Detected !";
			yield return new WaitForSeconds(2f);
		}
		
		if(!GameManager.firstPlay) {
			countdown="get ready...";
			yield return new WaitForSeconds(1f);
			countdown="start in 3";
			yield return new WaitForSeconds(1f);
			countdown="start in 2";
			yield return new WaitForSeconds(1f);
			countdown="start in 1";
			yield return new WaitForSeconds(1f);
			countdown="go!";
		}
			gameVO.playVO("commencing");
			gameStarted=true;

		}
	
	public void Update() {
		
		if(gameStarted && !gameOver && !gameStage) {
			
			// The round ends once exactly ten enemies have got through, and normal speed is
			// restored.
			if(enemiesSucceded==10) {
				gameOver=true;
				Time.timeScale=1;
			}
			
			gameTime += Time.deltaTime;
		
			// The wave timer only counts down while no wave is running.
			if(!waveStarted) {
				nextWaveCounter -= Time.deltaTime;
			
				if(nextWaveCounter < 0) {
					doNextWave();
				}
			} 
			
			
		
			// A wave counts as finished once numEnemySpawners is back at zero, which restarts the
			// wave timer.
			if(numEnemySpawners==0) {
		
				waveStarted=false;
			}
			
			

			// pause
			if(Input.GetKeyDown("p")) {
				gamePause=!gamePause;
				if(gamePause) 
				Time.timeScale=0;
				else
				Time.timeScale=gameTimeMultiplyer;
			}
			
			} else if (gameStarted && gameOver && gameScore == 0) {
			gameScore=1;
		}
		
		if(Input.GetButtonDown("Zoom") && !gamePause) {
			amZooming=!amZooming;
		}
		
			// Speed changes are blocked while the quit prompt, the pause or the rank screen is open,
			// because they would overwrite its timeScale of 0.
			if(!GameManager.wanttoquit && !gamePause && !gameStage) {
			if(Input.GetButtonDown("Game Speed Down")) {
				// The speed steps by 1 within 1..6, so from 1, three presses of speed up give a
				// timeScale of 4.
				if(gameTimeMultiplyer>1)
				gameTimeMultiplyer--;
				Time.timeScale=gameTimeMultiplyer;	
			}
			
			if(Input.GetButtonDown("Game Speed Up")) {
				if(gameTimeMultiplyer<6)
				gameTimeMultiplyer++;
				Time.timeScale=gameTimeMultiplyer;	
			}
			}
			
		if(Input.GetKeyDown("escape")) {
			GameManager.wanttoquit=!GameManager.wanttoquit;
			
			// Quitting before the countdown finishes goes straight back to the title. During play
			// it only ends the round, and pressing escape again resumes it, still paused if it was,
			// and clears the score state.
			if(GameManager.wanttoquit) {
				Time.timeScale=0;
				if(!gameStarted) {
					Time.timeScale=1;
					mySelectedItem=null;
					GameManager.instance.playMusicTrack("menu");
					Application.LoadLevel("_Title");
				} else {
					mySelectedItem=null;
					gameOver=true;
				}
			} else {	
				
				Time.timeScale=gamePause ? 0 : gameTimeMultiplyer;
				gameOver=false;
				gameScore=0;
			}
		} 
		
	}
	
	public void doNextWave() {
		// The toggle runs even when no wave is started below, so a skipped wave still switches the
		// spawn side.
		if(spawnPos == spawnPos_1)
			spawnPos=spawnPos_2;
		else
			spawnPos=spawnPos_1;
		
		// A new wave is started only while fewer than two spawners exist.
		if(numEnemySpawners<2) {
		
			nextWaveCounter = nextWaveTime;
			
			waveNum++;
			
			// The enemy interval drops by 0.01 per wave while it is above 0.5; from 5 that takes
			// 450 waves.
			if(nextEnemyTime>0.5) nextEnemyTime-=0.01f;
						
			// enemies spawned this wave
			enemyNum = 0;
			nextEnemyCounter = nextEnemyTime;
			
			// The increase grows with the wave number: waves 1, 2 and 3 take the multiplier from 1
			// to 1.05, 1.15 and 1.30.
			enemyArmourMultiplier += 0.05f*waveNum;			
						
			// ok in all this read "Enemy" or better yet enemy spawner"
			waveStarted=true;
			
			UnityEngine.Object spawner = UnityEngine.Object.Instantiate(enemySpawner,spawnPos,Quaternion.identity);
			spawner.name = "Spawn_" + waveNum;

			numEnemySpawners++;
		
		// the rank display changes 
			switch (waveNum) {
			case 10:
				myRank++;
				doStageDisplay(myRank);
				break;
			case 20:
				myRank++;
				doStageDisplay(myRank);
				break;
			
			case 30:
				myRank++;
				doStageDisplay(myRank);
				break;
				
			case 50:
				myRank++;
				doStageDisplay(myRank);
				break;
				
			case 100:
				myRank++;
				doStageDisplay(myRank);
				break;
			
			case 150:
				myRank++;
				doStageDisplay(myRank);
				break;
				
			case 200:
				myRank++;
				doStageDisplay(myRank);
				break;
			
			
			case 250:
				myRank++;
				doStageDisplay(myRank);
				break;
			
			case 300:
				myRank++;
				doStageDisplay(myRank);
				break;
		
			default:
				break;
			}
			}
		
	}
	
	public void doStageDisplay(int what) {
		amZooming=false;
		gameVO.playVO("promoted");
		
		// Only with opt_skiprank set does the rank screen take over: gameStage stops Update's game
		// logic and timeScale is set to 0.
		if(GameManager.opt_skiprank) {
			gameStage=true;
			Time.timeScale=0;
		}
	}
	
	public IEnumerator saveScore() {
		saveMessage=String.Empty;

		
		
		// The score is posted only when the name check returns true; otherwise state 1 asks the
		// player for a new name.
		if(GameManager.instance.checkBadnames(GameManager.uname)) {
			
			string s3Save="http://scores.example/CircuitDefenders/postscore.asp";
			WWWForm f = new WWWForm();
			
			// The web player build sends its IP as the user id; other builds use the stored user
			// id.
			if(GameManager.iWoz=="WebPlayer") {
				f.AddField("userid",GameManager.myIP);
			} else {
				f.AddField("userid",PlayerPrefs.GetString("userid"));				
			}
			
			f.AddField("levelid",Convert.ToString(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay],"lID")));
			f.AddField("levelname",Convert.ToString(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay],"lName")));
			f.AddField("levelowner",Convert.ToString(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToPlay],"lOwner")));
		
			// Game time is sent as whole seconds, with the fraction cut off.
			f.AddField("gametime",(int)gameTime);
			f.AddField("wavenum",waveNum.ToString());
			f.AddField("name",GameManager.uname);
			f.AddField("rank",rankNames[myRank].ToString());
			f.AddField("towers",numTowers.ToString());
			f.AddField("enemies",enemiesDestroyed.ToString());
			f.AddField("bank",money.ToString());
			f.AddField("spent",spent.ToString());
			
			
			WWW s3=new WWW(s3Save,f);
			yield return s3;
		
			// A network error or any reply other than "ok" sets state 2; only "ok" sets state 3,
			// restores normal speed and loads the scores scene.
			if(s3.error!=null)
			gameScore=2;
			else
			if(s3.data.ToString()=="ok") {
				Time.timeScale=1;
				gameScore=3;
			GameManager.instance.playMusicTrack("menu");
				Application.LoadLevel("_Scores");
			} else {
				print("ISSUE: " + s3.data);
				gameScore=2;
			}
			
		} else {
			saveMessage="You need to change your High Score name.";
			gameScore=1;
		}
		
		yield return null;
	}
	
}
