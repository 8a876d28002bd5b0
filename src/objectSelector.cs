/*
 * Drives mouse interaction with towers: selecting an existing object by click, and placing a new
 * tower bought from the GUI. Each frame Update reads shared GameLogic state (myNewItem,
 * mySelectedItem, guiHover, money). It then either selects through GetSelection or, while placing,
 * moves this object to the cursor, checks the spot with CanSpawn and buys with SpawnNewTower.
 * selectionGood, selectionBad and newradius are marker transforms that are shown or hidden to
 * preview placement.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ObjectSelector : MonoBehaviour
{
  public GameLogic GameLogic;
  public Transform selectionGood;
  public Transform selectionBad;
  public Transform newradius;
  private object newItemLogic;
  private object itemLogic;
  /// <summary>
  /// Blocks selection clicks while the GUI is hovered, and is set back to true at the end of Update
  /// once guiHover is empty.
  /// </summary>
  private bool canClick = true;
  /// <summary>
  /// Screen-pixel offsets added to the cursor when positioning the placement object, easing toward
  /// larger values while zooming.
  /// </summary>
  private float mOffX = 5f;
  private float mOffY = 26f;

  public void Start ()
  {
    this.GameLogic = (GameLogic) GameObject.Find("_GameLogic").GetComponent("GameLogic");
  }

  public void Update ()
  {
    if (!this.GameLogic.gamePause && !GameManager.firstPlay)
    {
      if (this.GameLogic.guiHover != string.Empty)
        canClick = false;
      // The TowerLogic of the item being placed is looked up only once and cached until
      // newItemLogic is cleared when placement ends.
      if (this.GameLogic.myNewItem && !Boo.Lang.Runtime.RuntimeServices.ToBool(newItemLogic))
      {
        newItemLogic = this.GameLogic.myNewItem.GetComponent("TowerLogic");
        // Every tower except Radar gets a range preview scaled to _startradius / 5.9 on all axes,
        // so a radius of 11.8 gives scale 2.
        if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(Boo.Lang.Runtime.RuntimeServices.GetProperty(newItemLogic, "_name"), "Radar"))
          newradius.localScale = new Vector3(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division", Boo.Lang.Runtime.RuntimeServices.GetProperty(newItemLogic, "_startradius"), 5.9f)), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division", Boo.Lang.Runtime.RuntimeServices.GetProperty(newItemLogic, "_startradius"), 5.9f)), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Division", Boo.Lang.Runtime.RuntimeServices.GetProperty(newItemLogic, "_startradius"), 5.9f)));
      }
      if (Input.GetButton("Clear Selection"))
        if (this.GameLogic.myNewItem || this.GameLogic.mySelectedItem)
        {
          this.GameLogic.myNewItem = null;
          this.GameLogic.mySelectedItem = null;
          canClick = true;
        }
      if (this.GameLogic.amZooming)
      {
        // The lerp factors scale with frame time, so the offsets approach (10, 64) or (5, 26)
        // gradually instead of jumping.
        mOffX = Mathf.Lerp(mOffX, 10, Time.deltaTime * 10);
        mOffY = Mathf.Lerp(mOffY, 64, Time.deltaTime * 3);
      }
      else
      {
        mOffX = Mathf.Lerp(mOffX, 5, Time.deltaTime * 10);
        mOffY = Mathf.Lerp(mOffY, 26, Time.deltaTime * 7);
      }
      if (!this.GameLogic.myNewItem)
      {
        // With no item to place, the cache is cleared so the next item's TowerLogic is fetched
        // afresh. The markers are hidden only when the cursor is hidden, which is the state
        // placement leaves behind.
        newItemLogic = null;
        if (!Screen.showCursor)
        {
          Screen.showCursor = true;
          selectionGood.gameObject.SetActive(false);
          selectionBad.gameObject.SetActive(false);
          newradius.gameObject.SetActive(false);
        }
        if (Input.GetMouseButtonDown(0) && canClick && this.GameLogic.guiHover == string.Empty)
        {
          this.GameLogic.mySelectedItem = this.GetSelection(Input.mousePosition.x, Input.mousePosition.y);
        }
      }
      else if (this.GameLogic.myNewItem && Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThanOrEqual", Boo.Lang.Runtime.RuntimeServices.GetProperty(newItemLogic, "_cost"), this.GameLogic.money)))
      {
        // Placement pauses over the screen corners reserved for GUI: a 150 by 150 area at bottom
        // left, and at bottom right either 150 by 100 or 20 by 20 depending on mini_options, as
        // well as over any hovered GUI element.
        if (Input.mousePosition.y < 150 && Input.mousePosition.x < 150)
        {
          Screen.showCursor = true;
          selectionGood.gameObject.SetActive(false);
          selectionBad.gameObject.SetActive(false);
          newradius.gameObject.SetActive(false);
        }
        else if (this.GameLogic.mini_options && Input.mousePosition.y < 100 && Input.mousePosition.x > checked (Screen.width - 150))
        {
          Screen.showCursor = true;
          selectionGood.gameObject.SetActive(false);
          selectionBad.gameObject.SetActive(false);
          newradius.gameObject.SetActive(false);
        }
        else if (!this.GameLogic.mini_options && Input.mousePosition.y < 20 && Input.mousePosition.x > checked (Screen.width - 20))
        {
          Screen.showCursor = true;
          selectionGood.gameObject.SetActive(false);
          selectionBad.gameObject.SetActive(false);
          newradius.gameObject.SetActive(false);
        }
        else if (this.GameLogic.guiHover.Length > 0)
        {
          Screen.showCursor = true;
          selectionGood.gameObject.SetActive(false);
          selectionBad.gameObject.SetActive(false);
          newradius.gameObject.SetActive(false);
        }
        else
        {
          // The placement object follows the cursor at the near clip plane, and a tower is bought
          // on mouse release only if the spot passes CanSpawn.
          this.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x + mOffX, Input.mousePosition.y + mOffY, Camera.main.nearClipPlane));
          Screen.showCursor = false;
          if (this.CanSpawn(Input.mousePosition.x, Input.mousePosition.y) && Input.GetMouseButtonUp(0))
            this.SpawnNewTower(Input.mousePosition.x, Input.mousePosition.y);
        }
      }
      else if (this.GameLogic.myNewItem && Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_GreaterThan", Boo.Lang.Runtime.RuntimeServices.GetProperty(newItemLogic, "_cost"), this.GameLogic.money)))
        this.GameLogic.myNewItem = null;
      if (this.GameLogic.guiHover == string.Empty)
        canClick = true;
    }
  }

  /// <summary>
  /// Rejects the bottom-left GUI corner, then tests a 1.7-unit sphere around the good-marker
  /// position flattened to y 0.1. The spot is valid only if at least one collider overlaps and
  /// every overlapping collider is tagged ground, so an empty overlap fails. The three markers are
  /// moved together and toggled to show the result.
  /// </summary>
  public bool CanSpawn (float x, float y)
  {
    if (Input.mousePosition.y < 150 && Input.mousePosition.x < 150)
      return false;
    bool allGround = true;
    bool onGround = false;
    Vector3 position = selectionGood.position;
    position.y = 0.1f;
    selectionGood.position = position;
    selectionBad.position = newradius.position = selectionGood.position;
    Collider[] colliders = Physics.OverlapSphere(selectionGood.position, 1.7f);
    if (colliders.Length > 0)
    {
      for (int index = 0; index < colliders.Length; ++index)
      {
        if (colliders[index].transform.gameObject.tag == "ground")
          onGround = true;
        if (colliders[index].transform.gameObject.tag != "ground")
          allGround = false;
      }
    }
    if (allGround && onGround)
    {
      selectionGood.gameObject.SetActive(true);
      selectionBad.gameObject.SetActive(false);
      newradius.gameObject.SetActive(true);
      return true;
    }
    selectionGood.gameObject.SetActive(false);
    selectionBad.gameObject.SetActive(true);
    newradius.gameObject.SetActive(false);
    return false;
  }

  public void SpawnNewTower (float x, float y)
  {
    if (this.GameLogic.guiHover == string.Empty)
    {
      RaycastHit hitInfo = new RaycastHit();
      // The downward ray must land on an object whose name contains Ground, matched
      // case-sensitively; otherwise nothing is bought.
      if (Physics.Raycast(this.transform.position, Vector3.down, out hitInfo) && hitInfo.transform.name.IndexOf("Ground") > -1)
      {
        Transform newTower = (Transform) UnityEngine.Object.Instantiate(this.GameLogic.myNewItem, hitInfo.point, Quaternion.identity);
        this.itemLogic = newTower.GetComponent("TowerLogic");
        // The cost is taken from money and added to spent and numTowersD. The tower counts use
        // checked arithmetic, so an overflow throws.
        this.GameLogic.money = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Subtraction", this.GameLogic.money, Boo.Lang.Runtime.RuntimeServices.GetProperty(this.itemLogic, "_cost")));
        this.GameLogic.spent = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", this.GameLogic.spent, Boo.Lang.Runtime.RuntimeServices.GetProperty(this.itemLogic, "_cost")));
        this.GameLogic.numTowers = checked (this.GameLogic.numTowers + 1);
        this.GameLogic.numTowersAll = checked (this.GameLogic.numTowersAll + 1);
        this.GameLogic.numTowersD = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_Addition", this.GameLogic.numTowersD, Boo.Lang.Runtime.RuntimeServices.GetProperty(this.itemLogic, "_cost")));
        // Sets _value on the TowerLogic of the instance just created.
        Boo.Lang.Runtime.RuntimeServices.SetProperty(this.itemLogic, "_value", Boo.Lang.Runtime.RuntimeServices.GetProperty(this.itemLogic, "_cost"));
        // Placement continues while another tower is affordable: money 100 and cost 40 leave 60,
        // which is still enough, and a second purchase leaves 20 and ends placement.
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(Boo.Lang.Runtime.RuntimeServices.InvokeBinaryOperator("op_LessThan", this.GameLogic.money, Boo.Lang.Runtime.RuntimeServices.GetProperty(this.itemLogic, "_cost"))))
          this.GameLogic.myNewItem = null;
        this.itemLogic = null;
      }
    }
  }

  /// <summary>
  /// Casts a camera ray through the screen point. A hit on anything other than the current
  /// selection or a Ground-named object selects it, so clicking the selected object or the ground
  /// clears the selection. A miss returns null when no GUI is hovered and otherwise keeps the
  /// current selection.
  /// </summary>
  public Transform GetSelection (float x, float y)
  {
    Vector3 pos = new Vector3(x, y, 0.0f);
    Ray ray = Camera.main.ScreenPointToRay(pos);
    RaycastHit hitInfo = new RaycastHit();
    Transform selection = null;
    if (Physics.Raycast(ray.origin, ray.direction, out hitInfo))
    {
      if (hitInfo.transform != this.GameLogic.mySelectedItem && hitInfo.transform.name.IndexOf("Ground") < 0)
        selection = hitInfo.transform;
    }
    else if (this.GameLogic.guiHover == string.Empty)
      selection = null;
    else
      selection = this.GameLogic.mySelectedItem;
    return selection;
  }

  public void Main ()
  {
  }
}
