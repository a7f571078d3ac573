/*
 * Places this object on an orbit around playerObject each frame, after all Update calls.
 * LateUpdate eases the current angles toward the xRotation and yRotation targets set in Awake,
 * then turns the distance offset by that rotation. It does nothing until both playerObject and
 * pointObject are assigned. Start stores zDistance in saveDistance, which PointScript reads.
 */
using UnityEngine;

[System.Serializable]
public class CameraScript : MonoBehaviour
{
public Transform playerObject;
public Transform pointObject;
public float lookSensitivity = 10.0f;
public float xDistance;
public float yDistance = 1.0f;
public float zDistance = 10.0f;
public float zoomInMax = 3.0f;
public float zoomOutMax = 20.0f;
public float zoomSpeed = 10;
[HideInInspector]
public float saveDistance;
[HideInInspector]
public float currentXRotation;
[HideInInspector]
public float currentYRotation;
[HideInInspector]
public float xRotationV;
[HideInInspector]
public float yRotationV;
[HideInInspector]
public float smoothDamp = 0.1f;
[HideInInspector]
public float xRotation;
[HideInInspector]
public float yRotation;
[HideInInspector]
public float rotationDamping = 3.0f;

public virtual void Awake()
{
xRotation = 59.5f;
yRotation = 283;
}

public virtual void Start()
{
saveDistance = zDistance;
}

public virtual void LateUpdate()
{
if(!(playerObject) || !(pointObject))
{
return;
}
currentXRotation = Mathf.SmoothDamp(currentXRotation, xRotation, ref xRotationV, smoothDamp);
currentYRotation = Mathf.SmoothDamp(currentYRotation, yRotation, ref yRotationV, smoothDamp);
Quaternion rotation = Quaternion.Euler(currentXRotation, currentYRotation, 0);
// At zero angles with the default distances, the camera sits 1 above and 10 behind the player on
// z.
Vector3 position = rotation * new Vector3(xDistance, yDistance, -zDistance) + playerObject.position;
transform.rotation = rotation;
transform.position = position;
}

}
