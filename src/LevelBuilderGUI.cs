/*
 * Draws the level editor's on-screen controls on each OnGUI pass and turns clicks on them into
 * changes on the LevelBuilderLogic that Start finds by name. When an existing level is being
 * edited, Start fills the save dialog's name and share flag from that level's entry in
 * GameManager.s3Levels. Opening the save dialog hides the hint line, palette and buttons. Its Save
 * button checks the name and the join count, adds a LevelDetails entry if the level is new, writes
 * the joins and map elements into that entry as text, and starts the upload coroutine on the
 * logic. On each pass the tooltip under the pointer is handed back to the logic as guiHover.
 */
using UnityEngine;
using System;

/// <summary>
/// The level editor's controls: the hint line, the map element palette, HELP, SAVE and EXIT, the save dialog and the
/// upload progress.
/// </summary>
[System.Serializable]
public class LevelBuilderGUI : MonoBehaviour {
	
	public GUISkin mySkin;
	
	public LevelBuilderLogic GameLogic;
	
	public bool showSaveDialog = false;
	
	public string levelName = String.Empty;
	public bool levelShare = false;
	public string saveMessage = String.Empty;
	
	public void Start () {
		// OnGUI uses GameLogic on every pass without a null check, so this lookup must find the
		// _LevelBuilderLogic object, or every later pass throws.
		GameLogic = (LevelBuilderLogic)GameObject.Find("_LevelBuilderLogic").GetComponent("LevelBuilderLogic");
		// A levelToEdit of -1 marks a new level. Any other value is an index into s3Levels, so the
		// dialog opens with that level's stored name and share flag.
		if(GameManager.levelToEdit != -1) {
			levelName = GameManager.s3Levels[GameManager.levelToEdit].lName;
			levelShare = GameManager.s3Levels[GameManager.levelToEdit].lUploaded == 1;
		}
	}
	
	public void OnGUI () {
		GUI.skin = mySkin;
		
		// The hint line, palette, buttons and help panel are drawn only while the logic's showGUI
		// is set and the save dialog is closed.
		if(GameLogic.showGUI && !showSaveDialog) {
			GUI.Label(new Rect(10, 10, Screen.width - 200, 24), GameLogic.helpTextMessage, "TOWER_NAME");
			
			// the palette along the bottom 80 pixels, which LB_ObjectSelector leaves to the GUI
			GUI.Box(new Rect(0, Screen.height - 80, Screen.width, 80), new GUIContent(String.Empty, "Dont Click!"), "D_BOX_SMALL_W");
			for(int i = 0; i < GameLogic.style1_objects.Length; i++) {
				// The three arrays are indexed together, so style1_images and style1_images_o need
				// at least as many entries as style1_objects. The chosen element's tile is drawn
				// with the _o image.
				Texture2D image = (GameLogic.myNewItem == GameLogic.style1_objects[i]) ? GameLogic.style1_images_o[i] : GameLogic.style1_images[i];
				// Tiles are 64 pixels wide and start every 70 pixels from x = 10, so tile 2 spans
				// x = 150 to 214, just above the bottom edge.
				GUI.DrawTexture(new Rect(10 + i * 70, Screen.height - 72, 64, 64), image);
				if(GUI.Button(new Rect(10 + i * 70, Screen.height - 72, 64, 64), new GUIContent(GameLogic.style1_objects[i].name, "Dont Click!"), "TOWER_BUTTON")) {
					// Clicking the element that is already chosen sets myNewItem to null, so each
					// tile toggles its element on and off.
					if(GameLogic.myNewItem != GameLogic.style1_objects[i])
						GameLogic.myNewItem = GameLogic.style1_objects[i];
					else
						GameLogic.myNewItem = null;
				}
			}
			
			if(GUI.Button(new Rect(Screen.width - 180, 10, 50, 24), new GUIContent("HELP", "Dont Click!"), "button"))
				GameLogic.help = !GameLogic.help;
			if(GUI.Button(new Rect(Screen.width - 125, 10, 50, 24), new GUIContent("SAVE", "Dont Click!"), "button")) {
				// Clearing the message means the dialog never opens showing the last rejection.
				saveMessage = String.Empty;
				showSaveDialog = true;
			}
			if(GUI.Button(new Rect(Screen.width - 70, 10, 50, 24), new GUIContent("EXIT", "Dont Click!"), "button"))
				Application.LoadLevel("_Title");
			
			if(GameLogic.help) {
				GUI.Box(new Rect(Screen.width / 2 - 250, 60, 500, 220), new GUIContent("Editor Keyboard Controls", "Dont Click!"), "D_BOXFRAME_WHITE");
				GUI.Label(new Rect(Screen.width / 2 - 230, 100, 460, 20), "SPACE + Click - Add a new circuit join");
				GUI.Label(new Rect(Screen.width / 2 - 230, 125, 460, 20), "Click the circuit - Insert a join there");
				GUI.Label(new Rect(Screen.width / 2 - 230, 150, 460, 20), "Click and drag - Move a join or map element");
				GUI.Label(new Rect(Screen.width / 2 - 230, 175, 460, 20), "Palette + Click - Place the chosen map element");
				GUI.Label(new Rect(Screen.width / 2 - 230, 200, 460, 20), "R (while dragging) - Rotate the map element 45 degrees");
				GUI.Label(new Rect(Screen.width / 2 - 230, 225, 460, 20), "DEL (while dragging) - Delete the map element or join");
			}
		}
		
		if(showSaveDialog) {
			GUI.Box(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 100, 400, 200), new GUIContent("Save Level", "Dont Click!"), "D_BOXFRAME_WHITE");
			GUILayout.BeginArea(new Rect(Screen.width / 2 - 180, Screen.height / 2 - 70, 360, 160));
			GUILayout.Label("Level Name", "labelC");
			// The field edits levelName directly, so the typed name survives Cancel and shows
			// again the next time the dialog opens.
			levelName = GUILayout.TextField(levelName, GUILayout.Width(360));
			levelShare = GUILayout.Toggle(levelShare, "Share this level", "D_TOGGLE", GUILayout.Width(170));
			GUILayout.Label(saveMessage);
			GUILayout.BeginHorizontal();
			if(GUILayout.Button("Save", GUILayout.Width(100)))
				saveLevel();
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("Cancel", GUILayout.Width(100)))
				showSaveDialog = false;
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
		
