/*
 * Each frame, puts this object where the CameraScript on cameraObject places the camera. It uses
 * the same smoothed angles and x and y offsets, but saveDistance in place of zDistance.
 */
using UnityEngine;

[System.Serializable]
public class PointScript : MonoBehaviour
{
public GameObject cameraObject;
public Transform playerObject;
[HideInInspector]
public float xDistance;
[HideInInspector]
public float yDistance;
[HideInInspector]
public float zDistance;

public virtual void Start()
{
}

public virtual void Update()
{
if(playerObject == null)
{
return;
}
xDistance = ((CameraScript)cameraObject.GetComponent(typeof(CameraScript))).xDistance;
yDistance = ((CameraScript)cameraObject.GetComponent(typeof(CameraScript))).yDistance;
// In the shown code, saveDistance is set only in CameraScript.Start, so this point keeps the
// starting z distance.
zDistance = ((CameraScript)cameraObject.GetComponent(typeof(CameraScript))).saveDistance;
// Update runs before CameraScript.LateUpdate, so these angles come from the previous frame's
// smoothing.
Quaternion rotation = Quaternion.Euler(((CameraScript)cameraObject.GetComponent(typeof(CameraScript))).currentXRotation, ((CameraScript)cameraObject.GetComponent(typeof(CameraScript))).currentYRotation, 0);
Vector3 position = rotation * new Vector3(xDistance, yDistance, -zDistance) + playerObject.position;
transform.position = position;
}

}
