/// <summary>
/// Unity component that only stores a level's descriptive fields and has no behaviour of its own.
/// </summary>
[System.Serializable]
public class LevelShell : UnityEngine.MonoBehaviour {
	public string lVersion;
	public string lOwner;
	public string lID;
	public string lName;
	public bool lUploaded;
	public float lZoom;
	public string lWP;
	public string lMAP;

	public void Main() {}
}
