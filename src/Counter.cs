/*
 * Spawns a short-lived marker that lies flat at height 1, grows in x and y each physics step, and
 * removes itself along with its trail once large enough. Start places and orients it and turns the
 * trail on, while FixedUpdate handles growth and teardown.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Counter : MonoBehaviour
{
  public ParticleEmitter myTrail;
  private Transform board;

  public void Start ()
  {
    this.board = GameObject.Find("lookat").transform;
    Vector3 position = this.transform.position;
    position.y = 1f;
    this.transform.position = position;
    this.transform.LookAt(this.board, Vector3.up);
    Vector3 localRotation1 = this.transform.localEulerAngles;
    // The Euler angles are set after LookAt, giving a plain 90 degree tilt about x.
    localRotation1.x = 90;
    this.transform.localEulerAngles = localRotation1;
    Vector3 localRotation2 = this.transform.localEulerAngles;
    localRotation2.y = 0.0f;
    this.transform.localEulerAngles = localRotation2;
    Vector3 localRotation3 = this.transform.localEulerAngles;
    localRotation3.z = 0.0f;
    this.transform.localEulerAngles = localRotation3;
    this.myTrail.emit = true;
  }

  public void FixedUpdate ()
  {
    Vector3 localScale1 = this.transform.localScale;
    // Scale grows by 2 per second on x and y, so from a scale of 1 the x value passes 3 just after
    // one second.
    localScale1.x += Time.deltaTime * 2f;
    this.transform.localScale = localScale1;
    Vector3 localScale2 = this.transform.localScale;
    localScale2.y += Time.deltaTime * 2f;
    this.transform.localScale = localScale2;
    if (this.transform.localScale.x <= 3)
      return;
    // Children are detached first so that Destroy does not remove them along with this object.
    this.transform.DetachChildren();
    this.myTrail.emit = false;
    UnityEngine.Object.Destroy(this.gameObject);
  }

  public void Main ()
  {
  }
}
