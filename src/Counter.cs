using System;
using UnityEngine;

[System.Serializable]
public class Counter : MonoBehaviour
{
  public ParticleEmitter myTrail;
  private Transform board;

  public void Start ()
  {
    // Requires an object named "lookat" in the scene.
    this.board = GameObject.Find("lookat").transform;
    float posZ = 1f;
    Vector3 position = this.transform.position;
    position.z = posZ;
    this.transform.position = position;
    this.transform.LookAt(this.board, Vector3.up);
    int rotX = 90;
    Quaternion localRotation1 = this.transform.localRotation;
    // Assigns raw quaternion components after LookAt, which replaces the LookAt result with a
    // non-unit rotation.
    localRotation1.x = (float) rotX;
    this.transform.localRotation = localRotation1;
    float rotY = 0.0f;
    Quaternion localRotation2 = this.transform.localRotation;
    localRotation2.y = rotY;
    this.transform.localRotation = localRotation2;
    float rotZ = 0.0f;
    Quaternion localRotation3 = this.transform.localRotation;
    localRotation3.z = rotZ;
    this.transform.localRotation = localRotation3;
    this.myTrail.emit = true;
  }

  public void FixedUpdate ()
  {
    float scaleX = this.transform.localScale.x + Time.deltaTime * 2f;
    Vector3 localScale1 = this.transform.localScale;
    localScale1.x = scaleX;
    this.transform.localScale = localScale1;
    float scaleY = this.transform.localScale.y + Time.deltaTime * 2f;
    Vector3 localScale2 = this.transform.localScale;
    localScale2.y = scaleY;
    this.transform.localScale = localScale2;
    // The scale grows by 2 per second from its start value; at a start of 1 it passes 3 after
    // about 1 s.
    if ((double) this.transform.localScale.x <= 3.0)
      return;
    // The children are detached before the object is destroyed, so they stay in the scene.
    this.transform.DetachChildren();
    this.myTrail.emit = false;
    UnityEngine.Object.Destroy((UnityEngine.Object) this.gameObject);
  }

  public void Main ()
  {
  }
}
