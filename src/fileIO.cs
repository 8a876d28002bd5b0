/*
 * Builds LevelDetails entries and appends them to GameManager.s3Levels, either from a LevelShell
 * component on a scene object or from the text of one server reply. Both paths leave the joins and
 * map elements as |-separated strings, the same form the editor's save writes, so later code can
 * read built-in and downloaded levels alike.
 */
using UnityEngine;
using System;

/// <summary>
/// Reads levels into GameManager.s3Levels: the built-in ones from their LevelShell, and user levels as the server sends them.
/// </summary>
[System.Serializable]
public class fileIO : MonoBehaviour {
	public static void GOread(GameObject levelG, int i) {
		LevelShell shell = levelG.GetComponent<LevelShell>();
		LevelDetails level = new LevelDetails();
		// int.Parse throws if the shell's id is not a whole number.
		level.lID = int.Parse(shell.lID);
		level.lVersion = shell.lVersion;
		level.lName = shell.lName;
		level.lOwner = shell.lOwner;
		level.lUploaded = shell.lUploaded ? 1 : 0;
		level.lZoom = (int)shell.lZoom;
		level.lWaypoints = shell.lWP;
		level.lMapElements = shell.lMAP;
		GameManager.s3Levels.Add(level);
	}
	
	// data: the level's id, then the lines LevelBuilderLogic.uploadlevel writes
	public static void wwwload(string data, string myLevels) {
		String[] lines = data.Split("\n"[0]);
		LevelDetails level = new LevelDetails();
		level.lID = int.Parse(lines[0]);
		level.lVersion = lines[1];
		level.lOwner = lines[2];
		level.lSerial = lines[3];
		level.lName = lines[4];
		level.lUploaded = int.Parse(lines[5]);
		level.lZoom = int.Parse(lines[6]);
		// lFav is set to 1 when the list being fetched is not the user's own (myLevels is "no").
		level.lFav = (myLevels == "no") ? 1 : 0;
		int idx = Array.IndexOf(lines, "BEGINWP") + 1;
		String wp = String.Empty;
		for(; lines[idx] != "ENDWP"; idx++)
			wp += (wp.Length > 0 ? "|" : String.Empty) + lines[idx].Replace("@", ",");
		String map = String.Empty;
		for(idx = Array.IndexOf(lines, "BEGINMAP") + 1; lines[idx] != "ENDMAP"; idx++)
			map += (map.Length > 0 ? "|" : String.Empty) + lines[idx].Replace("@", ",");
		level.lWaypoints = wp;
		level.lMapElements = map;
		GameManager.s3Levels.Add(level);
	}
	
	public void Main() {}
}
