/*
 * A homing missile flies level at height 0.8 and ignores towers and map elements. It steers toward
 * its target or, once that is gone, toward the nearest enemy in myRadius. It ends when it expires,
 * hits an enemy, or hits ground or road. Every ending disables the exhaust and starts
 * waitForParticles, which removes physics and rendering at once and destroys the object only after
 * the exhaust's particles are gone.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MissileLogic : MonoBehaviour
{

	public Transform myTarget;
	public float mySpeed = 10;
	public float myDamage = 0;
	public float myLifeSpan = 3;
	private float myLife = 0;
	public float myRadius = 0;
	public LayerMask myLayerMask;
	public TowerLogic myOwner;
	public Transform myExplosion;
	private Vector3 targetVector;
	private float targetX;
	private float targetZ;
	public ParticleEmitter myExhaust;

	public void  Start (){
		// With the visual-effects option set and the frame rate below the threshold, the exhaust
		// is switched off from the start.
		if(GameManager.opt_visualfx && System.Convert.ToInt32(GameManager.instance.fps) < GameManager.fps_threshold) myExhaust.emit = false;
		else myExhaust.emit = true;

		rigidbody.velocity = transform.forward * mySpeed;
		GameObject[] gos = GameObject.FindGameObjectsWithTag("tower");
		// Every tower-tagged object is expected to carry a collider here, unlike map elements,
		// which are checked first.
		foreach(var go in gos){
			Physics.IgnoreCollision(go.collider, collider);
		}
		gos = GameObject.FindGameObjectsWithTag("map_element");
		for (int i = 0, maxLength = gos.Length; i < maxLength; i++) {
			if(gos[i].collider)
				Physics.IgnoreCollision(gos[i].collider, collider);	
		}
	}
	
	public void  FixedUpdate (){
		// Both conditions go false once waitForParticles has run, which freezes the missile until
		// it is destroyed.
		if(rigidbody && renderer.enabled){
			if(myLife < myLifeSpan){
				Quaternion lookRotation = new Quaternion();
				if(myTarget){
					Vector3 lookPos = myTarget.position - transform.position;
					lookRotation = Quaternion.LookRotation(lookPos);
				} else {
					if(!obtainNewTarget()) lookRotation = Quaternion.LookRotation(transform.forward);
				}
				// Turning speed scales with mySpeed, for example speed 10 turns 2.5 times
				// deltaTime of the remaining angle each step.
				transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, Time.deltaTime * mySpeed * 0.25f);
				rigidbody.velocity = transform.forward * mySpeed;
				Vector3 levelPos = rigidbody.position;
				// The height is pinned so the missile cannot climb or dive away from the enemies'
				// plane.
				levelPos.y = 0.8f;
				rigidbody.position = levelPos;
				myLife += Time.deltaTime;
			} else {
				// On low frame rate an expired missile goes without spawning an explosion.
				if(!(GameManager.opt_visualfx && System.Convert.ToInt32(GameManager.instance.fps) < GameManager.fps_threshold))
					Instantiate(myExplosion, transform.position, Quaternion.identity);
				myExhaust.emit = false;
				// waitForParticles hides the missile at once, so the outer check stops this branch
				// from starting the coroutine again.
				StartCoroutine_Auto(waitForParticles());
			}
		}
	}
	
	public void  OnCollisionEnter ( Collision collision  ){
		// Tags other than enemy, ground and road are ignored, and the missile keeps flying.
		if(collision.gameObject.tag == "enemy"){
			Instantiate(myExplosion, collision.transform.position, Quaternion.identity);
			EnemyLogic hitEnemy = (EnemyLogic)collision.gameObject.GetComponent("EnemyLogic");
			if(hitEnemy && myOwner) hitEnemy.ApplyDamage((int)myDamage, myOwner);
			myExhaust.emit = false;
			StartCoroutine_Auto(waitForParticles());
		} else if(collision.gameObject.tag == "ground" || collision.gameObject.tag == "road"){
			Instantiate(myExplosion, transform.position, Quaternion.identity);
			myExhaust.emit = false;
			StartCoroutine_Auto(waitForParticles());
		}
	}

	/// <summary>
	/// Picks the closest enemy-tagged collider within myRadius, starting from 9999 as the best
	/// distance, and returns false when none is found.
	/// </summary>
	public bool obtainNewTarget(){
		float range = 9999f;
		Transform target = null;
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, myRadius, myLayerMask.value);
		foreach (Collider col in hitColliders) {
			if(col.transform.tag == "enemy") {
				var _range = Vector3.Distance(col.transform.position, transform.position);
				if(_range < range){
					range = _range;
					target = col.transform;
				}
			}
		}
		if(target){
			myTarget = target;
			return true;
		} else {
			return false;	
		}
	}

	public IEnumerator waitForParticles  (){
		// The collider and rigidbody go first so no further collisions or flight steps happen
		// while the particles fade.
		Destroy(collider);
		Destroy(rigidbody);
		renderer.enabled = false;
		while(myExhaust && myExhaust.particleCount > 0) yield return null;
		Destroy(gameObject);
		yield return null;
	}
	
	public void  Main (){
	}
}
