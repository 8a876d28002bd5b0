/*
 * Loads a saved level into the editor scene, keeps the waypoint markers and road segments drawn,
 * and uploads the edited level with a screenshot thumbnail. Awake reads the records of
 * GameManager.s3Levels[levelToEdit], spawns the matching prefabs and fills wayPoints and
 * mapElements. Update redraws the waypoints whenever their count differs from numWP. uploadlevel
 * hides the GUI, places the two end models, grabs and shrinks the screen with TextureResize, and
 * posts the level text; on success it starts UploadPNG for the thumbnail. numSaveStatus, showGUI
 * and showSaveStatus are the progress state these coroutines share.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;

[System.Serializable]
public class LevelBuilderLogic : MonoBehaviour {
	
	public Texture2D pngImage;
	public string guiHover = String.Empty;
	
	public bool showGUI = true;
	
	public bool showSaveStatus = false;
	public int numSaveStatus = 0;
	public string saveError = String.Empty;
	
	public Transform mySelectedItem;
	public Transform myNewItem;
	
	public Transform wpoint;
	
	public int newLevelStyle = 1;
	
	public bool help;
	
	public Material baseRoadMaterial;
	public GameObject roadRenderer;
	
	public Texture2D[] style1_images;
	public Texture2D[] style1_images_o;
	
	public Transform[] style1_objects;
	
	public string helpTextMessage = "Level Editor Help";
	
	/// <summary>
	/// wayPoints holds boxed Vector3 values and mapElements holds mapItem values, so every read
	/// casts back to those types.
	/// </summary>
	public ArrayList wayPoints = new ArrayList();
	public ArrayList mapElements = new ArrayList();
	/// <summary>
	/// Holds the waypoint count at the last drawWP. Update compares it with wayPoints.Count to spot
	/// points added by SpawnWP and then redraws everything.
	/// </summary>
	public int numWP = -1;
	
	public Transform bluetooth;
	public Transform cpu;
	private Transform final_cpu;
	private Transform final_bt;
	
	
	public void Awake () {
		help = false;
		
		// With levelToEdit at -1 nothing is loaded and Update never redraws.
		if(GameManager.levelToEdit != -1) {
			String[] tempWayPoints = GameManager.s3Levels[GameManager.levelToEdit].lWaypoints.Split("|"[0]);
			String[] tempMapElements = GameManager.s3Levels[GameManager.levelToEdit].lMapElements.Split("|"[0]);
				
				
			if(tempMapElements.Length > 0) {
				for(int idx = 0; idx < tempMapElements.Length; idx++) {
					// Each map record is "x,z,rotation,name", and records with any other field
					// count are skipped. For example, "3.5,-2,90,Name" spawns the prefab called
					// Name at (3.5, 0, -2) turned 90 degrees about y.
					String[] tempSplit = tempMapElements[idx].Split(","[0]);
					if(tempSplit.Length == 4) { // if it has 4 elements to it
						for(int idx2 = 0; idx2 < style1_objects.Length; idx2++) { // look for that item
							// Every prefab whose name equals the record's name is spawned, so
							// duplicate prefab names give duplicate objects.
							if(tempSplit[3] == style1_objects[idx2].name) {
								Vector3 t_pos = new Vector3(float.Parse(tempSplit[0]),0,float.Parse(tempSplit[1]));
								Transform t_item = (Transform)Instantiate(style1_objects[idx2],t_pos,Quaternion.identity);
								
								mapItem newItem = new mapItem();
								
								newItem.mPosition = t_pos;
								
								newItem.mRotation = int.Parse(tempSplit[2]);
								
								Vector3 angles = t_item.transform.localEulerAngles;
								angles.y = newItem.mRotation;
								t_item.transform.localEulerAngles = angles;
								
								newItem.mItemName = style1_objects[idx2].name;
								mapElements.Add(newItem);
								
								// The count is read after Add, so myNum is the element's 1-based
								// position in mapElements.
								t_item.GetComponent<mapElement>().myNum = mapElements.Count;
								
								t_item.gameObject.layer = 14;
							}
						}
					}
				}
			}
			
			// Each waypoint record is "x,z" with the height fixed at 1. A string with no separator
			// splits into one element and fails this test, so a level with a single waypoint loads
			// none.
			if(tempWayPoints.Length > 1) {
				for(int idx = 0; idx < tempWayPoints.Length; idx++) {
					String[] tempwp = tempWayPoints[idx].Split(","[0]);
					if(tempwp.Length == 2) {
						Vector3 t_pos = new Vector3(float.Parse(tempwp[0]),1,float.Parse(tempwp[1]));
						wayPoints.Add(t_pos);
					}
				}
			}
			drawWP();
		}
	}
	
	
	public void Update () {
		// The else pairs with the inner if, so showGUI is only changed while numSaveStatus is
		// negative.
		if(numSaveStatus < 0) if(mySelectedItem) showGUI = false; else showGUI = true;
		if(wayPoints.Count != numWP && GameManager.levelToEdit != -1) {
			killWP();
			drawWP();
		}
	}
	
	public void killWP() {
		// This removes every tagged marker and road in the scene, including those SpawnWP created,
		// so drawWP can rebuild them all with fresh numbering.
		GameObject[] o = GameObject.FindGameObjectsWithTag("waypoint");
		for(int idx = 0; idx < o.Length; idx++) Destroy(o[idx]);
		GameObject[] o2 = GameObject.FindGameObjectsWithTag("lb_road");
		for(int idx = 0; idx < o2.Length; idx++) Destroy(o2[idx]);
	}
	
	public void drawWP() {
		killWP();
		Transform waypt;
		int idx;
		// For n points this draws n-1 markers, each with a road to the next point. After the loop
		// idx is n-1, so the block below places marker n. With 3 points, markers 1 and 2 get roads
		// and marker 3 stands alone. With 0 points nothing is drawn.
		for(idx = 0; idx < wayPoints.Count-1; idx++) {
			waypt = (Transform)Instantiate(wpoint,(Vector3)wayPoints[idx],Quaternion.identity);
			waypt.gameObject.GetComponent<Waypoint>().myNum = idx+1;
			
			// Half the segment length becomes the horizontal tiling, so the texture repeats once
			// every 2 units. Points 10 apart give a scale of 5.
			float dis = Vector3.Distance((Vector3)wayPoints[idx],(Vector3)wayPoints[idx+1])/2;
			
			GameObject road = (GameObject)Instantiate(roadRenderer,Vector3.zero,Quaternion.identity);
			LineRenderer lr = road.GetComponent<LineRenderer>();
			
			// Each segment gets its own material copy so its tiling doesn't change the other
			// segments.
			var newMat = new Material(baseRoadMaterial);
			lr.renderer.material = newMat;
			
			lr.renderer.material.mainTextureScale = new Vector2(dis, 1f);
			
			lr.SetVertexCount(2);
			lr.SetPosition(0,(Vector3)wayPoints[idx]);
			lr.SetPosition(1,(Vector3)wayPoints[idx+1]);
			
		}
		if(wayPoints.Count > 0) {
			waypt = (Transform)Instantiate(wpoint,(Vector3)wayPoints[idx],Quaternion.identity);
			waypt.gameObject.GetComponent<Waypoint>().myNum = idx+1;
		}
		numWP = wayPoints.Count;
	}
	
	/// <summary>
	/// Only a marker is placed here. Update then sees the count differ from numWP and redraws all
	/// markers with their roads.
	/// </summary>
	public void SpawnWP(Vector3 where) {
		where.y = 1;
		wayPoints.Add(where);
		Transform waypt = (Transform)Instantiate(wpoint,where,Quaternion.identity);
		waypt.gameObject.GetComponent<Waypoint>().myNum = wayPoints.Count;
	}
	
	/// <summary>
	/// wp must hold at least two points, because the end models read indexes 0, 1, Count-1 and
	/// Count-2.
	/// </summary>
	public IEnumerator uploadlevel(int levelNum,ArrayList wp,ArrayList me) {

		showGUI = false;
		numSaveStatus = 1;
		
		// Lets one frame pass with showGUI cleared before the screen is captured. The capture is
		// abandoned if anything sets showGUI back.
		yield return null;
		
		if(showGUI == false) {
			// move the cpu and bt to their locations
			final_cpu = (Transform)Instantiate(cpu,(Vector3)wp[wp.Count-1],Quaternion.identity);
			final_cpu.transform.LookAt((Vector3)wp[wp.Count-2]);
			final_bt = (Transform)Instantiate(bluetooth,(Vector3)wp[0],Quaternion.identity);
			final_bt.transform.LookAt((Vector3)wp[1]);
			
		
			// ReadPixels must run after rendering finishes, or it would read an incomplete frame.
			yield return new WaitForEndOfFrame();
			int width = Screen.width;
			int height = Screen.height;
			Texture2D tex = new Texture2D(width,height,TextureFormat.RGB24,false);
			tex.ReadPixels(new Rect(0,0,width,height),0,0);
			tex.Apply();
			// The full screen capture is shrunk to a 160x120 thumbnail, and both textures are
			// destroyed once the PNG bytes exist.
			Texture2D thumb = TextureResize(tex,160,120,true);
			Byte[] pngdata = thumb.EncodeToPNG();
			
			Destroy(tex);
			Destroy(thumb);
			
			showSaveStatus = true;
			
			WWWForm form = new WWWForm();
			form.AddField("levelid",GameManager.s3Levels[levelNum].lID);
			form.AddField("userid",PlayerPrefs.GetString("userid"));
			form.AddField("username",GameManager.s3Levels[levelNum].lOwner);
			form.AddField("levelname",GameManager.s3Levels[levelNum].lName);
			form.AddField("levelshow",GameManager.s3Levels[levelNum].lUploaded);
			form.AddField("levelversion",GameManager.levelversion);
			
			// Level text layout: six header lines, BEGINWP, one "x@z" line per waypoint, ENDWP and
			// the waypoint count, then BEGINMAP, one "x@z@rotation@name" line per element, ENDMAP
			// and the element count with no trailing newline. Points (0,0) and (5,2) write "0@0",
			// "5@2", "ENDWP", "2".
			String delimiter = "\n";
			
			String dat = String.Empty;
				
			dat += GameManager.version+delimiter;
			dat += GameManager.s3Levels[levelNum].lOwner+delimiter;
			dat += GameManager.s3Levels[levelNum].lSerial+delimiter;
			dat += GameManager.s3Levels[levelNum].lName+delimiter;
			dat += GameManager.s3Levels[levelNum].lUploaded+delimiter;
			dat += GameManager.s3Levels[levelNum].lZoom+delimiter;
			dat += "BEGINWP"+delimiter;
			
			
			// write waypoints
			for(int idx = 0; idx < wp.Count; idx++) {
				dat += ((Vector3)wp[idx]).x+"@"+((Vector3)wp[idx]).z+delimiter;
			}
			dat += "ENDWP"+delimiter;
			dat += wp.Count.ToString()+delimiter;
			
			dat += "BEGINMAP"+delimiter;
			
			// write mapElements
			for(int idx = 0; idx < me.Count; idx++) {
				mapItem item = (mapItem)me[idx];
				dat += item.mPosition.x+"@"+item.mPosition.z+"@"+item.mRotation+"@"+item.mItemName+delimiter;
			}
			dat += "ENDMAP"+delimiter;
			dat += me.Count.ToString();
			
												
			numSaveStatus = 5;
			
			form.AddField("leveldata",dat);
			
			WWW www = new WWW("http://games.example/circuitdefenders/levels/uploadlevel.asp",form);
			
			yield return www;
			
			// On failure numSaveStatus stays at 5, the GUI stays hidden and the end models remain
			// in the scene.
			if(www.error != null) {
				print(www.error);
				saveError = "Problem Uploading Level Data";
			} else {
				numSaveStatus = 10;
				
				// update level so they can play it
				GameManager.s3Levels[levelNum].lID = int.Parse(www.data);
				
				StartCoroutine(UploadPNG(pngdata,www.data.ToString()));
			}
		} else {
			print("Cannot remove gui for screen grab");
		}
	}
	
	public IEnumerator UploadPNG(byte[] imagedata,String levelid)
	{
		WWWForm form = new WWWForm();
		String tempfilename = "level_"+levelid+".png";
		form.AddField("action","Upload Image");
		form.AddBinaryData("fileUpload",imagedata,tempfilename, "image/png");
		WWW imageUpload = new WWW("http://games.example/circuitDefenders/levels/uploadlevelimage.php",form);
		

		
		// Completion is polled every frame, and the status counter creeps toward 100 so the save
		// display keeps moving.
		while (!imageUpload.isDone) {
			yield return null;
			if(numSaveStatus < 100) numSaveStatus++;
		}
		// On failure only saveError is set, so the save display and hidden GUI remain.
		if (imageUpload.error != null) {
			saveError = "Problem Uploading Level Thumbnail";
			print(imageUpload.error);
		}else 
		{
			if(imageUpload.data.Length > 2) print(imageUpload.data);
			numSaveStatus = 100;
			// Holds the display at 100 briefly before the end models are removed and the save
			// state resets to 0.
			yield return new WaitForSeconds(0.2f);
			Destroy(final_cpu.gameObject);
			Destroy(final_bt.gameObject);
			showSaveStatus = false;
			showGUI = true;
			numSaveStatus = 0;		
		}
	}
	
	public bool checkBadnames(String word) {
		// check no swearwords are in this.
	String[] disallowed = new String[]{"fuck","cunt","asshole","bitch","shtoop","slut",
		"whore","cock","pussylicker","fart","slag","rooter","suck","tits"," bum","shlong",
	"slag"," poo ","shit","piss","urine","diareaha","turd","gonads","clitorous","labia",
	"crap","wanker","arse ","fanny","sperm","sprog"," cum ","phuck","phuk"," suk "," suks ",
	"jism","dick","penis","carnalingus","cunilingus","testicles","rectum","gooch","poofter"," gay ",
	"lesbian","homosexual","pillowbiter","donutpuncher","urinate","f u c k","c u n t"," cock",
	"cock "," cock"," fuk"," fuc","fuk ","fuc ","poobum"," arse","FUCK","FUCK BUSH","Bitch"};

		// Entries with a space at one end only match where the word has that space, so they catch
		// text with a space beside the listed letters.
		for(int x=0;x<disallowed.Length;x++) {
			// The match ignores case and looks for substrings, so words that only contain a
			// listed entry are rejected too.
			if(word.ToLower().IndexOf(disallowed[x].ToLower()) > -1) return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Bilinear resize. ratio is source size over target size. For a 1366-wide source at 160 wide,
	/// ratio.x is 8.5375, so x=1 samples columns 8 and 9 and weights them 0.4625 and 0.5375. An
	/// integer ratio gives zero offsets, which copies single pixels.
	/// </summary>
	public static Texture2D TextureResize(Texture2D texture, int newWidth, int newHeight, bool apply)
    {
        Texture2D result = new Texture2D(newWidth, newHeight);
         
        Vector2 ratio = new Vector2((float)texture.width /  newWidth, (float)texture.height / newHeight);
        Vector2 ratio_inv = new Vector2(0,0);
        Vector2 offset = new Vector2(0,0);
        Vector2 ratio_left = new Vector2(1,1);
        
        Color[] sourcePixels = texture.GetPixels();
        Color[] resultPixels = result.GetPixels();
        
        for (int x = 0; x < newWidth; x++)
        {
            for (int y = 0; y < newHeight; y++)
            {
                // try to compensate pixel size (to not change it calc from top-right)
                int x1 = (int)Mathf.Floor(x*ratio.x);
                int y1 = (int)Mathf.Floor(y*ratio.y);
                int x2 = x1+1;
                // At the last source column or row the neighbour is clamped to the pixel itself,
                // so the index never passes the edge.
                if(!(x2 < texture.width)) x2 = x1;
                int y2 = y1+1;
                if(!(y2 < texture.height)) y2 = y1;
                
				offset = new Vector2(  (x*ratio.x)-x1, (y*ratio.y)-y1 );
				ratio_inv = ratio_left-offset;
				
				// GetPixels is row-major from the bottom row, so a pixel's index is y*width+x.
				Color a = sourcePixels[y1 * texture.width + x1];
				Color b = sourcePixels[y1 * texture.width + x2];
				Color c = sourcePixels[y2 * texture.width + x1];
				Color d = sourcePixels[y2 * texture.width + x2];
				
				// On each axis ratio_inv and offset sum to 1, so each channel is a weighted
				// average of the four neighbours.
				float BL = ( ((ratio_inv.x*a.b) + (offset.x*b.b)) * ratio_inv.y) + ((((ratio_inv.x*c.b) + (offset.x*d.b))) * offset.y);
				float GL = ( ((ratio_inv.x*a.g) + (offset.x*b.g)) * ratio_inv.y) + ((((ratio_inv.x*c.g) + (offset.x*d.g))) * offset.y);
				float RL = ( ((ratio_inv.x*a.r) + (offset.x*b.r)) * ratio_inv.y) + ((((ratio_inv.x*c.r) + (offset.x*d.r))) * offset.y);
				float AL = ( ((ratio_inv.x*a.a) + (offset.x*b.a)) * ratio_inv.y) + ((((ratio_inv.x*c.a) + (offset.x*d.a))) * offset.y);
				
				resultPixels[y * result.width + x] = new Color( RL ,GL ,BL ,AL);
                
                
            }
        }
         
        result.SetPixels(resultPixels);
        // Apply pushes the pixels to the GPU, and uploadlevel passes true before encoding the PNG.
        if(apply) result.Apply();
        return result;
    }
}
