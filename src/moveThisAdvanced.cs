/*
 * Moves this object with a per-axis speed in local space plus a falling speed in world space.
 * Start randomises the forces and speeds once. Each Update snaps small speeds to zero, adds force
 * as acceleration, damps the speed, moves the object, then adds gravity to a falling speed that
 * keeps growing.
 */
using UnityEngine;

[System.Serializable]
public class moveThisAdvanced : MonoBehaviour
{
public float translationSpeedX = 0.0f;
public float translationSpeedY = 1;
public float translationSpeedZ = 0.0f;
public float translationSpeedXRnd = 0.0f;
public float translationSpeedYRnd = 0.0f;
public float translationSpeedZRnd = 0.0f;
public float forceX = 0.0f;
public float forceY = 0.0f;
public float forceZ = 0.0f;
public float forceXRnd = 0.0f;
public float forceYRnd = 0.0f;
public float forceZRnd = 0.0f;
public float gravity = -10;
public float dampening = 1;
private float dampeningTargetAtNextSecond = 0;
private float dampeningTime = 0;
public float speedTreshold = 0.001f;
private float gravityAdd = 0;

public virtual void Start()
{
// Random.value lies in 0 to 1, so each value shifts by up to half its Rnd range either way;
// forceXRnd 4 gives a shift between -2 and 2.
forceX += Random.value * forceXRnd - forceXRnd / 2;
forceY += Random.value * forceYRnd - forceYRnd / 2;
forceZ += Random.value * forceZRnd - forceZRnd / 2;
translationSpeedX += translationSpeedXRnd * Random.value - translationSpeedXRnd / 2;
translationSpeedY += translationSpeedYRnd * Random.value - translationSpeedYRnd / 2;
translationSpeedZ += translationSpeedZRnd * Random.value - translationSpeedZRnd / 2;
}

public virtual void Update()
{
// Speeds below speedTreshold in magnitude snap to zero before force is added, so residue left by
// dampening stops.
if(!(Mathf.Abs(translationSpeedX) >= speedTreshold))
{
translationSpeedX = 0;
}
if(!(Mathf.Abs(translationSpeedY) >= speedTreshold))
{
translationSpeedY = 0;
}
if(!(Mathf.Abs(translationSpeedZ) >= speedTreshold))
{
translationSpeedZ = 0;
}
// Forces act as accelerations: forceY 2 raises translationSpeedY by 2 per second.
translationSpeedX += Time.deltaTime * forceX;
translationSpeedY += Time.deltaTime * forceY;
translationSpeedZ += Time.deltaTime * forceZ;
// The lerp weight is this frame's share of a second, so speed is scaled by about dampening per
// second whatever the frame rate: each frame by 1 - t + t*dampening, e.g. 0.995 at t 0.05 and
// dampening 0.9.
dampeningTime = Time.deltaTime;
dampeningTargetAtNextSecond = translationSpeedX * dampening;
translationSpeedX = Mathf.Lerp(translationSpeedX, dampeningTargetAtNextSecond, dampeningTime);
dampeningTargetAtNextSecond = translationSpeedY * dampening;
translationSpeedY = Mathf.Lerp(translationSpeedY, dampeningTargetAtNextSecond, dampeningTime);
dampeningTargetAtNextSecond = translationSpeedZ * dampening;
translationSpeedZ = Mathf.Lerp(translationSpeedZ, dampeningTargetAtNextSecond, dampeningTime);
transform.Translate(new Vector3(translationSpeedX, translationSpeedY, translationSpeedZ) * Time.deltaTime);
// gravityAdd is a speed that is never reset: with gravity -10 the object falls at 10 per second
// after one second and 20 after two. It moves in world space, so the object's rotation does not
// tilt the fall.
gravityAdd += gravity * Time.deltaTime;
transform.Translate(new Vector3(0, gravityAdd, 0) * Time.deltaTime, Space.World);
}

}
