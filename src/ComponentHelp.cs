/// <summary>
/// Empty Unity component whose only member, Main, does nothing; it holds no state.
/// </summary>
[System.Serializable]
public class ComponentHelp : UnityEngine.MonoBehaviour {
	public void Main() {}
}
