/*
 * Moves a money pickup toward the CPU object while it faces the board marker, and removes it once
 * it is within 3 units. Start finds those references through _GameLogic. Without a CPU,
 * FixedUpdate destroys the pickup at once.
 */
using System;
using UnityEngine;

[Serializable]
public class Money : MonoBehaviour
{
	public Transform cpu;
	public GameLogic GameLogic;
	public float smoothTime;
	public ParticleEmitter myTrail;
	public Transform board;
	private float yVelocity;

	public Money()
	{
		this.smoothTime = 0.3f;
		this.yVelocity = 0f;
	}

	public void Start()
	{
		if (GameManager.opt_visualfx && GameManager.instance.fps < GameManager.fps_threshold)
		{
			myTrail.emit = false;
		}

		if (GameObject.Find("_GameLogic"))
		{
			this.GameLogic = (GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
			cpu = GameObject.Find("CPU(Clone)").transform;
			board = GameObject.Find("lookat").transform;
		}
	}

	public void FixedUpdate()
	{
		if (cpu)
		{
			this.transform.LookAt(board, Vector3.up);
			// Each step closes deltaTime * 2 / gameTimeMultiplyer of the remaining gap. With a
			// multiplier of 1 and a 0.02 s step that is 4%.
			this.transform.position = Vector3.Lerp(this.transform.position, cpu.position, Time.deltaTime * (2 / this.GameLogic.gameTimeMultiplyer));
			Vector3 position = this.transform.position;
			position.y = 2f;
			this.transform.position = position;
			if (Vector3.Distance(this.transform.position, cpu.position) < 3f)
			{
				// Detaching the children first keeps the trail particles from being destroyed
				// along with the pickup.
				this.transform.DetachChildren();
				myTrail.emit = false;
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}
		else
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}
	}

	public void Main()
	{
	}
}
