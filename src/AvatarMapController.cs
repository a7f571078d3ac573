/*
 * Moves an avatar along a chain of waypoints, one two-point segment at a time. Start takes the
 * waypoints and the first segment. SetToMove picks a target. Update pushes a 0 to 100 progress
 * value across the segment and steps to the next or previous segment when progress passes either
 * end. WarpTo jumps straight to a waypoint.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AvatarMapController : MonoBehaviour
{
	public PathManager pathContainer;

	public int speed = 5;

	public float sizeToAdd;

	public iTween.EaseType easetype = iTween.EaseType.linear;

	private float avgSpeed;

	public bool orientToPath;

	private Transform[] waypoints;

	private Transform[] currentPath = new Transform[2];

	public int currentPoint;

	private int targetPoint;

	private int lastCurrentPoint;

	private System.Collections.Generic.List<int> pointList = new System.Collections.Generic.List<int>();

	private float progress;

	private float transformPositionZ;

	public virtual void Start()
	{
		waypoints = pathContainer.waypoints;
		transformPositionZ = transform.position.z;
		currentPath[0] = waypoints[currentPoint];
		currentPath[1] = waypoints[currentPoint + 1];
		// Progress units per second, where 100 units span the segment. With speed 5 and a segment
		// 250 long this gives 2, so the segment takes distance divided by speed, 50 seconds.
		avgSpeed = speed / Vector3.Distance(currentPath[0].position, currentPath[1].position) * 100;
	}

	public virtual void Update()
	{
		if (currentPoint > targetPoint)
		{
			progress -= Time.deltaTime * avgSpeed;
		}
		else if (currentPoint < targetPoint)
		{
			progress += Time.deltaTime * avgSpeed;
		}
		// Progress fell below zero while moving back, so switch to the previous segment and start
		// at its far end.
		if (!(progress >= 0) && currentPoint > 0)
		{
			currentPath[0] = waypoints[currentPoint - 1];
			currentPath[1] = waypoints[currentPoint];
			currentPoint--;
			progress = 100;
			avgSpeed = speed / Vector3.Distance(currentPath[0].position, currentPath[1].position) * 100;
		}
		else if (lastCurrentPoint > targetPoint && currentPoint == targetPoint && !(progress <= 0))
		{
			progress -= Time.deltaTime * avgSpeed;
			if (!(progress >= 0))
			{
				progress = 0;
			}
		}
		else if (!(progress <= 100) && (currentPoint < waypoints.Length - 1))
		{
			// Progress passed 100, so advance. If the new point is the target, the segment
			// collapses onto that one waypoint, and the speed is not recomputed because the
			// distance would be zero.
			currentPoint++;
			if (currentPoint != targetPoint)
			{
				currentPath[0] = waypoints[currentPoint];
				currentPath[1] = waypoints[currentPoint + 1];
			}
			else
			{
				currentPath[0] = waypoints[currentPoint];
				currentPath[1] = waypoints[currentPoint];
			}
			progress = 0;
			if (currentPoint != targetPoint)
			{
				avgSpeed = speed / Vector3.Distance(currentPath[0].position, currentPath[1].position) * 100;
			}
		}
		else
		{
			if (!(progress > 0))
			{
				progress = 0;
			}
			if (!(progress < 100))
			{
				progress = 100f;
			}
		}
		transform.position = GetPointOnPath(progress / 100f);
	}

	public virtual Vector3 GetPointOnPath(float number)
	{
		// iTween interpolates along the segment. sizeToAdd lifts the result on y, and the z
		// recorded in Start is added to the path's z.
		return iTween.PointOnPath(currentPath, number) + new Vector3(0, sizeToAdd, transformPositionZ);
	}

	public virtual void SetToMove(int tgPoint)
	{
		lastCurrentPoint = currentPoint;
		// tgPoint counts waypoints from 1 and the array counts from 0. Backward moves need no
		// setup here, because Update lowers progress until it crosses into earlier segments.
		targetPoint = tgPoint - 1;
		if (currentPoint < targetPoint)
		{
			avgSpeed = speed / Vector3.Distance(waypoints[currentPoint].position, waypoints[currentPoint + 1].position) * 100;
			currentPath[0] = waypoints[currentPoint];
			currentPath[1] = waypoints[currentPoint + 1];
		}
	}

	public virtual void WarpTo(int tgPoint, GameObject btObj)
	{
		// Skips the warp when the avatar already stands on this point.
		if (currentPoint == tgPoint - 1 && targetPoint == currentPoint && progress == 0)
		{
			return;
		}
		Debug.Log("in WarpTo");
		lastCurrentPoint = tgPoint - 1;
		currentPoint = tgPoint - 1;
		targetPoint = tgPoint - 1;
		currentPath[0] = waypoints[currentPoint];
		currentPath[1] = waypoints[currentPoint];
		Debug.Log((((("tgPoint : " + tgPoint) + " positionPath : ") + waypoints[currentPoint].position) as object));
		transform.localPosition = new Vector3(btObj.transform.localPosition.x, btObj.transform.localPosition.y, transform.localPosition.z);
		Debug.Log((((("localPosition : " + transform.localPosition) + " btLocalPosition : ") + btObj.transform.localPosition) as object));
	}

	public AvatarMapController()
	{
		currentPath = new Transform[2];
		pointList = new System.Collections.Generic.List<int>();
	}
}
