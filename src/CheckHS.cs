using UnityEngine;

/// <summary>
/// Takes the stored high-score identity into GameManager.userid.
/// </summary>
[System.Serializable]
public class CheckHS : MonoBehaviour {
	public static void DoCheckHS() {
		GameManager.userid = PlayerPrefs.GetString("userid", string.Empty);
	}
	
	public void Main() {}
}
