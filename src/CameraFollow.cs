/*
 * Builds a thinned nav-mesh route between the objects tagged CastlePlayer and CastleEnemy once at
 * start, then follows the target along it each frame. A helper "Dummy" object is placed on the
 * target every frame and turns slowly toward the route segment that begins at the kept corner
 * nearest to it. The camera eases toward a point offset in the dummy's local frame, so the view
 * turns with the route rather than with the target.
 */
using UnityEngine;
using System.Collections.Generic;

using Random = UnityEngine.Random;

[System.Serializable]
public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 3.0f;
    public float height = 3.0f;
    public float damping = 5.0f;
    public GameObject dummyObject;
    List<Vector3> corners;
    float minCornerDist = 5;

    public virtual void Start()
    {
        // The dummy is created here, so Update and FindClosestCorner need Start to have run first.
        dummyObject = new GameObject();
        dummyObject.name = "Dummy";
        dummyObject.transform.parent = target.parent;
        corners = new List<Vector3>();
        Vector3 startPos = GameObject.FindGameObjectWithTag("CastlePlayer").transform.position;
        Vector3 endPos = GameObject.FindGameObjectWithTag("CastleEnemy").transform.position;
        NavMeshPath path = new NavMeshPath();
        NavMesh.CalculatePath(startPos, endPos, -1, path);
        // Reads corners[0] without a check, so a path with at least one corner must be found.
        corners.Add(path.corners[0]);
        for (int i = 1; i < path.corners.Length; i++)
        {
            // Compares with the previous raw corner, not the last kept one: with minCornerDist 5,
            // corners 0, 3, 6 on a line keep only 0, because each step is 3.
            if (Vector3.Distance(path.corners[i], path.corners[i - 1]) <= minCornerDist)
            {
                continue;
            }
            corners.Add(path.corners[i]);
        }
    }

    public virtual void Update()
    {
        int corner = FindClosestCorner();
        // If the nearest corner is the last one, there is no next segment and the rotation is left
        // as it is.
        if (corners.Count > corner + 1)
        {
            var diff = corners[corner + 1] - corners[corner];
            var rot = Quaternion.LookRotation(diff);
            dummyObject.transform.rotation = Quaternion.Slerp(dummyObject.transform.rotation, rot, Mathf.Clamp01(1 * Time.deltaTime));
        }
        dummyObject.transform.position = target.position;
        // With the defaults 3, 3, 3 the camera sits 3 right, 3 up and 3 back in the dummy's frame.
        var wantedPosition = dummyObject.transform.TransformPoint(distance, height, -distance);
        // At 60 fps with damping 5, each frame closes about 8% of the gap.
        transform.position = Vector3.Lerp(transform.position, wantedPosition, (Time.deltaTime * damping));
    }

    public virtual int FindClosestCorner()
    {
        int corner = 0;
        float distMin = float.PositiveInfinity;
        // The dummy still holds last frame's target position, so the corner choice lags one frame.
        Vector3 pos2 = dummyObject.transform.position;
        for (int i = 0; i < corners.Count; i++)
        {
            // Strict less-than keeps the first index on ties, and an empty list returns 0.
            if (Vector3.Distance(pos2, corners[i]) >= distMin)
            {
                 continue;
            }
            corner = i;
            distMin = Vector3.Distance(pos2, corners[i]);
        }
        return corner;
    }
}
