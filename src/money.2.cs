/*
 * Serializable data holder with no behavior: position, int amount, float fader and a trail
 * Transform.
 */
using UnityEngine;

[System.Serializable]
public class money {
	public Vector3 pos;
	public int amount;
	public float fader;
	
	public Transform trail;
	
	public money(){}
}
