/*
 * Computes a box enclosing every renderer in this object's hierarchy and turns it into camera
 * framing values stored in the static GameManager.camBounds and camCenter. makeBounds and
 * makeBoundsTitle use different formulas, but both seed the box and then widen it through the
 * recursive AddChildrenToBounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class boundsMaker : MonoBehaviour
{
  private Bounds totalBounds;

  public void makeBounds ()
  {
    // The box is seeded from this object's own renderer, or else from the first renderer found on
    // it or a descendant.
    if (this.renderer)
      this.totalBounds = this.renderer.bounds;
    else
      this.totalBounds = (Bounds) Boo.Lang.Runtime.RuntimeServices.GetProperty(this.GetComponentInChildren(typeof (Renderer)), "bounds");
    this.AddChildrenToBounds(this.transform);
    float ratio = 1f;
    if (this.totalBounds.size.x > this.totalBounds.size.z)
    {
      ratio = this.totalBounds.size.x / this.totalBounds.size.z;
      // Example: size x 40 and z 20 give ratio 2 and camBounds 20 - 4 = 16, while x 20 and z 40
      // take the else branch and give 20 + 10 = 30.
      GameManager.camBounds = this.totalBounds.size.x / 2f - ratio * 2f;
    }
    else
    {
      ratio = this.totalBounds.size.z / this.totalBounds.size.x;
      GameManager.camBounds = this.totalBounds.size.z / 2f + ratio * 5f;
    }
    GameManager.camCenter = this.totalBounds.center;
  }

  public void makeBoundsTitle ()
  {
    if (this.renderer)
      this.totalBounds = this.renderer.bounds;
    else
      this.totalBounds = (Bounds) Boo.Lang.Runtime.RuntimeServices.GetProperty(this.GetComponentInChildren(typeof (Renderer)), "bounds");
    this.AddChildrenToBounds(this.transform);
    // Half the larger horizontal extent, with z padded by 6 first: x 20 and z 40 give (40 + 6) / 2
    // = 23. Equal sizes take the z branch.
    if (this.totalBounds.size.x > this.totalBounds.size.z)
      GameManager.camBounds = this.totalBounds.size.x;
    else
      GameManager.camBounds = this.totalBounds.size.z + 6;
    GameManager.camBounds /= 2;
    GameManager.camCenter = this.totalBounds.center;
  }

  /// <summary>
  /// Walks the direct children of the given transform depth first, widening the box by the min and
  /// max corners of each child renderer's bounds. It is called with this object's own transform,
  /// whose renderer was already used as the seed.
  /// </summary>
  public void AddChildrenToBounds (Transform child)
  {
    IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(child);
    while (enumerator.MoveNext())
    {
      Transform current = (Transform) Boo.Lang.Runtime.RuntimeServices.Coerce(enumerator.Current, typeof (Transform));
      if (current.renderer)
      {
        this.totalBounds.Encapsulate(current.renderer.bounds.min);
        UnityScript.Lang.UnityRuntimeServices.Update(enumerator, current);
        this.totalBounds.Encapsulate(current.renderer.bounds.max);
        UnityScript.Lang.UnityRuntimeServices.Update(enumerator, current);
      }
      this.AddChildrenToBounds(current);
      UnityScript.Lang.UnityRuntimeServices.Update(enumerator, current);
    }
  }

  public void Main ()
  {
  }
}
