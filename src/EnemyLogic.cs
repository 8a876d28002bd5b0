/*
 * Drives one enemy unit that chases a separate follower object created by EnemySpawnLogic. Each
 * physics step it steers its rigidbody toward that follower, and a turret or the body fires at the
 * nearest tower in range. Start scales health once by the multiplier the spawner assigns right
 * after instantiation; the two damage methods then lower it, award money, credit kills and remove
 * both the enemy and its follower. OnGUI draws a health bar whose image and opacity come from the
 * bucket worked out on damage. Game over, losing the follower or touching a CPU trigger also
 * removes the unit.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class EnemyLogic : MonoBehaviour
{
	public string _name = String.Empty;
	public string _desc = String.Empty;
	public int _radius = 8;
	public float _rate = 3;
	public int enemyNum = 0;
	public GameLogic GameLogic;
	public int myStartHealth = 15;
	public int myHealth = 15;
	public Transform target;
	public Transform myParticleTrail;
	public Transform myExplosion;
	public AudioClip myExplosionSound;
	public float myHealthMultiplier = 0;
	public Transform myTurret;
	public Transform myTarget;
	public Transform myShootFrom;
	public Transform myProjectile;
	public Transform mzBlast;
	public LayerMask targetMask = -1;
	/// <summary>
	/// Set on the first lethal hit. Destroy is deferred to the end of the frame, so without this
	/// flag further hits in the same frame would award money and kills again.
	/// </summary>
	private bool iamDead = false;
	private float mySpeed;
	private float shootCounter = 0;
	private Vector3 myScreenPos;
	public GameObject mySelection;
	public Texture2D[] myHealthImages;
	/// <summary>
	/// Health bucket from 0 to 9, used as the index into myHealthImages; ApplyDamage shows how it
	/// is derived.
	/// </summary>
	public int myHealthValue = 0;
	private float myHealthAlpha = 0;
	private int col_num = 0;
	private bool col_ignore = false;
	private EnemyMoveLogic myMoveLogic;
	public int myCurrentWP = 0;
	private int killWPnum = 6;
	public float myDist = 0;
	public Transform myMoney;
	public voiceOvers gameVO;

	// Use this for initialization
	public void Start()
	{
		if (GameObject.Find("_GameLogic"))
		{
			GameLogic = (GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
			gameVO = (voiceOvers)GameObject.Find("_VoiceOver").GetComponent("voiceOvers");
			// target must already be assigned, which the spawner does on the instantiation frame.
			// Speed is 95% of the follower's, so at base speed the unit slowly falls behind; the
			// distance bands in FixedUpdate make up the gap.
			myMoveLogic = (EnemyMoveLogic)target.GetComponent("EnemyMoveLogic");
			myHealth = checked((int)(myHealth * myHealthMultiplier));
			myStartHealth = myHealth;
			mySpeed = myMoveLogic.mySpeed * 0.95f;
			myCurrentWP = myMoveLogic.currentWP;
			transform.LookAt(target);
			myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
			// At full health this is Round(1 * 10) - 1 = 9, the last health image.
			myHealthValue = checked((int)(Mathf.Round(UnityBuiltins.parseFloat(myHealth) / UnityBuiltins.parseFloat(myStartHealth) * 10) - 1));
			mySelection.active = false;
		}
	}
	
	public void OnGUI()
	{
		if (!(GameManager.wanttoquit))
		{
			GUI.depth = -4;
			Color color = GUI.color;
			color.a = myHealthAlpha;
			GUI.color = color;
			// GUI space has y pointing down while WorldToScreenPoint has y pointing up, hence
			// Screen.height minus y. The bar is 16 by 4 pixels, centred horizontally on the unit.
			Rect position = new Rect(myScreenPos.x - 8, Screen.height - myScreenPos.y - 4, 16, 4);
			GUI.DrawTexture(position, myHealthImages[RuntimeServices.NormalizeArrayIndex(myHealthImages, myHealthValue)]);
		}
	}

	public void FixedUpdate()
	{
		if (!(GameLogic.gameOver))
		{
			if (myHealth > 0)
			{
				if (transform == GameLogic.mySelectedItem)
				{
					mySelection.active = true;
				}
				else
				{
					mySelection.active = false;
				}
				// Opacity rises as health falls: bucket 9 gives 0.3, bucket 4 gives 0.8 and bucket
				// 0 gives 1.2.
				myHealthAlpha = (10 - UnityBuiltins.parseFloat(myHealthValue)) * 0.1f + 0.2f;
				myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
				if (target)
				{
					if (myTurret)
					{
						if (activeTarget())
						{
							Vector3 direction = (myTarget.position - (myTurret).transform.position);
							// The turret eases toward the target at four times the frame time per
							// step instead of snapping to it.
							Quaternion lookRotation = Quaternion.LookRotation(direction);
							(myTurret).transform.rotation = Quaternion.Lerp((myTurret).transform.rotation, lookRotation, Time.deltaTime * 4);
							
							// canShoot is only evaluated while a target is in range, so the reload
							// timer only advances during those steps.
							if (canShoot())
							{
								object projectile = UnityEngine.Object.Instantiate(myProjectile, myShootFrom.position, myShootFrom.rotation);
								RuntimeServices.SetProperty(projectile, "name", "Enemy Projectile");
								// Stops the new projectile from colliding with the unit that fired
								// it.
								Physics.IgnoreCollision((Collider)RuntimeServices.Coerce(RuntimeServices.GetProperty(projectile, "collider"), typeof(Collider)), gameObject.collider);
								if (mzBlast)
								{
									UnityEngine.Object.Instantiate(mzBlast, myShootFrom.position, myTurret.transform.rotation);
								}
							}
						}
					}
					else if (((_name == "Enemy Mech") && activeTarget() && canShoot()))
					{
						// Units without a turret fire only when named "Enemy Mech". A missileEnemy
						// prefab is also handed the current target to home on.
						object missile = UnityEngine.Object.Instantiate(myProjectile, myShootFrom.position, myShootFrom.rotation);
						if ((((myProjectile).transform).name == "missileEnemy"))
						{
							RuntimeServices.SetProperty(RuntimeServices.Invoke(missile, "GetComponent", new object[]{"MissileLogicEnemy"}), "myTarget", myTarget);
							RuntimeServices.SetProperty(missile, "name", "Enemy Missle");
							Physics.IgnoreCollision((Collider)RuntimeServices.Coerce(RuntimeServices.GetProperty(missile, "collider"), typeof(Collider)), gameObject.collider);
						}
						if (mzBlast)
						{
							UnityEngine.Object.Instantiate(mzBlast, myShootFrom.position, (myShootFrom).transform.rotation);
						}
					}
					float speed = mySpeed;
					// Speed depends on distance to the follower: under 2 units it is a quarter,
					// from 2 to 4 it is base, over 4 it is doubled. Over 20 the follower reference
					// is cleared, which sends later steps into the branch that explodes the unit.
					// With follower speed 5, base is 4.75, so at distance 6 the unit moves at 9.5
					// and closes in.
					myDist = (Vector3.Distance(transform.position, target.position));
					if (myDist < 2f)
					{
						speed = mySpeed * 0.25f;
					}
					else if (myDist > 20f)
					{
						target = null;
					}
					else if (myDist > 4f)
					{
						speed = mySpeed * 2;
					}
					transform.LookAt(target);
					Quaternion flatRotation = transform.rotation;
					flatRotation.x = 0;
					transform.rotation = (flatRotation);
					(gameObject).rigidbody.velocity = (transform.forward * speed);
					Vector3 bodyPosition = (gameObject).rigidbody.position;
					// Height is pinned every step so the body stays on the ground plane whatever
					// the physics does.
					bodyPosition.y = 0.1f;
					(gameObject).rigidbody.position = (bodyPosition);
				}
				else
				{
					// Losing the follower, including when it finishes its path and destroys
					// itself, ends the unit with an explosion.
					UnityEngine.Object.Instantiate(myExplosion, transform.position, Quaternion.identity);
					Destroy(gameObject);
				}
			}
		}
		else if (!(GameManager.wanttoquit))
		{
			// On game over each surviving unit explodes and takes its follower with it, unless the
			// game is quitting.
			UnityEngine.Object.Instantiate(myExplosion, transform.position, Quaternion.identity);
			if (target)
			{
				myMoveLogic.KillMe();
			}
			Destroy(gameObject);
		}
	}
	
	public void ApplyDamage(int damage, TowerLogic from)
	{
		if (!(iamDead))
		{
			// ApplyDamageFromFighter shares this flow; only this method credits a tower.
			myHealth = checked(myHealth - damage);
			if (!(myHealth > 0))
			{
				iamDead = true;
				UnityEngine.Object.Instantiate(myExplosion, transform.position, Quaternion.identity);
				GameLogic.enemiesDestroyed = checked(GameLogic.enemiesDestroyed + 1);
				// Each kill pays the current wave number, which sendMonies also shows as floating
				// text.
				GameLogic.money = checked(GameLogic.money + GameLogic.waveNum);
				sendMonies();
				if (from)
				{
					(from)._kills = checked((from)._kills + 1);
				}
				if (target)
				{
					UnityRuntimeServices.Invoke(target.gameObject.GetComponent("EnemyMoveLogic"), "KillMe", new object[0], typeof(MonoBehaviour));
				}
				Destroy(gameObject);
			}
			else
			{
				// For 7 of 15 health, 7 / 15 * 10 = 4.67 rounds to 5, minus 1 gives 4. For 1 of
				// 15, 0.67 rounds to 1, minus 1 gives 0. Any result below 1 is forced to 0.
				myHealthValue = checked((int)(Mathf.Round(UnityBuiltins.parseFloat(myHealth) / UnityBuiltins.parseFloat(myStartHealth) * 10) - 1));
				if (myHealthValue < 1)
				{
					myHealthValue = 0;
				}
			}
		}
	}
	
	public void ApplyDamageFromFighter(int damage)
	{
		// Same as ApplyDamage, except no tower's kill counter is credited.
		if (!(iamDead))
		{
			myHealth = checked(myHealth - damage);
			if (!(myHealth > 0))
			{
				iamDead = true;
				UnityEngine.Object.Instantiate(myExplosion, transform.position, Quaternion.identity);
				GameLogic.enemiesDestroyed = checked(GameLogic.enemiesDestroyed + 1);
				GameLogic.money = checked(GameLogic.money + GameLogic.waveNum);
				sendMonies();
				if (target)
				{
					UnityRuntimeServices.Invoke(target.gameObject.GetComponent("EnemyMoveLogic"), "KillMe", new object[0], typeof(MonoBehaviour));
				}
				Destroy(gameObject);
			}
			else
			{
				myHealthValue = checked((int)(Mathf.Round(UnityBuiltins.parseFloat(myHealth) / UnityBuiltins.parseFloat(myStartHealth) * 10) - 1));
				if (myHealthValue < 1)
				{
					myHealthValue = 0;
				}
			}
		}
	}
	
	public void sendMonies()
	{
		// Spawns the money popup at the unit; its TextMesh shows "$" plus the wave number, for
		// example "$7" in wave 7.
		object money = UnityEngine.Object.Instantiate(myMoney, transform.position, Quaternion.identity);
		RuntimeServices.SetProperty(RuntimeServices.Invoke(RuntimeServices.GetProperty(money, "gameObject"), "GetComponent", new object[]{typeof(TextMesh)}), "text", RuntimeServices.op_Addition("$", GameLogic.waveNum.ToString()));
	}

	public bool canShoot()
	{
		// Adds frame time until the total reaches _rate, then resets and reports one shot. With
		// _rate 3, a shot comes about every 3 seconds of calls.
		if (shootCounter < _rate)
		{
			shootCounter += Time.deltaTime;
			return false;
		}
		else
		{
			shootCounter = 0;
			return true;
		}
	}
	
	public bool activeTarget()
	{
		// A held target is kept while it stays within _radius of the turret, or of the body when
		// there is no turret. Once out of range it is cleared and this call returns false, so the
		// search for a new target waits until the next call.
		if (myTarget)
		{
			if (myTurret)
			{
				if ((Vector3.Distance(myTarget.position, ((myTurret).transform.position)) < _radius))
				{
					return true;
				}
			}
			else if ((Vector3.Distance(myTarget.position, (transform.position)) < _radius))
			{
				return true;
			}
			myTarget = null;
			return false;
		}
		float closestDist = 9999;
		Transform closest = null;
		// Searches around the body on the targetMask layers and picks the nearest collider tagged
		// "tower"; 9999 is larger than any distance within _radius.
		Collider[] colliders = Physics.OverlapSphere((transform.position), _radius, targetMask.value);
		float dist;
		for (int i = 0; i < colliders.Length; i = checked(i + 1))
		{
			if ((colliders[i].transform.tag == "tower"))
			{
				dist = (Vector3.Distance(colliders[i].transform.position, (transform.position)));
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
		return false;
	}
	
	public void OnTriggerEnter(Collider other)
	{
		// Touching an object whose name contains "CPU" counts as a breach. The tenth and later
		// breaches play the game-over voice, earlier ones a danger warning. The follower is not
		// destroyed here.
		if (((((other.transform).name).IndexOf("CPU") > -1)))
		{
			GameLogic.enemiesSucceded = checked(GameLogic.enemiesSucceded + 1);
			if (GameLogic.enemiesSucceded < 10)
			{
				gameVO.playVO("danger");
			}
			else
			{
				gameVO.playVO("gameover");
			}
			Destroy(gameObject);
		}
	}
}
