/*
 * Serializable data holder pairing a float seglen with a Material.
 */
using UnityEngine;

[System.Serializable]
public class roadBits {
	public float seglen;
	public Material mat;
	
	public roadBits(){}
}
