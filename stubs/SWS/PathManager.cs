// Stand-in for Simple Waypoint System's PathManager: a path of waypoint transforms (global namespace, as the scripts use it).
using UnityEngine;

public class PathManager : MonoBehaviour
{
	public Transform[] waypoints = new Transform[0];

	// Filled from the children, in order, when the host leaves waypoints empty.
	protected virtual void Awake()
	{
		if (waypoints != null && waypoints.Length > 0) return;
		waypoints = new Transform[transform.childCount];
		for (int i = 0; i < waypoints.Length; i++) waypoints[i] = transform.GetChild(i);
	}
}
