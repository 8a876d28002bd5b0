/*
 * Spawns one wave's enemies from a single spawn point at a fixed interval, copying the wave
 * settings from GameLogic in Start. Each spawn first creates a follower that starts walking the
 * waypoint path. After a 1.2 second delay with a visual zap and sound, it creates the enemy, links
 * the two and passes on the armour multiplier. When the counter runs out, the spawner decrements
 * GameLogic's spawner count and destroys itself.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class EnemySpawnLogic : MonoBehaviour
{
	public GameLogic GameLogic;
	public GameObject enemyFollow;
	public GameObject[] enemyObjects;
	public GameObject[] enemyObjectsLow;
	public GameObject spawnZap;
	private GameObject itemToSpawn;
	private int enemyWave = 0;
	private Quaternion lookdir;
	private int enemyCounter = 10;
	private int waveNum = 0;
	private float armourMultiply = 0;
	private float nextEnemyCounter = 0;
	private float nextEnemyTime = 0;
	private int mySpawnNumber = 0;

	// Use this for initialization
	public void Start()
	{
		this.GameLogic = (GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
		spawnZap.active = false;
		enemyCounter = GameLogic.enemyCounter;
		waveNum = GameLogic.waveNum;
		armourMultiply = GameLogic.enemyArmourMultiplier;
		nextEnemyCounter = GameLogic.nextEnemyCounter;
		nextEnemyTime = GameLogic.nextEnemyTime;
		mySpawnNumber = GameLogic.numEnemySpawners;
		// Needs at least two waypoints to face along the first segment; otherwise enemies spawn
		// facing the default rotation.
		if (GameLogic.wayPoints.Count > 1)
		{
			lookdir = Quaternion.LookRotation((Vector3)RuntimeServices.InvokeBinaryOperator("op_Subtraction", GameLogic.wayPoints[1], GameLogic.wayPoints[0]));
		}
		else
		{
			lookdir = Quaternion.identity;
		}
		if (enemyCounter > 0)
		{
			// This spawn comes in addition to the enemyCounter spawns that FixedUpdate makes.
			StartCoroutine_Auto(SpawnEnemy());
		}
	}

	public void FixedUpdate()
	{
		if (!(GameLogic.gameOver))
		{
			if (enemyCounter > 0)
			{
				// Interval timer: once it drops below zero it reloads from nextEnemyTime, giving
				// one enemy per interval.
				nextEnemyCounter -= Time.deltaTime;
				if (nextEnemyCounter < 0)
				{
					enemyCounter = checked(enemyCounter - 1);
					nextEnemyCounter = nextEnemyTime;
					StartCoroutine_Auto(SpawnEnemy());
					// Only the spawner named "Spawn_" plus the wave number reports its remaining
					// count to GameLogic.
					if ((name == RuntimeServices.op_Addition("Spawn_", GameLogic.waveNum)))
					{
						GameLogic.enemyNumCountdown = enemyCounter;
					}
				}
			}
			else
			{
				GameLogic.numEnemySpawners = checked(GameLogic.numEnemySpawners - 1);
				Destroy(gameObject);
			}
		}
		else if (!(GameManager.wanttoquit))
		{
			Destroy(gameObject);
		}
	}
	
	public IEnumerator SpawnEnemy()
	{
		// Integer Range excludes 75, so roll is 0 to 74 plus the wave number. In wave 0 only
		// indices 0 and 1 can come up. Index 4 needs a roll above 150, possible from wave 77 on.
		// Both arrays need five entries.
		int roll = UnityEngine.Random.Range(0, 75);
		roll = checked(roll + waveNum);
		if (!(GameManager.opt_low_spec))
		{
			if (roll > 150)
			{
				itemToSpawn = enemyObjects[4];
			}
			else if (roll > 100)
			{
				itemToSpawn = enemyObjects[3];
			}
			else if (roll > 75)
			{
				itemToSpawn = enemyObjects[2];
			}
			else if (roll > 50)
			{
				itemToSpawn = enemyObjects[1];
			}
			else
			{
				itemToSpawn = enemyObjects[0];
			}
		}
		else if (roll > 150)
		{
			itemToSpawn = enemyObjectsLow[4];
		}
		else if (roll > 100)
		{
			itemToSpawn = enemyObjectsLow[3];
		}
		else if (roll > 75)
		{
			itemToSpawn = enemyObjectsLow[2];
		}
		else if (roll > 50)
		{
			itemToSpawn = enemyObjectsLow[1];
		}
		else
		{
			itemToSpawn = enemyObjectsLow[0];
		}
		GameObject spawnItem = itemToSpawn;
		object follow = UnityEngine.Object.Instantiate(enemyFollow, transform.position, Quaternion.identity);
		RuntimeServices.SetProperty(follow, "name", "EnemyFollow");
		object followlogic = UnityRuntimeServices.Invoke(follow, "GetComponent", new object[]{"EnemyMoveLogic"}, typeof(MonoBehaviour));
		// Follower speed grows by 0.05 per wave, capped at the wave-250 bonus of 12.5.
		if (waveNum < 251)
		{
			RuntimeServices.SetProperty(followlogic, "mySpeed", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetProperty(followlogic, "mySpeed"), (0.05f * waveNum)));
		}
		else
		{
			RuntimeServices.SetProperty(followlogic, "mySpeed", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetProperty(followlogic, "mySpeed"), (0.05f * 250)));
		}
		// The follower already walks during this delay, which gives it a head start over its
		// enemy.
		yield return new WaitForSeconds(1);
		spawnZap.active = true;
		if (GameManager.instance.can_sfx())
		{
			audio.Play();
		}
		yield return new WaitForSeconds(0.2f);
		// Enemies spawn facing along the first path segment and are named after the prefab plus
		// GameLogic.enemyNum.
		object enemy = UnityEngine.Object.Instantiate(spawnItem, transform.position, lookdir);
		RuntimeServices.SetProperty(enemy, "name", RuntimeServices.op_Addition(RuntimeServices.op_Addition(spawnItem.name, "-"), GameLogic.enemyNum));
		object enemylogic = UnityRuntimeServices.Invoke(enemy, "GetComponent", new object[]{"EnemyLogic"}, typeof(MonoBehaviour));
		// Links the pair: the enemy chases the follower and the follower records its enemy. The
		// multiplier is set before the enemy's Start runs, where it scales the enemy's health.
		RuntimeServices.SetProperty(enemylogic, "target", RuntimeServices.GetProperty(follow, "transform"));
		RuntimeServices.SetProperty(enemylogic, "myHealthMultiplier", armourMultiply);
		RuntimeServices.SetProperty(followlogic, "myFollower", RuntimeServices.GetProperty(enemy, "transform"));
		spawnZap.active = false;
	}
}
