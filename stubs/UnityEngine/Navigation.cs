// Stand-in for the Unity engine (UnityEngine, pre-5.5 navigation namespace): NavMeshAgent walks straight to its destination
// on a flat nav mesh (in the horizontal plane, at its own height); NavMesh.CalculatePath gives the straight path.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Moves an agent in a straight line toward its destination in the horizontal plane, with
	/// NavMesh queries that accept every position. StepMove advances the transform each step and
	/// clears the path on arrival, and the path property rebuilds a two-corner path from the
	/// current position to the goal.
	/// </summary>
	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }
	public enum ObstacleAvoidanceType { NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, MedQualityObstacleAvoidance = 2, GoodQualityObstacleAvoidance = 3, HighQualityObstacleAvoidance = 4 }

	public sealed class NavMeshPath
	{
		internal Vector3[] m_Corners = new Vector3[0];
		public Vector3[] corners => (Vector3[])m_Corners.Clone();
		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
		public void ClearCorners() { m_Corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
		public int GetCornersNonAlloc(Vector3[] results) { int n = Math.Min(results.Length, m_Corners.Length); Array.Copy(m_Corners, results, n); return n; }
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public int mask { get; set; }
		public bool hit { get; set; }
	}

	public static class NavMesh
	{
		public const int AllAreas = -1;
		/// <summary>
		/// Ignores the area mask and the mesh, and always gives a complete two-corner straight
		/// path, unlike Unity, which searches the baked nav mesh.
		/// </summary>
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			if (path == null) return false;
			path.m_Corners = new[] { sourcePosition, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}
		/// <summary>
		/// Always succeeds at the source position, unlike Unity, which returns false when no nav
		/// mesh lies within maxDistance.
		/// </summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0, mask = 1, hit = true };
			return true;
		}
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = targetPosition, normal = Vector3.up, distance = Vector3.Distance(sourcePosition, targetPosition), mask = 1, hit = false };
			return false;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float acceleration = 8f;
		public float stoppingDistance;
		public bool autoBraking = true;
		public bool autoRepath = true;
		public bool autoTraverseOffMeshLink = true;
		public float radius = 0.5f;
		public float height = 2f;
		public float baseOffset;
		public bool updatePosition = true;
		public bool updateRotation = true;
		public int areaMask = -1;
		public int avoidancePriority = 50;
		public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
		Vector3 m_Destination;
		bool m_HasDestination, m_HasPath, m_Stopped;
		Vector3 m_Velocity;

		// Flat nav mesh: the goal is the destination at the agent's own height.
		Vector3 Goal { get { Vector3 p = transform.position; return new Vector3(m_Destination.x, p.y, m_Destination.z); } }

		public Vector3 destination { get { return m_HasDestination ? m_Destination : transform.position; } set { SetDestination(value); } }
		public bool SetDestination(Vector3 target)
		{
			m_Destination = target; m_HasDestination = true; m_HasPath = true;
			return true;
		}
		public bool hasPath => m_HasPath;
		public bool pathPending => false;
		public bool isPathStale => false;
		public bool isOnNavMesh => true;
		public bool isOnOffMeshLink => false;
		public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
		public float remainingDistance => m_HasPath ? Vector3.Distance(transform.position, Goal) : 0f;
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public Vector3 desiredVelocity => m_HasPath && !m_Stopped ? (Goal - transform.position).normalized * speed : Vector3.zero;
		public Vector3 steeringTarget => m_HasPath ? Goal : transform.position;
		public Vector3 nextPosition { get { return transform.position; } set { transform.position = value; } }
		public bool isStopped { get { return m_Stopped; } set { m_Stopped = value; if (value) m_Velocity = Vector3.zero; } }
		public NavMeshPath path
		{
			get { var p = new NavMeshPath(); if (m_HasPath) NavMesh.CalculatePath(transform.position, Goal, areaMask, p); return p; }
			set { SetPath(value); }
		}
		public bool SetPath(NavMeshPath p)
		{
			if (p == null || p.m_Corners.Length == 0) { ResetPath(); return false; }
			return SetDestination(p.m_Corners[p.m_Corners.Length - 1]);
		}
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath p) => NavMesh.CalculatePath(transform.position, targetPosition, areaMask, p);
		public void Stop() { isStopped = true; }
		public void Stop(bool stopUpdates) { isStopped = true; }
		public void Resume() { m_Stopped = false; }
		public void ResetPath() { m_HasPath = false; m_Velocity = Vector3.zero; }
		public bool Warp(Vector3 newPosition) { transform.position = newPosition; m_HasPath = false; m_Velocity = Vector3.zero; return true; }
		public void Move(Vector3 offset) { transform.position += new Vector3(offset.x, 0, offset.z); }
		public bool SamplePathPosition(int areaMask, float maxDistance, out NavMeshHit hit) { hit = new NavMeshHit { position = transform.position, hit = false }; return false; }

		// One step (Physics.EngineStep): straight toward the destination at speed, stopping within stoppingDistance,
		// turning to face the direction of travel; the path is done (hasPath false) on arrival.
		internal void StepMove(float dt)
		{
			if (!m_HasPath) { m_Velocity = Vector3.zero; return; }
			if (m_Stopped || dt <= 0f) { m_Velocity = Vector3.zero; return; }
			Vector3 pos = transform.position, d = Goal - pos;
			float dist = d.magnitude, stop = Math.Max(0f, stoppingDistance);
			if (dist <= stop + 1e-4f) { Arrive(); return; }
			Vector3 dir = d / dist;
			float step = Math.Min(speed * dt, dist - stop);
			if (updatePosition) transform.position = pos + dir * step;
			m_Velocity = dir * (step / dt);
			if (updateRotation) transform.rotation = Quaternion.LookRotation(dir);
			if (dist - step <= stop + 1e-4f) Arrive();
		}
		void Arrive() { m_HasPath = false; m_Velocity = Vector3.zero; }
	}
}
