/*
 * Turns mouse and keyboard input into level-editor actions that share state through GameLogic:
 * Update moves this object to the pointer and reads myNewItem, mySelectedItem, wayPoints and
 * mapElements to decide what to do. With nothing to place, it selects, drags, rotates or deletes
 * existing objects, or inserts a waypoint into the path. With an item or waypoint to place, it
 * snaps the pointer to the grid, checks the spot with CanSpawn and calls SpawnNewItem or
 * SpawnNewWP. CanSpawn and checkIntersecting also move and show the marker transforms. Start must
 * run first, because every other method reads GameLogic.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class LB_ObjectSelector : MonoBehaviour
{
	
	public LevelBuilderLogic GameLogic;
	
	public Transform selectionGood;
	public Transform selectionBad;
	public Transform newradius;
	public Transform tempWP;
	/// <summary>
	/// The value -1 sets every bit, so the linecasts in checkIntersecting test all layers unless
	/// this is changed in the Inspector.
	/// </summary>
	public LayerMask intersectMark = -1;
	
	
	/// <summary>
	/// Update clears this while GameLogic.guiHover is non-empty and sets it again at its end, so
	/// clicks over the GUI do not reach the scene.
	/// </summary>
	private bool canClick=true;
	/// <summary>
	/// These are screen-pixel offsets added to the mouse position before it is converted to a world
	/// point.
	/// </summary>
	private float mOffX=5.0f;
	private float mOffY=26.0f;
	
	
	
	/// <summary>
	/// This is the snap step. For example, x = 3.7 gives 4 with grid 1, and Round(3.7/2)*2 = 4 with
	/// grid 2.
	/// </summary>
	public float grid=1.0f;
	
	
	
	public void Start ()
	{
		// This looks the object up by name, so an object named "_LevelBuilderLogic" with that
		// component must exist when the scene starts.
		GameLogic = (LevelBuilderLogic)GameObject.Find ("_LevelBuilderLogic").GetComponent("LevelBuilderLogic");
		
		selectionGood.gameObject.active = false;
		selectionBad.gameObject.active = false;
		newradius.gameObject.active=false;
		tempWP.gameObject.active=false;

	}
	
	public void OnGUI ()
	{
	}
	
	public void Update ()
	{
		int selectedNum;
		Vector3 selectedPoint; 
		
		int wpNum;
		
		GameObject[] all_elements;
		
		Vector3 pos;

		
		// The whole editor input is ignored while help is shown.
		if(!GameLogic.help)
		{
		// Holding space switches into waypoint placement, and releasing it clears both the
		// placement and the selection.
		if(Input.GetKey("space") && GameLogic.myNewItem!=GameLogic.wpoint)//button pressed
		{
			GameLogic.myNewItem=GameLogic.wpoint;
			GameLogic.helpTextMessage="Left Click to place a new Way Point;";
		}
		else if(!Input.GetKey("space") && GameLogic.myNewItem==GameLogic.wpoint)//button Not pressed
		{
			GameLogic.myNewItem=null;
			GameLogic.mySelectedItem=null;
			canClick=true;
			GameLogic.helpTextMessage=string.Empty;
		}
		


		// This is the world point at the near clip plane under the offset pointer; later steps
		// snap it and raycast down from it.
		transform.position=  Camera.main.ScreenToWorldPoint(new Vector3( Input.mousePosition.x + mOffX, Input.mousePosition.y + mOffY , Camera.main.nearClipPlane ) );
		
			if(GameLogic.guiHover!=string.Empty)
				canClick= false;
		
		
		// With nothing queued for placement, the mouse selects and edits existing objects.
		if( GameLogic.myNewItem==null)
		{
			
			Screen.showCursor=true;
			selectionGood.gameObject.active = false;
			selectionBad.gameObject.active = false;
			newradius.gameObject.active=false;
			tempWP.gameObject.active=false;
			if(Input.GetMouseButtonDown(0) && canClick  && GameLogic.mySelectedItem==null) //LEFT MOUSE BUTTON CLICK - SELECTION
			{
				GameLogic.mySelectedItem = GetSelection(Input.mousePosition.x, Input.mousePosition.y);
				
					// A null selection means the ray hit ground or nothing, and the click then
					// tries to split a path segment.
					if(GameLogic.mySelectedItem==null)//adding between exisiting wp-----------
					{
						tempWP.gameObject.active=true;
						// This lifts the marker to y = 1, the height at which waypoints are
						// stored, so that it sits on the linecasts between them.
						Vector3 tempPos = tempWP.position;
						tempPos.y=1;
						tempWP.position=tempPos;
						// The result is the start index x of the crossed segment, or -2 for none.
						// For example, 2 puts the new point at index 3, between wayPoints[2] and
						// wayPoints[3].
						selectedNum = checkIntersecting();
							if(selectedNum > -1)
							{
								selectedPoint=transform.position;
								selectedPoint.y=1;
								GameLogic.wayPoints.Insert(selectedNum+1,selectedPoint);
								    // killWP and then drawWP are called in this order after every
								    // change to wayPoints.
								    GameLogic.killWP();
                                    GameLogic.drawWP();
							}
					}
			}
			else if(	Input.GetMouseButton(0) && canClick && GameLogic.mySelectedItem!=null)//holding mouse button and dragging the object around
			{
				
				// Waypoints are told apart from map items only by "WayPoint" in the object name.
				if(GameLogic.mySelectedItem.name.IndexOf("WayPoint")>-1)//if the item is a waypoint
					GameLogic.helpTextMessage="Drag this WayPoint around and release Button to place.";
				else
					GameLogic.helpTextMessage="Move this object or press R to rotate, DEL to remove.";
				
				//Rotate the object
				if(Input.GetKeyUp("r") && GameLogic.mySelectedItem.name.IndexOf("WayPoint")==-1)//if item is being rotated
				{
					// myNum is 1-based, so the matching mapItem record is at mapElements[myNum-1].
					selectedNum = ((mapElement)GameLogic.mySelectedItem.GetComponent("mapElement")).myNum;
					Vector3 angles = GameLogic.mySelectedItem.transform.localEulerAngles;
					angles.y += 45;
					GameLogic.mySelectedItem.transform.localEulerAngles = angles;
					((mapItem)GameLogic.mapElements[selectedNum-1]).mRotation= (int)Mathf.Round(GameLogic.mySelectedItem.transform.localEulerAngles.y);
				}
				
				//remove the object 
				if(Input.GetKeyUp("backspace") || Input.GetKeyUp("delete") )//if item is being deleted
				{
					if(GameLogic.mySelectedItem.name.IndexOf("WayPoint")>-1)//if this is a waypoint
					{
						GameLogic.wayPoints.RemoveAt(((Waypoint)GameLogic.mySelectedItem.GetComponent("Waypoint")).myNum-1);
						GameLogic.killWP();
						GameLogic.drawWP();
						return;//the removed join must not be placed over the join that took its number
					}
					else
					{
					// After the record is removed, every tagged element numbered above it moves
					// down by one, so myNum stays equal to list position plus one. For example,
					// deleting 2 of 4 renumbers 3 and 4 to 2 and 3. The destroyed object is still
					// found this frame, but its number is not greater, so it is skipped.
					selectedNum = ((mapElement)GameLogic.mySelectedItem.GetComponent("mapElement")).myNum;
							
					GameLogic.mapElements.RemoveAt(selectedNum-1);
					UnityEngine.Object.Destroy(GameLogic.mySelectedItem.gameObject);
					
					all_elements = GameObject.FindGameObjectsWithTag("map_element" );
							foreach(GameObject item in all_elements)
							{
							mapElement element = (mapElement)item.GetComponent("mapElement");
							if(element.myNum>selectedNum)
								element.myNum-=1;
							}
					}
				}
				
				//place the waypoint
				if (CanSpawn(Input.mousePosition.x, Input.mousePosition.y ))
				{
					// round to nearest multiple of grid in x and z
					pos = transform.position;
					// This snaps the pointer to the grid in x and z only, and the height is set
					// per item type below.
					pos.x = Mathf.Round(pos.x/grid)*grid;
					pos.z = Mathf.Round(pos.z/grid)*grid;
					Vector3 itemPos = GameLogic.mySelectedItem.position;
					itemPos.x=pos.x;
					itemPos.z=pos.z;
					GameLogic.mySelectedItem.position=itemPos;

					if(GameLogic.mySelectedItem.name.IndexOf("WayPoint")>-1)//if the item is a waypoint
					{
						itemPos = GameLogic.mySelectedItem.position;
						itemPos.y=1;
						GameLogic.mySelectedItem.position=itemPos;
						// The dragged waypoint is written back every frame so the list follows the
						// drag.
						GameLogic.wayPoints[((Waypoint)GameLogic.mySelectedItem.GetComponent("Waypoint")).myNum-1]=GameLogic.mySelectedItem.position;
					}
					else
					{
						itemPos = GameLogic.mySelectedItem.position;
						itemPos.y=0;//making sure the object in on the ground
						GameLogic.mySelectedItem.position=itemPos;
					}
				}
			}
			// On release a waypoint triggers a path redraw, while a map item stores its final
			// position in its record, hides its own marker and clears the selection.
			if(Input.GetMouseButtonUp(0) && canClick && GameLogic.mySelectedItem!=null)// LEFT MOUSE BUTTON RELEASED
			{
				if(GameLogic.mySelectedItem.name.IndexOf("WayPoint")>-1)//if the item is a waypoint
					{
						wpNum=((Waypoint)GameLogic.mySelectedItem.GetComponent("Waypoint")).myNum;
						GameLogic.wayPoints[wpNum-1]=GameLogic.mySelectedItem.position;
						GameLogic.killWP();
                        GameLogic.drawWP();
					}
					else
					{
				((mapItem)GameLogic.mapElements[((mapElement)GameLogic.mySelectedItem.GetComponent("mapElement")).myNum-1]).mPosition=GameLogic.mySelectedItem.position;
      
      ((mapElement)GameLogic.mySelectedItem.GetComponent("mapElement")).mySelectionGood.gameObject.active = false;
      GameLogic.mySelectedItem = null;
				
					}
				GameLogic.helpTextMessage=string.Empty;
			}
		}
		else if(GameLogic.wpoint!=null && canClick)//if there's a selection that can be placed
		{
			// Input.mousePosition is measured from the bottom-left, so placement works only more
			// than 80 pixels above the bottom edge. Below that line the cursor and markers are
			// restored.
			if(Input.mousePosition.y>80 )
			{
			
			
			
				Screen.showCursor=false;
				
				pos = transform.position;
				pos.x = Mathf.Round(pos.x/grid)*grid;
				pos.z = Mathf.Round(pos.z/grid)*grid;
				transform.position=pos;
				
				if(CanSpawn(pos.x,pos.z)==true)
				{
					// Waypoints are placed on button release, other items on press.
					if(GameLogic.myNewItem.name=="WayPoint")
					{
							if(Input.GetMouseButtonUp(0))
							{
								SpawnNewWP( pos.x, pos.z );//NEW WAY POINT
								GameLogic.drawWP();
							}
					}
					else if (Input.GetMouseButtonDown(0))
						SpawnNewItem( pos.x, pos.z );//SPAWN NEW ITEM
				}
				
			}
			else
			{
			
			
				Screen.showCursor=true;
				selectionGood.gameObject.active = false;
				selectionBad.gameObject.active = false;
				newradius.gameObject.active=false;
				tempWP.gameObject.active=false;
				
			
			}
		
		
		}
		
		
		if(GameLogic.guiHover==string.Empty)
			canClick= true;
		
		
		
		
		}
	}

	
	
	/// <summary>
	/// A spot passes only if the radius-2 sphere touches a collider tagged "ground" and no other
	/// collider except the selected item. With two or more waypoints it must also be at least 8
	/// units from the last one, and checkIntersecting with the marker grown to 6 must find no
	/// segment (below 0). The good or bad marker is then shown to match.
	/// </summary>
	public bool CanSpawn(float x, float y)
	{
	
		bool result=true;
		bool ground=false;
		
		Vector3 goodPos = selectionGood.position;
		goodPos.y=0.1f;
		selectionGood.position=goodPos;
		// This chained assignment moves the bad marker, the radius marker and tempWP onto the good
		// marker.
		selectionBad.position=newradius.position=tempWP.position=selectionGood.position;
		Collider[] hitColliders = Physics.OverlapSphere (selectionGood.position, 2);
		if(hitColliders.Length>0)
		{
			foreach(var g in hitColliders)
			{	
				if(g.transform.gameObject.tag=="ground")
					ground=true;	
				if( g.transform.gameObject.tag!="ground" && g.transform != GameLogic.mySelectedItem)
					result=false;
			}
		}
		
		if(GameLogic.wayPoints.Count>1)
		{
			var distanceToLast=( Vector3.Distance(selectionGood.position,(Vector3)GameLogic.wayPoints[GameLogic.wayPoints.Count-1]));
			if(distanceToLast<8)
				result=false;
		}
	

		var notIntersecting=-1;				
		if(result)//if it's close to other stuff
		{
			// The marker is enlarged only for the intersection test and set back to scale 2
			// afterwards.
			tempWP.localScale=new Vector3(6,6,6);
			tempWP.gameObject.active=true;
			notIntersecting= checkIntersecting();
			tempWP.gameObject.active=false;
			tempWP.localScale=new Vector3(2,2,2);
		}
			
		
		if(result && ground!=false && notIntersecting<0)
		{
			selectionGood.gameObject.active=true;
			selectionBad.gameObject.active=false;
			return(true);
		}
		else
		{
			selectionGood.gameObject.active=false;
			selectionBad.gameObject.active=true;
			return(false);
		}
		
	}
	
	public void SpawnNewWP(float x, float y)
	{
	
		  
		// This casts straight down from the pointer object and spawns only when the hit object's
		// name contains "Ground".
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(transform.position, -Vector3.up, out hit))
		{
			if(hit.transform.name.IndexOf("Ground")>-1)
	       		GameLogic.SpawnWP(hit.point);
		}

	}
	
	public void SpawnNewItem(float x, float y)
	{
	
		    
		RaycastHit hit = new RaycastHit();
		mapItem newMapItem ;
		if (Physics.Raycast(transform.position, -Vector3.up, out hit))
		{
			if(hit.transform.name.IndexOf("Ground")>-1)
			{
			   // The record is appended before the object is created, so myNum = Count is the new
			   // record's 1-based index.
			   newMapItem= new mapItem();
			newMapItem.mPosition =  hit.point;
			newMapItem.mRotation =  0;
			newMapItem.mItemName = GameLogic.myNewItem.name;
	       	GameLogic.mapElements.Add(newMapItem );
	       	
	       
	       
			UnityEngine.Object newMapElement = UnityEngine.Object.Instantiate(GameLogic.myNewItem, hit.point, Quaternion.identity);
			GameObject newObject = newMapElement as GameObject;
			// Instantiate returns a Component when myNewItem is one, and its GameObject is then
			// used instead.
			if(newObject==null)
				newObject = ((Component)newMapElement).gameObject;
			((mapElement)newObject.GetComponent("mapElement")).myNum = GameLogic.mapElements.Count;
			}
		}

	}
	
	// Find a e.g. WayPoint GameObject.
	public Transform GetSelection (float x,float y)
	{
		// This casts a ray from the main camera through the screen point and returns the first
		// hit, except ground or the item already selected, which give null.
		var v3 = new Vector3(x, y, 0);
		var ray = Camera.main.ScreenPointToRay(v3);
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray.origin, ray.direction, out hit))
		{
			if(hit.transform !=GameLogic.mySelectedItem && hit.transform.name.IndexOf("Ground")==-1)
			{
				return hit.transform;
			}
			else
				return null;
		}
		else
			return null;
	}
	
	/// <summary>
	/// This walks each consecutive waypoint pair and linecasts between them. The first accepted hit
	/// at x is kept, and the method returns x, or -2 if none. Hits on a selected waypoint's own two
	/// segments are skipped, as are hits on the last segment within 10 units of the last point and
	/// hits on other segments within 5 units of their start. For example, with 4 points a hit on
	/// segment 1 to 2 at distance 7 returns 1.
	/// </summary>
	public int checkIntersecting()
	{
		int result=-1;
		for(var x=0; x<GameLogic.wayPoints.Count-1;x++)
		{
			if(result<0)
			{
				var hit = new RaycastHit();
				
				// This draws the segment only in the Scene view, for debugging.
				Debug.DrawLine ((Vector3)GameLogic.wayPoints[x],(Vector3)GameLogic.wayPoints[x+1], Color.red);
				if( Physics.Linecast ((Vector3)GameLogic.wayPoints[x],(Vector3)GameLogic.wayPoints[x+1],out hit, intersectMark) )
				{
					
					
					if(GameLogic.mySelectedItem!=null && GameLogic.mySelectedItem.tag=="waypoint" )//if the selected item is a waypoint
					{
						var waypointnum=((Waypoint)GameLogic.mySelectedItem.GetComponent("Waypoint")).myNum;
						
						if(waypointnum==x+1 || waypointnum==x+2)
						{
							continue;
						}
						else
							result=x+1 ;	
					}
					else if(x+1==GameLogic.wayPoints.Count-1)
					{
						var distanceToLast=( Vector3.Distance(selectionGood.position,(Vector3)GameLogic.wayPoints[GameLogic.wayPoints.Count-1]));
						if(distanceToLast<10)//last one
							result=-1;
						else
							result=x+1 ;	
						
					}
					else
					{
						
						 var distance=( Vector3.Distance(selectionGood.position,(Vector3)GameLogic.wayPoints[x]));
						 if(distance>5)
						 	result=x+1 ;	
						 else
						 	result=-1;
					}
				}
			}
		}
		
			return result-1;//because it should insert it before the next waypoint when it's dragged forward
	} 
	
	
	/// <summary>
	/// This projects the point onto the infinite line through the two ends. The direction is unit
	/// length, so the divisor is 1. For example, (3,4,0) on (0,0,0)→(10,0,0) gives (3,0,0), and
	/// results are not clamped to the segment.
	/// </summary>
	public Vector3 NearestPoint(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
    {       
       var fullDirection = Vector3.Normalize(lineEnd-lineStart);
       var lengthFromStart = Vector3.Dot(point - lineStart, fullDirection)
                           / Vector3.Dot(fullDirection, fullDirection);
        return lineStart+lengthFromStart*fullDirection;
        
    }
}
