using System;
using UnityEngine;

[System.Serializable]
public class pov_camera : MonoBehaviour
{
  public Transform povCamera;
  public GameLogic GameLogic;

  public void Start ()
  {
    if (!(bool) GameObject.Find("_GameLogic"))
      return;
    this.GameLogic = (GameLogic) GameObject.Find("_GameLogic").GetComponent("GameLogic");
    this.povCamera = GameObject.FindWithTag("pov_camera").transform;
  }

  public void Update ()
  {
    // Runs only when the camera exists, this root is selected and the camera is not already
    // parented here, so the 5-unit lift is applied once per attach.
    if (!(bool) this.povCamera || !((UnityEngine.Object) this.GameLogic.mySelectedItem == (UnityEngine.Object) this.transform.root) || !((UnityEngine.Object) this.povCamera.parent != (UnityEngine.Object) this.transform))
      return;
    this.povCamera.parent = this.transform;
    float newY = this.povCamera.localPosition.y + 5f;
    Vector3 localPosition = this.povCamera.localPosition;
    localPosition.y = newY;
    this.povCamera.localPosition = localPosition;
  }

  public void Main ()
  {
  }
}
