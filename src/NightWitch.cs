/*
 * Spins the object about its up axis at 12 degrees per second.
 */
using System;
using UnityEngine;
using Parse;

[Serializable]
public class NightWitch:MonoBehaviour
{
	public virtual void Update ()
	{
		transform.Rotate (Vector3.up*12*Time.deltaTime);
	}
}
