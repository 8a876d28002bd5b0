/*
 * Moves the follower that an enemy chases along GameLogic's waypoint list at constant speed, then
 * removes it five seconds after the last waypoint.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class EnemyMoveLogic : MonoBehaviour
{
	public GameLogic GameLogic;
	public float mySpeed = 5;
	public Transform myFollower;
	private Vector3 relativePos;
	public int currentWP = 0;

	// Use this for initialization
	public IEnumerator Start()
	{
		this.GameLogic = (GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
		currentWP = 0;

		// With fewer than two waypoints the walk is skipped. currentWP holds the index of the
		// segment being walked.
		for (int i = 0; i < checked(GameLogic.wayPoints.Count - 1); i = checked(i + 1))
		{
			currentWP = i;
			float segmentLength = Vector3.Distance((Vector3)GameLogic.wayPoints[i], (Vector3)GameLogic.wayPoints[checked(i + 1)]);
			// Dividing the step by the segment length keeps world speed at mySpeed whatever the
			// segment length. At speed 5 on a 10-unit segment, progress advances by 0.5 per
			// second.
			for (float progress = 0; progress < 1; progress += mySpeed * Time.deltaTime / segmentLength)
			{
				transform.position = Vector3.Lerp((Vector3)GameLogic.wayPoints[i], (Vector3)GameLogic.wayPoints[checked(i + 1)], progress);
				yield return null;
			}
		}
		yield return new WaitForSeconds(5);
		Destroy(gameObject);
	}
	
	public void KillMe()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
}
