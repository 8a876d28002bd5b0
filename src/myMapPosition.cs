/// <summary>
/// Unity component holding one integer, myWPnum, which defaults to -1.
/// </summary>
[System.Serializable]
public class myMapPosition : UnityEngine.MonoBehaviour {
	
	public int myWPnum;
	
	public myMapPosition() {
		myWPnum = -1;
	}
	
	public void Main() {}
}
