/*
 * Rebuilds a preview board whenever GameManager.levelToPlay changes. Awake and Update call
 * showLevel, which throws away the previous containers and parses the level's map-element and
 * waypoint strings. It then places inert decoration copies and builds a road of circles and
 * stretched straights between consecutive waypoints, with the cpu at the last waypoint and the
 * bluetooth at the first. Last, it shifts every container by GameManager.camCenter and sets the
 * camera zoom. wayPoints is kept between rebuilds and is changed while the road is built.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class MenuLogic : MonoBehaviour
{
    public Material baseRoadMaterial;

    public Transform Gravel_Road_Straight;

    public Transform Gravel_Road_Circle;

    public Transform[] style1_objects;

    public Transform cpu;

    public Transform bluetooth;

    public Transform mapElementParent;

    public Transform roadElementParent;

    public Transform roadElementParentC;

    public Transform mapE;

    public Transform roadE;

    public int selectedLevel = 0;

    /// <summary>
    /// Holds boxed Vector3 entries, and keeps the last parsed level's points when a new level's
    /// waypoint string is too short to replace them.
    /// </summary>
    public UnityScript.Lang.Array wayPoints = new UnityScript.Lang.Array();

    public Camera myCamera;

    private ArrayList roadArrayBits = new ArrayList();

    public virtual void Awake()
    {
        // Time.timeScale is global and outlives scene loads, so it is reset to 1 here.
        Time.timeScale = 1f;
        // Requires an object tagged boardCamera that has a Camera component.
        myCamera = GameObject.FindWithTag("boardCamera").camera;
        selectedLevel = GameManager.levelToPlay;
        if (GameManager.levelToPlay > -1 && GameManager.levelToPlay < GameManager.s3Levels.Count)
        {
            showLevel();
        }
    }

    public virtual void Update()
    {
        // Polls the shared level index every frame and rebuilds only when it differs from the one
        // last shown.
        if (!(selectedLevel == GameManager.levelToPlay))
        {
            selectedLevel = GameManager.levelToPlay;
            showLevel();
        }
    }

    public virtual void showLevel()
    {
        //level load
        if (roadElementParent)
            UnityEngine.Object.Destroy(roadElementParent.gameObject);
        if (roadElementParentC)
            UnityEngine.Object.Destroy(roadElementParentC.gameObject);
        if (mapElementParent)
            UnityEngine.Object.Destroy(mapElementParent.gameObject);
        roadElementParent = (Transform) UnityEngine.Object.Instantiate(roadE, new Vector3(0f,0f,0f), Quaternion.identity);
        roadElementParentC = (Transform) UnityEngine.Object.Instantiate(roadE, new Vector3(0f,0f,0f), Quaternion.identity);
        mapElementParent = (Transform) UnityEngine.Object.Instantiate(mapE, new Vector3(0f,0f,0f), Quaternion.identity);
        string waypointData = (string) RuntimeServices.GetProperty(GameManager.s3Levels[selectedLevel], "lWaypoints");
        string mapElementData = (string) RuntimeServices.GetProperty(GameManager.s3Levels[selectedLevel], "lMapElements");
        // Entries are separated by the '|' character, for example "10,20|30,40" gives two entries.
        // An empty string yields no entries rather than one empty entry.
        string[] splitwaypointString = (waypointData.Length > 0) ? waypointData.Split("|"[0]) : new string[0];
        string[] splitmapElementString = (mapElementData.Length > 0) ? mapElementData.Split("|"[0]) : new string[0];
        int elementNum;
        int objNum;
        string[] splitobjectArray;
        string lastChar;
        int lastCharCode;
        Vector3 pos;
        Transform clone;
        int yaw;
        Transform placementBad;
        float lastY;
        int wayPointsCounter;
        string[] splitwayPoints;
        float distance;
        Transform clone1;
        Vector3 nextWP;
        Transform placementGood;
        Vector3 localEulerAngles;
        Vector3 piecePos;
        Vector3 pieceScale;
        Vector3 parentPos;
        if ((splitmapElementString.Length) > 0)
        {
            for (elementNum = 0; elementNum < splitmapElementString.Length; elementNum++)
            {
                // Each map element is "x,z,yaw,name", and entries without exactly four fields are
                // skipped.
                splitobjectArray = splitmapElementString[elementNum].Split(","[0]);
                if (splitobjectArray.Length != 4)
                    continue;
                if ((splitobjectArray.Length) == 4)
                {
                    // A trailing carriage return (code 13), as left by CRLF line endings, is cut
                    // from the name so that "5,7,90,Tree\r" matches an object named "Tree".
                    lastChar = splitobjectArray[3].Substring((splitobjectArray[3].Length)-1, 1);
                    lastCharCode = System.Convert.ToInt32(lastChar[0]);
                    if (lastCharCode == 13)
                        splitobjectArray[3] = splitobjectArray[3].Substring(0, (splitobjectArray[3].Length) - 1);
                    for (objNum = 0; objNum < style1_objects.Length; objNum++)
                    {
                        // Prefabs are matched by name, the first match wins, and names with no
                        // match place nothing.
                        if (splitobjectArray[3] == style1_objects[objNum].name)
                        {
                            //set
                            pos = new Vector3(UnityBuiltins.parseFloat(splitobjectArray[0]), 0f, UnityBuiltins.parseFloat(splitobjectArray[1]))
                                ;
                            clone = (Transform) UnityEngine.Object.Instantiate(style1_objects[objNum], pos, Quaternion.identity);
                            // The copy loses its placement markers, its mapElement component and
                            // its collider, so it acts only as a display object.
                            placementBad = clone.transform.Find("placementBad");
                            placementBad.renderer.enabled = false;
                            placementGood = clone.transform.Find("placementGood");
                            placementGood.renderer.enabled = false;
                            UnityEngine.Object.Destroy(clone.GetComponent("mapElement"));
                            UnityEngine.Object.Destroy(clone.transform.Find("placementBad").gameObject);
                            UnityEngine.Object.Destroy(clone.transform.Find("placementGood").gameObject);
                            UnityEngine.Object.Destroy(clone.collider);
                            yaw = UnityBuiltins.parseInt(splitobjectArray[2]);
                            // Vector3 is a value type, so the angles are copied, given the parsed
                            // integer yaw in degrees, and written back.
                            localEulerAngles = clone.transform.localEulerAngles;
                            localEulerAngles.y = yaw;
                            clone.transform.localEulerAngles = localEulerAngles;
                            clone.parent = mapElementParent;
                            break;
                        }
                    }
                }
            }
        }
        // Waypoints replace the old list only when there are more than two entries. Entries
        // without exactly two fields are dropped, and each kept point gets y = 1.
        if ((splitwaypointString.Length) > 2)
        {
            wayPoints.Clear();
            for (wayPointsCounter = 0; wayPointsCounter < splitwaypointString.Length; wayPointsCounter++)
            {
                splitwayPoints = splitwaypointString[wayPointsCounter].Split(","[0]);
                if ((splitwayPoints.Length) == 2)
                {
                    wayPoints.Add(new Vector3(UnityBuiltins.parseFloat(splitwayPoints[0]), 1f, UnityBuiltins.parseFloat(splitwayPoints[1])));
                }
            }
        }
        lastY = 0.001f;
        // Builds one segment per consecutive pair, so n waypoints give n-1 circles and n-1
        // straights, and no circle is placed at the last point.
        for (wayPointsCounter = 0; wayPointsCounter < (wayPoints.Count - 1); wayPointsCounter++)
        {
            clone1 = (Transform) UnityEngine.Object.Instantiate(Gravel_Road_Circle, (Vector3) wayPoints[wayPointsCounter], Quaternion.identity);
            piecePos = clone1.transform.position;
            piecePos.y = 0.02f;
            clone1.transform.position = piecePos;
            UnityEngine.Object.Destroy(clone1.collider);
            clone1.parent = roadElementParent;
            // Dividing by 10 and then multiplying by 0.314 sets the straight's length. For
            // example, points 100 apart give distance 10 and a z scale of 3.14.
            distance = UnityEngine.Vector3.Distance((Vector3) wayPoints[wayPointsCounter], (Vector3) wayPoints[wayPointsCounter + 1]) / 10;
            clone1 = (Transform) UnityEngine.Object.Instantiate(Gravel_Road_Straight, (Vector3) wayPoints[wayPointsCounter], Quaternion.identity);
            UnityEngine.Object.Destroy(clone1.collider);
            piecePos = clone1.transform.position;
            piecePos.y = lastY;
            clone1.transform.position = piecePos;
            pieceScale = clone1.transform.localScale;
            pieceScale.z = distance * 0.314f;
            clone1.transform.localScale = pieceScale;
            // The next waypoint's y is overwritten in the list itself to 0.01, so the straight
            // aims at a nearly level point. Later uses of wayPoints, including the cpu placement,
            // see the lowered height.
            nextWP = (Vector3) wayPoints[wayPointsCounter + 1];
            nextWP.y = 0.01f;
            wayPoints[wayPointsCounter + 1] = nextWP;
            clone1.transform.LookAt(nextWP);
            // Each straight sits 0.0005 higher than the one before, so overlapping straights never
            // share a height.
            lastY += 0.0005f;
            clone1.parent = roadElementParentC;
        }
        // Needs at least two waypoints. The cpu sits at the last point facing the second-to-last,
        // and the bluetooth sits at the first point facing the second.
        clone = (Transform) UnityEngine.Object.Instantiate(cpu, (Vector3) wayPoints[wayPoints.Count - 1], Quaternion.identity);
        clone.transform.LookAt((Vector3) wayPoints[wayPoints.Count - 2]);
        clone.parent = mapElementParent;
        clone1 = (Transform) UnityEngine.Object.Instantiate(bluetooth, (Vector3) wayPoints[0], Quaternion.identity);
        clone1.transform.LookAt((Vector3) wayPoints[1]);
        clone1.parent = mapElementParent;
        // Runs after every straight is parented under roadElementParentC and before the containers
        // are shifted.
        UnityScript.Lang.UnityRuntimeServices.Invoke(roadElementParentC.GetComponent("boundsMaker"), "makeBounds", new object[0], typeof(MonoBehaviour));
        // Each container moves by minus camCenter in x and z while y stays unchanged. For example,
        // camCenter (50,0,30) moves a parent at the origin to (-50,0,-30).
        parentPos = roadElementParent.position;
        parentPos.z -= GameManager.camCenter.z;
        roadElementParent.position = parentPos;
        parentPos = roadElementParent.position;
        parentPos.x -= GameManager.camCenter.x;
        roadElementParent.position = parentPos;
        parentPos = roadElementParentC.position;
        parentPos.z -= GameManager.camCenter.z;
        roadElementParentC.position = parentPos;
        parentPos = roadElementParentC.position;
        parentPos.x -= GameManager.camCenter.x;
        roadElementParentC.position = parentPos;
        parentPos = mapElementParent.position;
        parentPos.z -= GameManager.camCenter.z;
        mapElementParent.position = parentPos;
        parentPos = mapElementParent.position;
        parentPos.x -= GameManager.camCenter.x;
        mapElementParent.position = parentPos;
        // The board's extent from GameManager sets the orthographic zoom.
        myCamera.orthographicSize = GameManager.camBounds;
    }
}
