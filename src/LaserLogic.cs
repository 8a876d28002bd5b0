/*
 * A continuous laser beam runs from a tower muzzle to its target. Each physics step it damages the
 * target while the beam is younger than myLifeSpan and the target is within myRadius. The owner's
 * audio loops while the beam is active. When the beam ends for any reason, the owner's audio is
 * stopped and unlooped and the beam destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class LaserLogic : MonoBehaviour
{

	public Transform myTarget;
	public Transform myShootFrom;
	public float mySpeed = 10;
	public float myDamage = 0;
	public float myRadius = 0;
	public float myLifeSpan = 3;
	private float myLife = 0;
	public TowerLogic myOwner;
	public LineRenderer lr;
	public float myDistance = 0;
	public Transform lightStart;
	public Transform lightEnd;
	private EnemyLogic enemy;
	public AudioClip myAudio;

	public void  Start (){
		if(myTarget){
			lr.SetVertexCount(2);
			lightStart.position = myShootFrom.position;
			lightEnd.position = myShootFrom.position;
			enemy = (EnemyLogic)myTarget.gameObject.GetComponent("EnemyLogic");
		}
	}
	
	public void  FixedUpdate (){
		if(myTarget && myShootFrom){
			myDistance = Vector3.Distance(myShootFrom.position, myTarget.position);
			// enemy stays null when the target has no EnemyLogic, which ends the beam on the first
			// step.
			if(myLife < myLifeSpan && myDistance < myRadius && enemy) {
				if(myAudio && myOwner && !myOwner.gameObject.audio.isPlaying && GameManager.instance.can_sfx()){
					myOwner.gameObject.audio.clip = myAudio;
					myOwner.gameObject.audio.loop = true;
					myOwner.gameObject.audio.Play();
				}
				lr.SetPosition(0, myShootFrom.position);
				Vector3 Tposition = myTarget.position;
				Tposition.y +=  1.0f;
				lr.SetPosition(1, Tposition);
				lightStart.position = myShootFrom.position;
				lightEnd.position = Tposition;
				// Damage lands every fixed step: myDamage / 15 clamped to 1..1000 and truncated,
				// for example 30 gives 2 and 10 gives 1.
				enemy.ApplyDamage((int)(Mathf.Clamp(myDamage / 15,1f,1000f)),myOwner);
				myLife += Time.deltaTime;
			} else {
				if(myOwner){
					myOwner.gameObject.audio.Stop();
					// Looping is reset so the owner's AudioSource is not left repeating whatever
					// clip it plays next.
					myOwner.gameObject.audio.loop = false;
				}
				Destroy(gameObject);
			}
		} else {
			if(myOwner){
				myOwner.gameObject.audio.Stop();
				myOwner.gameObject.audio.loop = false;
			}
			Destroy(gameObject);
		}
	}
	
	public void  Main (){
	}
}
