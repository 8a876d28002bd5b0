/*
 * Moves an object toward each waypoint in turn along a normalized direction recomputed at each
 * waypoint. It destroys the object after the last waypoint or on game over.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class EnemyMoveLogic_Old : MonoBehaviour
{
	public GameLogic GameLogic;
	public float mySpeed = 5;
	private Vector3 relativePos;
	private int currentWP = 0;

	// Use this for initialization
	public void Start()
	{
		GameLogic = (GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
		currentWP = 0;
		// The direction is taken from the current position and stays fixed until the next waypoint
		// is reached.
		relativePos = (Vector3)RuntimeServices.InvokeBinaryOperator("op_Subtraction", GameLogic.wayPoints[currentWP], transform.position);
		relativePos.Normalize();
	}

	// Update is called once per frame
	public void Update()
	{
		if (!(GameLogic.gameOver))
		{
			if (transform)
			{
				// A waypoint counts as reached within 1 unit. While moving, height is pinned at
				// 0.2.
				if (Vector3.Distance((transform).position, ((Vector3)(GameLogic.wayPoints[currentWP]))) > 1)
				{
					transform.Translate(relativePos * Time.deltaTime * mySpeed);
					Vector3 position = transform.position;
					position.y = 0.2f;
					transform.position = position;
				}
				else if (currentWP < checked(GameLogic.wayPoints.Count - 1))
				{
					currentWP = checked(currentWP + 1);
					// The new direction starts from wherever the object stopped, up to 1 unit
					// short of the previous waypoint.
					relativePos = (Vector3)RuntimeServices.InvokeBinaryOperator("op_Subtraction", GameLogic.wayPoints[currentWP], transform.position);
					relativePos.Normalize();
				}
				else
				{
					// Reaching the final waypoint removes the object.
					UnityEngine.Object.Destroy(gameObject);
				}
			}
		}
		else
		{
			KillMe();
		}
	}
	
	public void KillMe()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
}
