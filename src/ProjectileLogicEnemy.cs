/*
 * Moves an enemy shot straight along its local forward axis every frame. It is destroyed after
 * myLifeSpan seconds or when it hits a tower, and at the defaults of 10 units per second for 3
 * seconds it covers about 30 units. A tower hit lights impactLight and applies myDamage. Other
 * collisions leave the shot flying.
 */
using System;
using UnityEngine;

[Serializable]
public class ProjectileLogicEnemy : MonoBehaviour
{
	public Vector3 myTarget;
	public float mySpeed;
	public float myDamage;
	public float myLifeSpan;
	private float myLife;
	public GameObject impactLight;

	public ProjectileLogicEnemy()
	{
		this.mySpeed = 10f;
		this.myDamage = 0f;
		this.myLifeSpan = 3f;
		this.myLife = 0f;
	}

	public void Update()
	{
		if (this.myLife < this.myLifeSpan)
		{
			this.transform.Translate(Vector3.forward * Time.deltaTime * this.mySpeed);
			this.myLife += Time.deltaTime;
			return;
		}
		UnityEngine.Object.Destroy(this.gameObject);
	}

	public void OnCollisionEnter(Collision collision)
	{
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(collision.gameObject.tag, "tower"))
		{
			if (impactLight)
				impactLight.active = true;
			// If the tower has no TowerLogic, the damage is skipped but the shot is still
			// destroyed.
			object obj = UnityScript.Lang.UnityRuntimeServices.Invoke(collision.gameObject, "GetComponent", new object[] { "TowerLogic" }, typeof(MonoBehaviour));
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(obj))
				UnityScript.Lang.UnityRuntimeServices.Invoke(obj, "ApplyDamage", new object[] { this.myDamage }, typeof(MonoBehaviour));
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}

	public void Main()
	{
	}
}
