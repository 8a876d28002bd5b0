/*
 * Attaches the tagged POV camera to this object when its root becomes the selected item, then
 * raises the camera 5 units.
 */
using System;
using UnityEngine;

[System.Serializable]
public class pov_camera : MonoBehaviour
{
  public Transform povCamera;
  public GameLogic GameLogic;

  public void Start ()
  {
    if (!GameObject.Find("_GameLogic"))
      return;
    this.GameLogic = (GameLogic) GameObject.Find("_GameLogic").GetComponent("GameLogic");
    this.povCamera = GameObject.FindWithTag("pov_camera").transform;
  }

  public void Update ()
  {
    // The parent check makes the 5-unit raise happen once per attach rather than every frame.
    if (!this.povCamera || !(this.GameLogic.mySelectedItem == this.transform.root) || !(this.povCamera.parent != this.transform))
      return;
    this.povCamera.parent = this.transform;
    Vector3 localPosition = this.povCamera.localPosition;
    localPosition.y += 5f;
    this.povCamera.localPosition = localPosition;
  }

  public void Main ()
  {
  }
}