		// The upload progress shows whenever the logic reports a status above 0, even while the
		// dialog is open. saveError is shown under it only when it is not empty.
		if(GameLogic.numSaveStatus > 0) {
			GUI.Label(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 40, 400, 20), "Saving Level " + GameLogic.numSaveStatus + "%", "TOWER_CENTER_W");
			if(GameLogic.saveError != String.Empty)
				GUI.Label(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 20, 400, 20), GameLogic.saveError, "TOWER_CENTER_W");
		}
		
		// Every control drawn above with a GUIContent carries the same tooltip, so this is
		// non-empty while the pointer is over one of them and empty otherwise.
		GameLogic.guiHover = GUI.tooltip;
	}
	
	public void saveLevel() {
		// A rejected name sets the message and returns with the dialog still open, so the user can
		// change the name and try again.
		if(!GameLogic.checkBadnames(levelName)) {
			saveMessage = "You need to change the level name.";
			return;
		}
		// A circuit needs a start and an end. With one join or none, nothing is written to the
		// level and nothing is uploaded.
		if(GameLogic.wayPoints.Count < 2) {
			saveMessage = "The circuit needs at least two joins.";
			return;
		}
		
		// A new level is appended, and levelToEdit becomes its index. A second save then updates
		// the same entry instead of adding another: with 3 levels in the list, the new one takes
		// index 3 and keeps it.
		if(GameManager.levelToEdit == -1) {
			LevelDetails newLevel = new LevelDetails();
			newLevel.lVersion = GameManager.levelversion;
			newLevel.lOwner = GameManager.uname;
			// GetString without a default gives an empty string when no userid has been stored.
			newLevel.lSerial = PlayerPrefs.GetString("userid");
			// played at the size the editor shows it
			newLevel.lZoom = (int)Camera.main.orthographicSize;
			GameManager.s3Levels.Add(newLevel);
			GameManager.levelToEdit = GameManager.s3Levels.Count - 1;
		}
		LevelDetails level = GameManager.s3Levels[GameManager.levelToEdit];
		level.lName = levelName;
		level.lUploaded = levelShare ? 1 : 0;
		
		String wp = String.Empty;
		// Each join becomes its x,z pair and y is dropped. Pairs are joined by |, so joins at
		// (0,0,0), (40,0,0) and (40,0,30) give 0,0|40,0|40,30.
		for(int idx = 0; idx < GameLogic.wayPoints.Count; idx++)
			wp += (idx > 0 ? "|" : String.Empty) + ((Vector3)GameLogic.wayPoints[idx]).x + "," + ((Vector3)GameLogic.wayPoints[idx]).z;
		String map = String.Empty;
		for(int idx = 0; idx < GameLogic.mapElements.Count; idx++) {
			mapItem item = (mapItem)GameLogic.mapElements[idx];
			// Each element becomes x,z,rotation,name, for example 20,12,0,Chip, with | between
			// elements.
			map += (idx > 0 ? "|" : String.Empty) + item.mPosition.x + "," + item.mPosition.z + "," + item.mRotation + "," + item.mItemName;
		}
		level.lWaypoints = wp;
		level.lMapElements = map;
		
		showSaveDialog = false;
		// The upload receives the list index and the live lists themselves. The dialog is closed
		// first, so only the progress label remains while the coroutine runs on the logic
		// component.
		GameLogic.StartCoroutine(GameLogic.uploadlevel(GameManager.levelToEdit, GameLogic.wayPoints, GameLogic.mapElements));
	}
	
	public void Main() {}
}
