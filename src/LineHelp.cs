/// <summary>
/// Empty Unity component whose only member, Main, does nothing.
/// </summary>
[System.Serializable]
public class LineHelp : UnityEngine.MonoBehaviour {
		public void Main() {}
}
