// Stand-in for the Unity engine (UnityEngine): Physics (raycasts against collider shapes, trigger and collision messages,
// simple rigidbody motion, OnMouseDown/Drag/Up dispatch), colliders, Rigidbody, Collision.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
	public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

	// A collider's world shape: a capsule (segment a-b with radius r; a sphere when a == b) or an oriented box.
	internal struct Shape
	{
		public bool box;
		public Vector3 a, b; public float r;
		public Vector3 c; public Quaternion q; public Vector3 h;
	}

	public class Collider : Component
	{
		internal bool m_Enabled = true;
		public bool isTrigger;
		public float contactOffset = 0.01f;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		internal virtual Shape WorldShape() { Vector3 p = transform.position; return new Shape { a = p, b = p }; }
		internal bool Usable => Alive(this) && m_Enabled && gameObject != null && gameObject.activeInHierarchy;

		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { var rb = t.gameObject.GetComponent(typeof(Rigidbody)) as Rigidbody; if (rb != null) return rb; } return null; }
		}
		public Bounds bounds => Physics.BoundsOf(WorldShape());
		public Vector3 ClosestPointOnBounds(Vector3 p) => bounds.ClosestPoint(p);
		public Vector3 ClosestPoint(Vector3 p) => Physics.ClosestPoint(WorldShape(), p);
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			float t; Vector3 n;
			if (!Usable || !Physics.RayShape(WorldShape(), ray.origin, ray.direction, out t, out n) || t > maxDistance) return false;
			hitInfo = new RaycastHit { m_Collider = this, point = ray.GetPoint(t), normal = n, distance = t };
			return true;
		}

		internal static Vector3 AbsScale(Transform t) { Vector3 s = t.lossyScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Shape WorldShape()
		{
			Vector3 s = AbsScale(transform), c = transform.TransformPoint(center);
			return new Shape { a = c, b = c, r = radius * Math.Max(s.x, Math.Max(s.y, s.z)) };
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1; // 0 = X, 1 = Y, 2 = Z
		internal override Shape WorldShape()
		{
			Vector3 s = AbsScale(transform), c = transform.TransformPoint(center);
			int d = Mathf.Clamp(direction, 0, 2);
			float along = s[d], across = Math.Max(s[(d + 1) % 3], s[(d + 2) % 3]);
			float r = radius * across, half = Math.Max(0f, height * along / 2f - r);
			Vector3 axis = Vector3.zero; axis[d] = 1f;
			axis = transform.rotation * axis;
			return new Shape { a = c - axis * half, b = c + axis * half, r = r };
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
		internal override Shape WorldShape()
		{
			return new Shape { box = true, c = transform.TransformPoint(center), q = transform.rotation, h = Vector3.Scale(size, AbsScale(transform)) * 0.5f };
		}
	}

	// No meshes here: a mesh collider takes the unit cube of its transform as its shape.
	public class MeshCollider : Collider
	{
		public bool convex;
		internal override Shape WorldShape() => new Shape { box = true, c = transform.position, q = transform.rotation, h = AbsScale(transform) * 0.5f };
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool detectCollisions = true;
		public float maxAngularVelocity = 7f;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;
		bool sleeping;

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);

		// Forces change the velocity at once, over one fixed step (Engine.Step) for Force and Acceleration.
		static Vector3 Delta(Vector3 f, ForceMode mode, float m)
		{
			switch (mode)
			{
				case ForceMode.Force: return f * (Engine.Step / Math.Max(m, 1e-7f));
				case ForceMode.Acceleration: return f * Engine.Step;
				case ForceMode.Impulse: return f / Math.Max(m, 1e-7f);
				default: return f;
			}
		}
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { if (!isKinematic) { velocity += Delta(force, mode, mass); sleeping = false; } }
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
		}
		/// <summary>
		/// Torque is divided by mass alone in this stub, so a body's shape and size never change
		/// how fast it spins up. Unity uses the body's inertia tensor instead.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { if (!isKinematic) { angularVelocity += Delta(torque, mode, mass); sleeping = false; } }
		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddTorque(new Vector3(x, y, z), mode);
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => AddTorque(transform.rotation * torque, mode);
		// Linear fall-off to zero at radius (no fall-off when radius is 0); no push when the body sits at the explosion point.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 p = worldCenterOfMass, e = explosionPosition - new Vector3(0, upwardsModifier, 0);
			Vector3 d = p - e;
			float dist = (p - explosionPosition).magnitude;
			if (explosionRadius > 0 && dist > explosionRadius) return;
			if (d.sqrMagnitude < 1e-10f) return;
			float k = explosionRadius > 0 ? 1f - dist / explosionRadius : 1f;
			AddForce(d.normalized * (explosionForce * k), mode);
		}
		/// <summary>
		/// The transform moves at once here. Unity applies MovePosition and MoveRotation during the
		/// next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void Sleep() { sleeping = true; velocity = angularVelocity = Vector3.zero; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() => sleeping;
		public Vector3 GetPointVelocity(Vector3 worldPoint) => velocity + Vector3.Cross(angularVelocity, worldPoint - worldCenterOfMass);

		// One step of motion: no ground is simulated, so gravity is kept as a setting but not integrated.
		internal void Integrate(float dt)
		{
			if (isKinematic || dt <= 0f || sleeping) return;
			if (drag > 0) velocity *= 1f / (1f + drag * dt);
			if (angularDrag > 0) angularVelocity *= 1f / (1f + angularDrag * dt);
			if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
			var k = constraints;
			if ((k & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((k & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((k & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			if ((k & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0;
			if ((k & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0;
			if ((k & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0;
			if (velocity.sqrMagnitude > 0) transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 1e-6f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public Collider thisCollider { get; internal set; }
		public Collider otherCollider { get; internal set; }
	}

	// What one side of a collision is told about the other.
	public class Collision
	{
		internal Collider m_Other;
		internal Vector3 m_RelVel;
		internal ContactPoint[] m_Contacts;
		public Collider collider => m_Other;
		public GameObject gameObject => m_Other != null ? m_Other.gameObject : null;
		public Transform transform => m_Other != null ? m_Other.transform : null;
		public Rigidbody rigidbody => m_Other != null ? m_Other.attachedRigidbody : null;
		public Vector3 relativeVelocity => m_RelVel;
		public ContactPoint[] contacts => m_Contacts;
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
		public static bool queriesHitTriggers { get; set; } = true;
		public static bool raycastsHitTriggers { get { return queriesHitTriggers; } set { queriesHitTriggers = value; } }
		public static float bounceThreshold { get; set; } = 2f;

		static readonly int[] layerIgnore = new int[32];
		static readonly HashSet<Pair> ignoredPairs = new HashSet<Pair>();
		static Dictionary<Pair, bool> contacts = new Dictionary<Pair, bool>(); // value: trigger pair
		static Collider mouseTarget;

		static Physics() { Engine.Resetting += () => { contacts.Clear(); ignoredPairs.Clear(); mouseTarget = null; Media.ResetState(); Rendering.ResetState(); }; }

		// An unordered pair of colliders, compared by reference.
		internal struct Pair : IEquatable<Pair>
		{
			public readonly Collider a, b;
			public Pair(Collider a, Collider b) { this.a = a; this.b = b; }
			public bool Equals(Pair o) => (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
			public override bool Equals(object o) => o is Pair p && Equals(p);
			public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) + RuntimeHelpers.GetHashCode(b);
		}

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
		{
			if (a == null || b == null) return;
			if (ignore) ignoredPairs.Add(new Pair(a, b)); else ignoredPairs.Remove(new Pair(a, b));
		}
		public static bool GetIgnoreCollision(Collider a, Collider b) => ignoredPairs.Contains(new Pair(a, b));
		public static void IgnoreLayerCollision(int l1, int l2, bool ignore = true)
		{
			if (l1 < 0 || l1 > 31 || l2 < 0 || l2 > 31) return;
			if (ignore) { layerIgnore[l1] |= 1 << l2; layerIgnore[l2] |= 1 << l1; }
			else { layerIgnore[l1] &= ~(1 << l2); layerIgnore[l2] &= ~(1 << l1); }
		}
		public static bool GetIgnoreLayerCollision(int l1, int l2) => l1 >= 0 && l1 < 32 && l2 >= 0 && l2 < 32 && (layerIgnore[l1] & (1 << l2)) != 0;

		// ---------------- queries ----------------
		static IEnumerable<Collider> Queryable(int layerMask, QueryTriggerInteraction q)
		{
			bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
			foreach (Collider c in Engine.Live<Collider>())
				if (c.Usable && (layerMask & (1 << c.gameObject.layer)) != 0 && (triggers || !c.isTrigger)) yield return c;
		}
		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction q, bool all)
		{
			var hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			if (d.sqrMagnitude < 0.5f) return hits;
			RaycastHit best = default(RaycastHit); bool any = false;
			foreach (Collider c in Queryable(layerMask, q))
			{
				float t; Vector3 n;
				if (!RayShape(c.WorldShape(), origin, d, out t, out n) || t > maxDistance) continue;
				var h = new RaycastHit { m_Collider = c, point = origin + d * t, normal = n, distance = t };
				if (all) hits.Add(h);
				else if (!any || t < best.distance) { best = h; any = true; }
			}
			if (!all && any) hits.Add(best);
			// Hits come back sorted by distance in this stub. Unity gives no guaranteed order for
			// RaycastAll results.
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
			=> Cast(origin, direction, maxDistance, layerMask, q, false).Count > 0;
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			var l = Cast(origin, direction, maxDistance, layerMask, q, false);
			hitInfo = l.Count > 0 ? l[0] : default(RaycastHit);
			return l.Count > 0;
		}
		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
			=> Raycast(ray.origin, ray.direction, maxDistance, layerMask, q);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
			=> Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, q);
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
			=> Cast(ray.origin, ray.direction, maxDistance, layerMask, q, true).ToArray();
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
			=> Cast(origin, direction, maxDistance, layerMask, q, true).ToArray();
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) => Raycast(start, end - start, (end - start).magnitude, layerMask);
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) => Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction q = QueryTriggerInteraction.UseGlobal)
		{
			var s = new Shape { a = position, b = position, r = radius };
			var l = new List<Collider>();
			foreach (Collider c in Queryable(layerMask, q)) if (Overlap(s, c.WorldShape())) l.Add(c);
			return l.ToArray();
		}
		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) => OverlapSphere(position, radius, layerMask).Length > 0;

		// ---------------- the per-frame step (called by Engine.Frame after FixedUpdate) ----------------
		internal static void EngineStep()
		{
			// Bodies advance by the frame's delta time exactly once per frame here. Unity steps
			// physics by Time.fixedDeltaTime, zero or more times per frame.
			float dt = Time.deltaTime;
			var colliders = new List<Collider>();
			var bodies = new List<Rigidbody>();
			var agents = new List<NavMeshAgent>();
			foreach (Component c in Engine.Live<Component>())
			{
				if (c is Collider col) { if (col.Usable) colliders.Add(col); }
				else if (c is Rigidbody rb) bodies.Add(rb);
				else if (c is NavMeshAgent ag) agents.Add(ag);
			}
			foreach (NavMeshAgent ag in agents) if (Object.Alive(ag) && ag.enabled && ag.gameObject.activeInHierarchy) ag.StepMove(dt);
			foreach (Rigidbody rb in bodies) if (Object.Alive(rb) && rb.gameObject.activeInHierarchy) rb.Integrate(dt);
			// Contacts only send messages in this stub: overlapping solid colliders are never
			// pushed apart, bounced or slowed. Unity resolves such contacts.
			Contacts(colliders);
			MouseEvents();
		}

		static void Contacts(List<Collider> colliders)
		{
			int n = colliders.Count;
			var shapes = new Shape[n]; var boxes = new Bounds[n]; var rbs = new Rigidbody[n]; var order = new int[n];
			for (int i = 0; i < n; i++) { shapes[i] = colliders[i].WorldShape(); boxes[i] = BoundsOf(shapes[i]); rbs[i] = colliders[i].attachedRigidbody; order[i] = i; }
			Array.Sort(order, (x, y) => boxes[x].min.x.CompareTo(boxes[y].min.x));
			var now = new Dictionary<Pair, bool>();
			var events = new List<KeyValuePair<Pair, string>>();
			for (int oi = 0; oi < n; oi++)
			{
				int i = order[oi];
				Collider a = colliders[i];
				float maxX = boxes[i].max.x;
				for (int oj = oi + 1; oj < n; oj++)
				{
					int j = order[oj];
					if (boxes[j].min.x > maxX) break;
					Collider b = colliders[j];
					if (ReferenceEquals(a.gameObject, b.gameObject) || !boxes[i].Intersects(boxes[j])) continue;
					if (rbs[i] != null && ReferenceEquals(rbs[i], rbs[j])) continue;
					if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
					var key = new Pair(a, b);
					if (ignoredPairs.Contains(key)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					// Trigger pairs pass here even when neither collider has a Rigidbody. Unity
					// sends trigger messages only when at least one of the two colliders has a
					// Rigidbody.
					if (!trigger && !(Dynamic(rbs[i]) || Dynamic(rbs[j]))) continue;
					if (!Overlap(shapes[i], shapes[j])) continue;
					now[key] = trigger;
				}
			}
			foreach (var kv in now)
			{
				bool was;
				string kind = kv.Value ? "OnTrigger" : "OnCollision";
				if (contacts.TryGetValue(kv.Key, out was))
				{
					if (was == kv.Value) { events.Add(new KeyValuePair<Pair, string>(kv.Key, kind + "Stay")); continue; }
					events.Add(new KeyValuePair<Pair, string>(kv.Key, (was ? "OnTrigger" : "OnCollision") + "Exit"));
				}
				events.Add(new KeyValuePair<Pair, string>(kv.Key, kind + "Enter"));
			}
			foreach (var kv in contacts)
				if (!now.ContainsKey(kv.Key)) events.Add(new KeyValuePair<Pair, string>(kv.Key, (kv.Value ? "OnTrigger" : "OnCollision") + "Exit"));
			contacts = now;
			foreach (var e in events) { Deliver(e.Key.a, e.Key.b, e.Value); Deliver(e.Key.b, e.Key.a, e.Value); }
		}
		static bool Dynamic(Rigidbody rb) => rb != null && !rb.isKinematic && rb.detectCollisions;

		static void Deliver(Collider self, Collider other, string message)
		{
			if (!Object.Alive(self) || self.gameObject == null || !Object.Alive(self.gameObject)) return;
			object arg = other;
			if (message.StartsWith("OnCollision"))
			{
				Rigidbody ra = self.attachedRigidbody, rb = Object.Alive(other) ? other.attachedRigidbody : null;
				Vector3 rel = (rb != null ? rb.velocity : Vector3.zero) - (ra != null ? ra.velocity : Vector3.zero);
				Vector3 p = Object.Alive(other) ? ClosestPoint(other.WorldShape(), self.transform.position) : self.transform.position;
				Vector3 nrm = (self.transform.position - p).normalized;
				// Each Collision here carries one contact point: the closest point on the other
				// shape to this object's position, with the normal pointing back toward this
				// object. Unity reports the actual contact points of the touching shapes.
				arg = new Collision { m_Other = other, m_RelVel = rel, m_Contacts = new[] { new ContactPoint { point = p, normal = nrm, thisCollider = self, otherCollider = other } } };
			}
			GameObject go = self.gameObject;
			Rigidbody body = self.attachedRigidbody;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			// As in Unity, a compound body hears about its child colliders' contacts too.
			if (body != null && !ReferenceEquals(body.gameObject, go) && Object.Alive(body.gameObject))
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// OnMouseDown on the collider under the mouse when the left button goes down, OnMouseDrag while it stays down,
		// OnMouseUp (and OnMouseUpAsButton when still over it) on release; the ray is Camera.main's.
		static void MouseEvents()
		{
			// Only down, drag, up and up-as-button are sent here. Unity also sends OnMouseEnter,
			// OnMouseOver and OnMouseExit.
			bool down = Input.GetMouseButtonDown(0), held = Input.GetMouseButton(0), up = Input.GetMouseButtonUp(0);
			if (down)
			{
				Collider hit = UnderMouse();
				mouseTarget = hit;
				if (hit != null) hit.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			}
			else if (held && mouseTarget != null && Object.Alive(mouseTarget))
				mouseTarget.gameObject.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
			if ((up || !held) && (object)mouseTarget != null)
			{
				Collider t = mouseTarget;
				mouseTarget = null;
				if (Object.Alive(t))
				{
					bool over = UnderMouse() == (object)t;
					if (over) t.gameObject.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
					t.gameObject.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		static Collider UnderMouse()
		{
			Camera cam = Camera.main;
			if (cam == null) return null;
			RaycastHit h;
			return Raycast(cam.ScreenPointToRay(Input.mousePosition), out h, Mathf.Infinity, cam.cullingMask & cam.eventMask & DefaultRaycastLayers) ? h.collider : null;
		}

		// ---------------- geometry ----------------
		internal static Bounds BoundsOf(Shape s)
		{
			if (!s.box)
			{
				var b = new Bounds(); b.SetMinMax(Vector3.Min(s.a, s.b) - Vector3.one * s.r, Vector3.Max(s.a, s.b) + Vector3.one * s.r);
				return b;
			}
			Vector3 ax = s.q * Vector3.right, ay = s.q * Vector3.up, az = s.q * Vector3.forward;
			Vector3 e = new Vector3(
				Math.Abs(ax.x) * s.h.x + Math.Abs(ay.x) * s.h.y + Math.Abs(az.x) * s.h.z,
				Math.Abs(ax.y) * s.h.x + Math.Abs(ay.y) * s.h.y + Math.Abs(az.y) * s.h.z,
				Math.Abs(ax.z) * s.h.x + Math.Abs(ay.z) * s.h.y + Math.Abs(az.z) * s.h.z);
			return new Bounds(s.c, e * 2f);
		}

		internal static Vector3 ClosestPoint(Shape s, Vector3 p)
		{
			if (s.box)
			{
				Vector3 l = Quaternion.Inverse(s.q) * (p - s.c);
				l = new Vector3(Mathf.Clamp(l.x, -s.h.x, s.h.x), Mathf.Clamp(l.y, -s.h.y, s.h.y), Mathf.Clamp(l.z, -s.h.z, s.h.z));
				return s.c + s.q * l;
			}
			Vector3 on = ClosestOnSegment(s.a, s.b, p), d = p - on;
			float m = d.magnitude;
			return m <= s.r ? p : on + d / m * s.r;
		}

		static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
		{
			Vector3 ab = b - a;
			float l2 = ab.sqrMagnitude;
			if (l2 < 1e-12f) return a;
			return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l2);
		}

		static float SegSegDist2(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2)
		{
			Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
			float a = d1.sqrMagnitude, e = d2.sqrMagnitude, f = Vector3.Dot(d2, r), s, t;
			if (a <= 1e-12f && e <= 1e-12f) return r.sqrMagnitude;
			if (a <= 1e-12f) { s = 0; t = Mathf.Clamp01(f / e); }
			else
			{
				float c = Vector3.Dot(d1, r);
				if (e <= 1e-12f) { t = 0; s = Mathf.Clamp01(-c / a); }
				else
				{
					float b = Vector3.Dot(d1, d2), den = a * e - b * b;
					s = den > 1e-12f ? Mathf.Clamp01((b * f - c * e) / den) : 0;
					t = (b * s + f) / e;
					if (t < 0) { t = 0; s = Mathf.Clamp01(-c / a); }
					else if (t > 1) { t = 1; s = Mathf.Clamp01((b - c) / a); }
				}
			}
			return ((p1 + d1 * s) - (p2 + d2 * t)).sqrMagnitude;
		}

		static float PointBoxDist2(Shape box, Vector3 p) => (ClosestPoint(box, p) - p).sqrMagnitude;

		internal static bool Overlap(Shape x, Shape y)
		{
			if (!x.box && !y.box) { float r = x.r + y.r; return SegSegDist2(x.a, x.b, y.a, y.b) <= r * r; }
			if (x.box && y.box) return BoxBox(x, y);
			Shape box = x.box ? x : y, cap = x.box ? y : x;
			// the distance from a point moving along the segment to the box is convex: golden-section search
			float lo = 0, hi = 1, r2 = cap.r * cap.r;
			const float g = 0.618034f;
			for (int i = 0; i < 24; i++)
			{
				float m1 = hi - g * (hi - lo), m2 = lo + g * (hi - lo);
				if (PointBoxDist2(box, Vector3.LerpUnclamped(cap.a, cap.b, m1)) < PointBoxDist2(box, Vector3.LerpUnclamped(cap.a, cap.b, m2))) hi = m2; else lo = m1;
			}
			return PointBoxDist2(box, Vector3.LerpUnclamped(cap.a, cap.b, (lo + hi) / 2)) <= r2
				|| PointBoxDist2(box, cap.a) <= r2 || PointBoxDist2(box, cap.b) <= r2;
		}

		static bool BoxBox(Shape A, Shape B)
		{
			Vector3[] a = { A.q * Vector3.right, A.q * Vector3.up, A.q * Vector3.forward };
			Vector3[] b = { B.q * Vector3.right, B.q * Vector3.up, B.q * Vector3.forward };
			Vector3 t = B.c - A.c;
			var axes = new List<Vector3>(15);
			axes.AddRange(a); axes.AddRange(b);
			for (int i = 0; i < 3; i++) for (int j = 0; j < 3; j++) { Vector3 c = Vector3.Cross(a[i], b[j]); if (c.sqrMagnitude > 1e-8f) axes.Add(c); }
			foreach (Vector3 L in axes)
			{
				float ra = 0, rb = 0;
				for (int i = 0; i < 3; i++) { ra += A.h[i] * Math.Abs(Vector3.Dot(a[i], L)); rb += B.h[i] * Math.Abs(Vector3.Dot(b[i], L)); }
				if (Math.Abs(Vector3.Dot(t, L)) > ra + rb) return false;
			}
			return true;
		}

		// Entry distance of a ray (unit direction) into a shape; a ray starting inside the shape does not hit it, as in Unity.
		internal static bool RayShape(Shape s, Vector3 o, Vector3 d, out float t, out Vector3 n)
		{
			t = 0; n = Vector3.up;
			if (s.box)
			{
				Quaternion inv = Quaternion.Inverse(s.q);
				Vector3 lo = inv * (o - s.c), ld = inv * d;
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = -1; float sign = 0;
				for (int i = 0; i < 3; i++)
				{
					if (Math.Abs(ld[i]) < 1e-9f) { if (Math.Abs(lo[i]) > s.h[i]) return false; continue; }
					float t1 = (-s.h[i] - lo[i]) / ld[i], t2 = (s.h[i] - lo[i]) / ld[i];
					if (t1 > t2) { float k = t1; t1 = t2; t2 = k; }
					if (t1 > tmin) { tmin = t1; axis = i; sign = ld[i] > 0 ? -1 : 1; }
					if (t2 < tmax) tmax = t2;
					if (tmin > tmax) return false;
				}
				if (axis < 0 || tmin < 0 || tmax < 0) return false;
				Vector3 ln = Vector3.zero; ln[axis] = sign;
				t = tmin; n = s.q * ln;
				return true;
			}
			if (SegDist2Point(s.a, s.b, o) <= s.r * s.r) return false;
			bool any = false; float best = float.PositiveInfinity; Vector3 bn = Vector3.up;
			foreach (Vector3 c in new[] { s.a, s.b })
			{
				Vector3 m = o - c;
				float bq = Vector3.Dot(m, d), cq = m.sqrMagnitude - s.r * s.r, disc = bq * bq - cq;
				if (bq > 0 || disc < 0) continue;
				float tt = -bq - (float)Math.Sqrt(disc);
				if (tt >= 0 && tt < best) { best = tt; bn = (o + d * tt - c).normalized; any = true; }
			}
			Vector3 ab = s.b - s.a;
			float len = ab.magnitude;
			if (len > 1e-6f)
			{
				Vector3 u = ab / len, m = o - s.a;
				Vector3 md = m - u * Vector3.Dot(m, u), dd = d - u * Vector3.Dot(d, u);
				float A = dd.sqrMagnitude;
				if (A > 1e-12f)
				{
					float B = Vector3.Dot(md, dd), C = md.sqrMagnitude - s.r * s.r, disc = B * B - A * C;
					if (disc >= 0)
					{
						float tt = (-B - (float)Math.Sqrt(disc)) / A;
						float along = Vector3.Dot(m + d * tt, u);
						if (tt >= 0 && along >= 0 && along <= len && tt < best) { best = tt; Vector3 p = o + d * tt; bn = (p - (s.a + u * along)).normalized; any = true; }
					}
				}
			}
			t = best; n = bn;
			return any;
		}
		static float SegDist2Point(Vector3 a, Vector3 b, Vector3 p) => (ClosestOnSegment(a, b, p) - p).sqrMagnitude;
	}
}
