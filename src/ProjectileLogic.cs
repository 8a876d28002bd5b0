/*
 * A straight-flying shot keeps its spawn heading at height 0.6 for myLifeSpan seconds and then
 * disappears. GameManager options decide whether it passes through towers and map elements. On any
 * collision it spawns its explosion, damages the hit object's EnemyLogic when an owner is set, and
 * destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class ProjectileLogic : MonoBehaviour
{

	public Vector3 myTarget;
	public float mySpeed = 10;
	public float myDamage = 0;
	public float myLifeSpan = 3;
	private float myLife = 0;
	public TowerLogic myOwner;
	public Transform myExplosion;

	public void  Start (){
		if(GameManager.opt_passthrough_towers){
			GameObject[] gos = GameObject.FindGameObjectsWithTag("tower");
			foreach(var go in gos){
				Physics.IgnoreCollision(go.collider, collider);
			}
		}
		if(GameManager.opt_passthrough_map_elements){
			GameObject[] gos = GameObject.FindGameObjectsWithTag("map_element");
			for (int i = 0, maxLength = gos.Length; i < maxLength; i++)
			{
				if(gos[i].collider)
					Physics.IgnoreCollision(gos[i].collider, collider);
			}
		}
	}
	
	public void  FixedUpdate (){
		if(myLife < myLifeSpan){
			// Velocity is reapplied along forward every step, so physics contacts cannot bend or
			// slow the shot.
			rigidbody.velocity = transform.forward * mySpeed;
			Vector3 levelPos = rigidbody.position;
			levelPos.y = 0.6f;
			rigidbody.position = levelPos;
			myLife += Time.deltaTime;
		} else {
			Destroy(gameObject);
		}
	}
	
	public void  OnCollisionEnter ( Collision collision  ){
		if(myExplosion) Instantiate(myExplosion, transform.position, Quaternion.identity);
		EnemyLogic hitEnemy = (EnemyLogic)collision.gameObject.GetComponent("EnemyLogic");
		// Damage is truncated to an int, for example 7.9 deals 7.
		if(hitEnemy && myOwner) hitEnemy.ApplyDamage((int)myDamage, myOwner);
		Destroy(gameObject);
	}
	
	public void  Main (){
	}
}
