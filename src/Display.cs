/*
 * Each frame, moves this object to the target's viewport position, one unit higher.
 */
using System;
using UnityEngine;

[Serializable]
public class Display : MonoBehaviour
{
	public GameObject target;

	private Vector3 position;

	public Display()
	{
		Vector3 vector = default(Vector3);
		this.position = vector;
	}

	public virtual void Update()
	{
		// Viewport x and y span 0 to 1 across the screen; z is distance from the camera.
		this.transform.position = Camera.main.WorldToViewportPoint(this.target.transform.position + Vector3.up);
	}

	public virtual void Main()
	{
	}
}
