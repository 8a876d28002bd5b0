/*
 * A fighter craft flies level at the height it starts at and is destroyed after 13 seconds of
 * flight or on any collision. For its first 3 seconds without a target it searches for one; after
 * that, a missing target sends it toward a launch pad instead. Each physics step it turns
 * gradually toward myTarget at a fixed speed. While it is not heading home and is within 35 units
 * of the target, it fires one projectile per step from a random muzzle. Nothing runs until Start
 * has found the _GameLogic object.
 */
using UnityEngine;

[System.Serializable]
public class FighterLogic : MonoBehaviour
{

	public GameLogic GameLogic;
	public Transform[] shootFrom;
	public LayerMask targetMask = -1;
	public Transform myTarget;
	public Transform myProjectile;
	public Transform myMBlast;
	public Transform myExplosion;
	public AudioClip myShootAudio;
	/// <summary>
	/// Seconds alive, counted in physics steps; it both limits the lifetime and decides between
	/// searching and going home.
	/// </summary>
	public float flyingtime = 0;
	/// <summary>
	/// Lower bound for the random target index, so fighters with different numbers tend to pick
	/// different targets; the default of 99 only takes effect with more than 100 hits.
	/// </summary>
	public int myFighterNum = 99;
	private bool haveHadTarget = false;
	private bool goingHome = false;
	/// <summary>
	/// Captured only when _GameLogic exists, which is also the only case in which FixedUpdate acts,
	/// so it is always set before use.
	/// </summary>
	private float myY;
	private bool canShoot = false;

	public void  Start (){
		if(GameObject.Find("_GameLogic")){
			GameLogic = (GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
			myY = rigidbody.position.y;
		}
	}
	
	public void  FixedUpdate (){
		if(GameLogic){
			flyingtime += Time.deltaTime;
			if(flyingtime > 13){ Destroy(gameObject); }//----dont fly forever
			if(myTarget){
				Vector3 newPos = myTarget.transform.position;
				newPos.y = myY;
				Vector3 calcVector = newPos - rigidbody.position;
				// Lerp by deltaTime moves only a fraction of the remaining angle each step, for
				// example 2% at a 0.02 step, so the fighter curves rather than snaps.
				transform.rotation =  Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(calcVector), Time.deltaTime);
				rigidbody.velocity = transform.forward * 20;
				Vector3 levelPos = rigidbody.position;
				levelPos.y = myY;
				rigidbody.position = levelPos;
				if(!goingHome){
					// newPos was flattened to myY, so height difference between fighter and target
					// does not count toward the 35-unit range.
					if(Vector3.Distance(rigidbody.position, newPos) < 35){
						// The int Random.Range excludes its maximum, giving index 0 to 2, so
						// shootFrom needs at least three entries.
						Transform fromShoot = shootFrom[Random.Range(0, 3)];
						Vector3 aimPos = myTarget.position;
						if(myTarget.gameObject.tag == "enemy"){
							aimPos.y +=  1.0f;
						}
						Vector3 v = aimPos - fromShoot.position;
						Instantiate(myMBlast, fromShoot.position, fromShoot.rotation);
						Transform projectile = (Transform)Instantiate(myProjectile, fromShoot.position, Quaternion.LookRotation(v));
						FighterBulletLogic bullet = (FighterBulletLogic)projectile.gameObject.GetComponent("FighterBulletLogic");
						// Wave bonus, for example wave 5 adds 10 damage to the bullet's base.
						bullet.myDamage += GameLogic.waveNum * 2;
						// Without this the new projectile would collide with its own fighter and
						// destroy it at once.
						Physics.IgnoreCollision(projectile.collider, collider);
						if(myShootAudio && GameManager.instance.can_sfx()){
							audio.clip = myShootAudio;
							audio.Play();
						}
					}
				}
			} else {
				// Reached whenever the target is null, including a target destroyed mid-flight.
				if(flyingtime < 3){
					findTargets();
				} else {
					findWayHome();
				}
			}
		}
	}
	
	public void  findTargets (){
		Vector3 center = rigidbody.position;
		center.y = 0.5f;
		Collider[] hitColliders = Physics.OverlapSphere(center, 60, targetMask.value);
		if(hitColliders.Length > 0){
			// Example: 5 hits and fighter number 2 gives 2 < 4, so the index is drawn from 2 to 4.
			if(myFighterNum < (hitColliders.Length-1)){
				myTarget = hitColliders[Random.Range(myFighterNum, hitColliders.Length)].transform;
			} else {
				myTarget = hitColliders[Random.Range(0, hitColliders.Length)].transform;
			}
			canShoot = true;
			haveHadTarget = true;
		}
	}
	
	public void  findWayHome (){
		if(!goingHome){
			GameObject[] launchPads = GameObject.FindGameObjectsWithTag("fighterLaunch");
			if(launchPads.Length > 0){
				// A fighter number past the launch pads falls back to the full range, as in
				// findTargets; goingHome then stops the shooting while it turns toward the pad.
				myTarget = launchPads[Random.Range(myFighterNum < launchPads.Length ? myFighterNum : 0,launchPads.Length)].transform;
				if(myTarget){ goingHome = true; }
			}
		}
	}
	
	/// <summary>
	/// Any contact ends the fighter, whatever it hits.
	/// </summary>
	public void  OnCollisionEnter ( Collision collision  ){
		if(myExplosion){
			Instantiate(myExplosion, transform.position, Quaternion.identity);
		}
		Destroy(gameObject);
	}
	
	public void  Main (){
	}
}
