/*
 * A lightning arc runs from a tower muzzle toward its target and is rebuilt every physics step as
 * a jagged chain of line vertices. While the arc is younger than myLifeSpan, the target is within
 * myRadius and both enemy and owner exist, it damages the enemy every step. Otherwise it stops the
 * owner's audio and destroys itself. Each segment points toward the target with random jitter from
 * Randomize.
 */
using UnityEngine;

[System.Serializable]
public class LightningLogic : MonoBehaviour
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
	public float arcLength = 2;
	public float arcVariation = 2;
	public float inaccuracy = 1.0f;

	public void  Start (){
		if(myTarget){
			lr.SetVertexCount(2);
			lightStart.position = myShootFrom.position;
			lightEnd.position = myShootFrom.position;
			enemy = (EnemyLogic)myTarget.gameObject.GetComponent("EnemyLogic");
		}
	}
	
	public void  FixedUpdate (){
		if(myTarget){
			myDistance = Vector3.Distance(myShootFrom.position, myTarget.position);
			if(myLife < myLifeSpan && myDistance < myRadius && enemy && myOwner) {
				if(myAudio && !myOwner.gameObject.audio.isPlaying && GameManager.instance.can_sfx()){
					myOwner.gameObject.audio.clip = myAudio;
					myOwner.gameObject.audio.Play();
				}
				lightStart.position = myShootFrom.position;
				Vector3 currentPos = myShootFrom.position;
				int posIndex = 1;
				// The vertex count is reset to one each step and then grown segment by segment.
				lr.SetVertexCount(posIndex);
				lr.SetPosition(0, myShootFrom.position);
				// Segments are added until the chain end is within 2 units of the target.
				while(Vector3.Distance(myTarget.transform.position, currentPos) > 2){
					lr.SetVertexCount(posIndex + 1);
					Vector3 towards = myTarget.transform.position - currentPos;
					towards.Normalize();
					towards = Randomize(towards, inaccuracy);
					towards *=  Random.Range(arcLength * arcVariation, arcLength);
					towards +=  currentPos;
					lr.SetPosition(posIndex, towards);
					++posIndex;
					currentPos = towards;
				}
				// The end light sits at the last vertex, which is within 2 units of the target.
				lightEnd.position = currentPos;
				// Per-step damage is myDamage / 20 clamped and truncated, for example 60 gives 3.
				enemy.ApplyDamage((int)(Mathf.Clamp(myDamage / 20,1f,1000f)),myOwner);
				myLife += Time.deltaTime;
			} else {
				if(myOwner){
					myOwner.gameObject.audio.Stop();
				}
				Destroy(gameObject);
			}
		} else {
			if(myOwner){
				myOwner.gameObject.audio.Stop();
			}
			Destroy(gameObject);
		}
	}
	
	public Vector3  Randomize ( Vector3 v3 ,  float inaccuracy2  ){
		// Each axis gets an offset of up to ±0.5 times inaccuracy2 before the vector is
		// renormalized, so only the direction changes and the length stays 1.
		v3 +=  new Vector3(Random.Range(0.5f * -1,0.5f),Random.Range(0.5f * -1,0.5f),Random.Range(0.5f * -1,0.5f)) * inaccuracy2;
		v3.Normalize();
		return v3;
	}
	
	public void  Main (){
	}
}
