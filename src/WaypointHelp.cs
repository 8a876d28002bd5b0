/// <summary>
/// Sets the level builder's shared help text while the pointer is over this object. It shows a move
/// hint when no new item is being placed, and otherwise a warning that the component cannot go
/// here.
/// </summary>
[System.Serializable]
public class WaypointHelp : UnityEngine.MonoBehaviour {
	public LevelBuilderLogic GameLogic;
	
	public void Start () {
		GameLogic = (UnityEngine.GameObject.Find("_LevelBuilderLogic").GetComponent("LevelBuilderLogic") as LevelBuilderLogic);
	}
	
	public void OnMouseOver() {
		if (GameLogic.myNewItem == null)
			GameLogic.helpTextMessage = "CLICK to move this circuit join";
		else
			GameLogic.helpTextMessage = "You can't place this component here";
	}
	
	public void Main() {}
}
