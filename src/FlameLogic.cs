/*
 * A flame particle stream runs from a tower toward a target, playing the owner's audio while it is
 * active. Emission stops once the flame is older than 2 seconds, the target moves beyond myRadius,
 * or the target or owner is gone. The object destroys itself once its particles have died out.
 * Damage is applied per particle collision, not per step.
 */
using UnityEngine;

[System.Serializable]
public class FlameLogic : MonoBehaviour
{

	public Transform myTarget;
	public Transform myShootFrom;
	public float mySpeed = 10;
	public float myDamage = 0;
	public float myRadius = 0;
	public float myLifeSpan = 3;
	private float myLife = 0;
	public TowerLogic myOwner;
	public float myDistance = 0;
	public Transform lightStart;
	private EnemyLogic enemy;
	public ParticleAnimator myParticles;
	public AudioClip myAudio;

	public void  Start (){
		myLife = 0;
		if(myTarget){
			enemy = (EnemyLogic)myTarget.gameObject.GetComponent("EnemyLogic");
		}
	}
	
	public void  FixedUpdate (){
		myLife += Time.deltaTime;
		if(myTarget && myOwner){
			if(myAudio && !myOwner.gameObject.audio.isPlaying){
				myOwner.gameObject.audio.clip = myAudio;
				myOwner.gameObject.audio.Play();
			}
			myDistance = Vector3.Distance(myShootFrom.position, myTarget.position);
			if(myLife > 2 || myDistance > myRadius){
				// Checking emit makes the stop run once, so lightStart is destroyed only a single
				// time.
				if(gameObject.particleEmitter.emit){
					gameObject.particleEmitter.emit = false;
					myOwner.gameObject.audio.Stop();
					Destroy(lightStart.gameObject);
				}
			}
		} else {
			if(gameObject.particleEmitter.emit){
				gameObject.particleEmitter.emit = false;
				if(myOwner) myOwner.gameObject.audio.Stop();
				Destroy(lightStart.gameObject);
			}
		}
		// The age check keeps the flame alive through its first second even while it has no
		// particles yet.
		if(particleEmitter.particleCount < 1 && myLife > 1){
			if(myOwner) myOwner.gameObject.audio.Stop();
			Destroy(gameObject);
		}
	}
	
	public void  OnParticleCollision ( GameObject other  ){
		EnemyLogic hitEnemy = (EnemyLogic)other.GetComponent("EnemyLogic");
		// Damage is myDamage / 9 clamped to 1..1000 and truncated, for example 45 gives 5 and 4
		// gives 1.
		if(hitEnemy) hitEnemy.ApplyDamage((int)(Mathf.Clamp(myDamage / 9,1f,1000f)),myOwner);
	}
	
	public void  Main (){
	}
}
