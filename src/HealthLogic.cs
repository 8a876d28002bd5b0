/*
 * A beam is drawn from a tower's muzzle to a point 2 units above where the target stood at Start,
 * for myLifeSpan seconds. It is destroyed as soon as the target, the muzzle or the owner is gone.
 * This class applies no effect to the target.
 */
using UnityEngine;

[System.Serializable]
public class HealthLogic : MonoBehaviour
{
	public Transform myTarget;
	public Vector3 myTposition;
	public Transform myShootFrom;
	public float myLifeSpan = 3;
	private float myLife = 0;
	public TowerLogic myOwner;
	public LineRenderer lr;
	public Transform lightStart;
	public Transform lightEnd;

	public void  Start (){
		if(myTarget){
			myTposition = myTarget.position;
			myTposition.y +=  2.0f;
			lr.SetVertexCount(2);
			lr.SetPosition(0, myShootFrom.position);
			lr.SetPosition(1, myTposition);
			lightStart.position = myShootFrom.position;
			lightEnd.position = myTposition;
		}
	}
	
	public void  FixedUpdate (){
		if(myTarget && myShootFrom){
			if(myLife < myLifeSpan && myOwner){
				lr.SetPosition(0, myShootFrom.position);
				// The end stays at the position captured in Start; only the muzzle end follows
				// movement.
				lr.SetPosition(1, myTposition);
				lightEnd.position = myTposition;
				myLife += Time.deltaTime;
			} else {
				Destroy(gameObject);
			}
		} else {
			Destroy(gameObject);
		}
	}
	
	public void  Main (){
	}
}
