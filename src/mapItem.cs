using UnityEngine;

/// <summary>
/// One map element placed in the level editor: where it stands, its turn in whole degrees and its prefab name.
/// </summary>
[System.Serializable]
public class mapItem {
	public Vector3 mPosition;
	public int mRotation;
	public string mItemName;
	
	public mapItem(){}
}
