/// <summary>
/// Unity component storing a radius that defaults to 1.5 and a number that defaults to -1. Start
/// hides both its good and its bad selection markers.
/// </summary>
[System.Serializable]
public class mapElement : UnityEngine.MonoBehaviour {
	public float myRadius;
	public int myNum;
	public UnityEngine.Transform mySelectionGood, mySelectionBad;
	private UnityEngine.Vector3 myScreenPos;
	
	public mapElement() {
		myRadius = 1.5f;
		myNum = -1;
	}
	
	public void Start () {
		mySelectionGood.gameObject.active = false;
		mySelectionBad.gameObject.active = false;
	}
	
	public void Main() {}
}
