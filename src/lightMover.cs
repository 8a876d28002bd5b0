/*
 * Runs a repeating light cycle in which the light brightens and the x component of its transform's
 * rotation creeps up. After a long stretch the light fades out, and a coroutine waits, rewinds the
 * rotation and the timer, and starts the cycle over. canGo gates FixedUpdate so that only one
 * reset runs at a time.
 */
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
    if (!this.canGo)
      return;
    this.myTimeCounter += Time.deltaTime;
    // During the first 20 seconds the light brightens quickly toward 0.6 and tilts faster.
    if (this.myTimeCounter < 20)
    {
      if (this.myLight.intensity < 0.6f)
        this.myLight.intensity = this.myLight.intensity + Time.deltaTime * 0.01f;
      Quaternion localRotation = this.transform.localRotation;
      localRotation.x += Time.deltaTime * 0.008f;
      this.transform.localRotation = localRotation;
    }
    else if (this.myTimeCounter > 10 && this.myTimeCounter < 275)
    {
      // From 20 up to 275 seconds the light brightens more slowly toward 1.3. Between 275 and 750
      // seconds none of the branches change anything.
      if (this.myLight.intensity < 1.3f)
        this.myLight.intensity = this.myLight.intensity + Time.deltaTime * 0.005f;
      Quaternion localRotation = this.transform.localRotation;
      localRotation.x += Time.deltaTime * 0.002f;
      this.transform.localRotation = localRotation;
    }
    else
    {
      // Past 750 seconds the light fades while it keeps tilting. Once intensity reaches zero,
      // updates stop and doReset is started.
      if (this.myTimeCounter > 750 && this.transform.localRotation.x > 10)
      {
        if (this.myLight.intensity > 0.6f)
          this.myLight.intensity = this.myLight.intensity - Time.deltaTime * 0.005f;
        Quaternion localRotation = this.transform.localRotation;
        localRotation.x += Time.deltaTime * 0.002f;
        this.transform.localRotation = localRotation;
        return;
      }
      if (this.myTimeCounter > 750 && this.transform.localRotation.x < 10)
      {
        if (this.myLight.intensity > 0)
        {
          this.myLight.intensity = this.myLight.intensity - Time.deltaTime * 0.01f;
          Quaternion localRotation = this.transform.localRotation;
          localRotation.x += Time.deltaTime * 0.008f;
          this.transform.localRotation = localRotation;
        }
        else
        {
          // Clearing canGo first keeps later FixedUpdate calls from starting another reset during
          // the 2-second wait.
          this.canGo = false;
          this.StartCoroutine_Auto(this.doReset());
        }
      }
    }
  }

  public IEnumerator doReset ()
  {
    yield return new WaitForSeconds(2f);
    Quaternion wantedRotation = this.transform.localRotation;
    wantedRotation.x = 0.0f;
    this.transform.localRotation = wantedRotation;
    this.myTimeCounter = 0.0f;
    this.canGo = true;
  }

  public void Main ()
  {
  }
}
