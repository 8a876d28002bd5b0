/*
 * Drives an enemy missile that flies at a constant speed in a horizontal plane, steers toward a
 * tower, and removes itself when it expires or hits something. Start sets the launch velocity.
 * FixedUpdate turns the missile toward myTarget, or asks obtainNewTarget for the nearest tower
 * when there is none. Expiry and hits on a tower, ground or road all go to waitForParticles, which
 * removes physics and hides the missile but keeps the object until its exhaust particles are gone.
 */
using System;
using UnityEngine;

[Serializable]
public class MissileLogicEnemy : MonoBehaviour
{
	public Transform myTarget;
	public float mySpeed;
	public float myDamage;
	public float myLifeSpan;
	private float myLife;
	public float myRadius;
	public LayerMask myLayerMask;

	public Transform myExplosion;

	private Vector3 targetVector;
	private float targetX;
	private float targetZ;

	public ParticleEmitter myExhaust;

	public MissileLogicEnemy()
	{
		this.mySpeed = 10f;
		this.myDamage = 0f;
		this.myLifeSpan = 3f;
		this.myLife = 0f;
		this.myRadius = 0f;
	}

	public void Start()
	{
		// The emitter set here is the one whose particle count waitForParticles later waits on.
		if (GameManager.opt_visualfx)
		{
			this.myExhaust.emit = true;
		}
		else
		{
			this.myExhaust.emit = false;
		}

		this.rigidbody.velocity = this.transform.forward * this.mySpeed;
		// Every collider tagged map_element when Start runs is passed through, so scenery does not
		// end the flight.
		GameObject[] mapElements = GameObject.FindGameObjectsWithTag("map_element");
		for (int i = 0; i < mapElements.Length; i++)
		{
			if (mapElements[i].collider)
				Physics.IgnoreCollision(mapElements[i].collider, this.collider);
		}
	}

	public void FixedUpdate()
	{
		Quaternion lookRotation = default(Quaternion);
		// Skipped once waitForParticles has hidden the missile (its rigidbody goes only at the end
		// of the frame), so expiry handling is not repeated.
		if (this.rigidbody && this.renderer.enabled)
			if (this.myLife < this.myLifeSpan)
			{
				if (myTarget)
				{
					lookRotation = Quaternion.LookRotation(myTarget.position - this.transform.position);
				}
				else
				{
					// With no tower within myRadius, the heading is kept; when a new target is
					// found, lookRotation stays default for this step.
					if (!obtainNewTarget())
					{
						lookRotation = Quaternion.LookRotation(this.transform.forward);
					}
				}
				// The blend factor is deltaTime * mySpeed * 0.25. At mySpeed 10 and a 0.02 s step
				// it is 0.05, so each step closes 5% of the remaining angle, and faster missiles
				// also turn faster.
				this.transform.rotation = Quaternion.Lerp(this.transform.rotation, lookRotation, Time.deltaTime * this.mySpeed * 0.25f);

				this.rigidbody.velocity = this.transform.forward * this.mySpeed;

				// Height is pinned to 0.8 even when steering pitches the nose toward a higher or
				// lower target.
				Vector3 position = this.rigidbody.position;
				position.y = 0.8f;
				this.rigidbody.position = position;

				this.myLife += Time.deltaTime;
			}
			else
			{
				// Without visual effects the expired missile is destroyed without an explosion.
				if (GameManager.opt_visualfx)
				{
					UnityEngine.Object.Instantiate(this.myExplosion, this.transform.position, Quaternion.identity);
					this.myExhaust.emit = false;
					StartCoroutine(waitForParticles());
				}
				else
					StartCoroutine(waitForParticles());
			}
	}

	/// <summary>
	/// A tower hit applies damage without spawning myExplosion. Ground and road hits spawn it
	/// whatever the visual effects option. Other tags are ignored.
	/// </summary>
	public void OnCollisionEnter(Collision collision)
	{
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(collision.gameObject.tag, "tower"))
		{
			// TowerLogic and ApplyDamage are resolved by name at runtime, so a tower without that
			// component takes no damage but still ends the missile.
			object obj = UnityScript.Lang.UnityRuntimeServices.Invoke(collision.gameObject, "GetComponent", new object[] { "TowerLogic" }, typeof(MonoBehaviour));
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(obj))
				UnityScript.Lang.UnityRuntimeServices.Invoke(obj, "ApplyDamage", new object[] { this.myDamage }, typeof(MonoBehaviour));
			this.myExhaust.emit = false;
			StartCoroutine(waitForParticles());
		}
		else
		{
			if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(collision.gameObject.tag, "ground")
				|| Boo.Lang.Runtime.RuntimeServices.EqualityOperator(collision.gameObject.tag, "road"))
			{
				UnityEngine.Object.Instantiate(myExplosion, this.transform.position, Quaternion.identity);
				this.myExhaust.emit = false;
				StartCoroutine(waitForParticles());
			}
		}
	}

	/// <summary>
	/// Stores the closest tower-tagged collider inside myRadius in myTarget and returns whether one
	/// was found. Ties keep the first one seen because the comparison is strict.
	/// </summary>
	public bool obtainNewTarget()
	{
		float closestDist = 9999f;
		Transform closest = null;
		Collider[] colliders = Physics.OverlapSphere(this.transform.position, myRadius);
		float dist;
		for (int i = 0; i < colliders.Length; i++)
		{
			if (colliders[i].transform.tag == "tower")
			{
				dist = Vector3.Distance(colliders[i].transform.position, this.transform.position);
				if (dist < closestDist)
				{
					closestDist = dist;
					closest = colliders[i].transform;
				}
			}
		}
		if (closest)
		{
			myTarget = closest;
			return true;
		}
		else
			return false;
	}

	/// <summary>
	/// Collider and rigidbody go first so nothing else collides with the missile. The object is
	/// destroyed only once the exhaust has no live particles, so the trail fades instead of
	/// vanishing.
	/// </summary>
	public System.Collections.IEnumerator waitForParticles()
	{
		UnityEngine.Object.Destroy(this.collider);
		UnityEngine.Object.Destroy(this.rigidbody);
		this.renderer.enabled = false;
		if (this.myExhaust)
		{
			while (this.myExhaust.particleCount > 0)
			{
				yield return null;
			}
		}
		UnityEngine.Object.Destroy(this.gameObject);
		yield return null;
	}

	public void Main()
	{
	}
}
