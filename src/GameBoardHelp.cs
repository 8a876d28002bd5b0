/// <summary>
/// Clears the shared help text on the level builder logic while the pointer is over this object,
/// but only when no item is new or selected.
/// </summary>
[System.Serializable]
public class GameBoardHelp : UnityEngine.MonoBehaviour {
	public LevelBuilderLogic GameLogic;
	
	public void Start () {
		GameLogic = (UnityEngine.GameObject.Find("_LevelBuilderLogic").GetComponent("LevelBuilderLogic") as LevelBuilderLogic);
	}
	
	public void OnMouseOver () {
		if (GameLogic.myNewItem == null && GameLogic.mySelectedItem == null)
			GameLogic.helpTextMessage = string.Empty;
	}
	
	public void Main() {}
}
