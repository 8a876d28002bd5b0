/// <summary>
/// Draws a waypoint's number as a label at its on-screen position. Start caches that position,
/// hides the selection marker and finds the GUI and logic objects by name. FixedUpdate then
/// refreshes the position and OnGUI draws the label, both skipped while the save dialog or help is
/// showing.
/// </summary>
[System.Serializable]
public class Waypoint : UnityEngine.MonoBehaviour {
	public int myNum ;
	public UnityEngine.Transform mySelection;
	private UnityEngine.Vector3 myScreenPos;
	
	public LevelBuilderGUI levelbuilderGUI;
	public LevelBuilderLogic GameLogic;
	
	public Waypoint() {
		myNum = -1;
	}
	
	public void Start () {
		myScreenPos = UnityEngine.Camera.main.WorldToScreenPoint(transform.position);
		
		mySelection.gameObject.active = false;
		
		levelbuilderGUI = UnityEngine.GameObject.Find("_LevelBuilderGUI").GetComponent("LevelBuilderGUI") as LevelBuilderGUI;
		GameLogic = UnityEngine.GameObject.Find("_LevelBuilderLogic").GetComponent("LevelBuilderLogic") as LevelBuilderLogic;
	}
	
	public void FixedUpdate () {
		if (!levelbuilderGUI.showSaveDialog && !GameLogic.help)
			myScreenPos = UnityEngine.Camera.main.WorldToScreenPoint(transform.position);
	}
	
	public void OnGUI () {
		if (!levelbuilderGUI.showSaveDialog && !GameLogic.help && GameLogic.numSaveStatus < 1)
			UnityEngine.GUI.Label(new UnityEngine.Rect(myScreenPos.x - 6, UnityEngine.Screen.height - myScreenPos.y + 8, 20, 20), myNum.ToString());
	}

	public void Main() {}
}
