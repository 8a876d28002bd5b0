using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class lightMover : MonoBehaviour
{
  public Light myLight;
  public float myTimeCounter;
  public bool canGo;

  public lightMover ()
  {
    this.myTimeCounter = 0.0f;
    this.canGo = true;
  }

  public void Start ()
  {
    this.myLight.intensity = 0.0f;
  }

  public void FixedUpdate ()
  {
    lightMover lightMover1 = this;
    if (!this.canGo)
      return;
    this.myTimeCounter += Time.deltaTime;
    // Below 20 s: quick rise. From 20 to 275 s: slow rise up to intensity 1.3. From 275 to 750 s:
    // nothing changes.
    if ((double) this.myTimeCounter < 20.0)
    {
      if ((double) this.myLight.intensity < 0.600000023841858)
        this.myLight.intensity = this.myLight.intensity + Time.deltaTime * 0.01f;
      // Writes the quaternion x component directly, not an angle in degrees.
      float newX = this.transform.localRotation.x + Time.deltaTime * 0.008f;
      Quaternion localRotation = this.transform.localRotation;
      localRotation.x = newX;
      this.transform.localRotation = localRotation;
    }
    else if ((double) this.myTimeCounter > 10.0 && (double) this.myTimeCounter < 275.0)
    {
      if ((double) this.myLight.intensity < 1.29999995231628)
        this.myLight.intensity = this.myLight.intensity + Time.deltaTime * 0.005f;
      float newX = this.transform.localRotation.x + Time.deltaTime * 0.002f;
      Quaternion localRotation = this.transform.localRotation;
      localRotation.x = newX;
      this.transform.localRotation = localRotation;
    }
    else
    {
      // Quaternion components stay in [-1, 1] once normalized, so the comparison with 10 is always
      // false on a unit rotation.
      if ((double) this.myTimeCounter > 750.0 && (double) this.transform.localRotation.x > 10.0)
      {
        if ((double) this.myLight.intensity > 0.600000023841858)
          this.myLight.intensity = this.myLight.intensity - Time.deltaTime * 0.005f;
        float newX = this.transform.localRotation.x + Time.deltaTime * 0.002f;
        Quaternion localRotation = this.transform.localRotation;
        localRotation.x = newX;
        this.transform.localRotation = localRotation;
        return;
      }
      if ((double) this.myTimeCounter > 750.0 && (double) this.transform.localRotation.x < 10.0)
      {
        if ((double) this.myLight.intensity > 0.0)
        {
          this.myLight.intensity = this.myLight.intensity - Time.deltaTime * 0.01f;
          float newX = this.transform.localRotation.x + Time.deltaTime * 0.008f;
          Quaternion localRotation = this.transform.localRotation;
          localRotation.x = newX;
          this.transform.localRotation = localRotation;
        }
        else
        {
          // canGo stops further ticks so that the coroutine is started only once.
          this.canGo = false;
          this.StartCoroutine_Auto(lightMover1.doReset());
        }
      }
    }
  }

  public IEnumerator doReset ()
  {
    yield return new WaitForSeconds(2f);
    float rotationAmount = 0.0f;
    Quaternion wantedRotation = this.transform.localRotation;
    wantedRotation.x = rotationAmount;
    this.transform.localRotation = wantedRotation;
    this.myTimeCounter = 0.0f;
    this.canGo = true;
  }

  public void Main ()
  {
  }
}
