// Stand-in for Unity's physics: Rigidbody (velocity, forces, drag; moved each fixed step), colliders as simple
// shapes (sphere; box and capsule by their world bounding box), trigger messages, ray and sphere queries, layers.
// No collision response and no gravity.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2 }

	public struct LayerMask
	{
		// Unity's built-in layers, then the game's layers from 8.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Enemy", "Player", "PlayerBullets", "Ground" };
		public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);
		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
			return mask;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; }
		public Vector3 point { get; }
		internal readonly float distance;
		internal RaycastHit(Collider c, Vector3 p, float d) { collider = c; point = p; distance = d; }
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Mass is fixed at 1 and has no setter, so a force or impulse changes velocity by its full
		/// size. maxAngularVelocity is fixed too. Unity's mass also defaults to 1, but both values
		/// can be set there.
		/// </summary>
		const float mass = 1f, maxAngularVelocity = 7f;
		Vector3 force, torque, dv, dw; // pending until the next step: per-second forces and instant changes
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool isKinematic { get; set; }
		public Vector3 position => transform.position;

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => Add(ref this.force, ref dv, transform.rotation * force, mode);
		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => Add(ref this.torque, ref dw, transform.rotation * torque, mode);
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			Add(ref this.force, ref dv, force, mode);
			Add(ref torque, ref dw, Vector3.Cross(position - transform.position, force), mode);
		}
		static void Add(ref Vector3 perSecond, ref Vector3 instant, Vector3 f, ForceMode mode)
		{
			if (mode == ForceMode.Force) perSecond += f / mass;
			else instant += mode == ForceMode.Impulse ? f / mass : f;
		}

		// One fixed step: forces to velocity, drag, then move and turn the transform.
		internal void Integrate(float dt)
		{
			Vector3 f = force, t = torque, v0 = dv, w0 = dw;
			force = torque = dv = dw = Vector3.zero;
			if (isKinematic) return;
			Vector3 v = (velocity + f * dt + v0) * MathF.Max(0f, 1f - drag * dt);
			Vector3 w = (angularVelocity + t * dt + w0) * MathF.Max(0f, 1f - angularDrag * dt);
			if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
			velocity = v; angularVelocity = w;
			Transform tr = transform;
			if (v.sqrMagnitude > 0f) tr.position += v * dt;
			if (w.sqrMagnitude > 0f) tr.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * tr.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		internal Rigidbody body => GetComponentInParent<Rigidbody>();
		internal bool live => this != null && enabled && gameObject.activeInHierarchy;
		// World shape: an axis-aligned box; a sphere also gives its centre and radius.
		internal virtual bool Sphere(out Vector3 c, out float r) { c = transform.position; r = 0f; return false; }
		internal virtual void Box(out Vector3 min, out Vector3 max) { min = max = transform.position; }
		// The world box around a local box (center, half size) of this transform.
		internal void Corners(Vector3 center, Vector3 half, out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue); max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z));
				min = new Vector3(MathF.Min(min.x, p.x), MathF.Min(min.y, p.y), MathF.Min(min.z, p.z));
				max = new Vector3(MathF.Max(max.x, p.x), MathF.Max(max.y, p.y), MathF.Max(max.z, p.z));
			}
		}
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }
		internal override bool Sphere(out Vector3 c, out float r)
		{
			c = transform.TransformPoint(center);
			Vector3 s = Vector3.one;
			for (Transform t = transform; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
			r = radius * MathF.Max(MathF.Abs(s.x), MathF.Max(MathF.Abs(s.y), MathF.Abs(s.z)));
			return true;
		}
		internal override void Box(out Vector3 min, out Vector3 max)
		{
			Sphere(out Vector3 c, out float r);
			min = c - Vector3.one * r; max = c + Vector3.one * r;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }
		internal override void Box(out Vector3 min, out Vector3 max) => Corners(center, size * 0.5f, out min, out max);
	}

	// Along the local Y axis.
	public class CapsuleCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public Vector3 center { get; set; }
		internal override void Box(out Vector3 min, out Vector3 max) =>
			Corners(center, new Vector3(radius, MathF.Max(height * 0.5f, radius), radius), out min, out max);
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2), AllLayers = ~0;

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Cast(origin, direction, maxDistance, layerMask);
			hitInfo = hits.Count > 0 ? hits[0] : default;
			return hits.Count > 0;
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		/// <summary>
		/// The hits come sorted nearest first here, while Unity's RaycastAll gives them in no
		/// guaranteed order.
		/// </summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			Cast(origin, direction, maxDistance, layerMask).ToArray();
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) =>
			Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			var found = new List<Collider>();
			foreach (Collider c in Live(layerMask))
				if (c.Sphere(out Vector3 cc, out float r) ? (cc - position).sqrMagnitude <= (r + radius) * (r + radius) : SphereBox(position, radius, c))
					found.Add(c);
			return found.ToArray();
		}

		static List<Collider> Live(int layerMask)
		{
			var list = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.live && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add(c);
			return list;
		}

		static bool SphereBox(Vector3 c, float r, Collider box)
		{
			box.Box(out Vector3 min, out Vector3 max);
			Vector3 p = new Vector3(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y), Mathf.Clamp(c.z, min.z, max.z));
			return (p - c).sqrMagnitude <= r * r;
		}

		static bool Overlap(Collider a, Collider b)
		{
			bool sa = a.Sphere(out Vector3 ca, out float ra), sb = b.Sphere(out Vector3 cb, out float rb);
			if (sa && sb) return (ca - cb).sqrMagnitude <= (ra + rb) * (ra + rb);
			if (sa) return SphereBox(ca, ra, b);
			if (sb) return SphereBox(cb, rb, a);
			a.Box(out Vector3 amin, out Vector3 amax); b.Box(out Vector3 bmin, out Vector3 bmax);
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}

		// Hits along a ray, nearest first. A collider the ray starts inside is not hit.
		static List<RaycastHit> Cast(Vector3 o, Vector3 d, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			d = d.normalized;
			if (d == Vector3.zero) return hits;
			foreach (Collider c in Live(layerMask))
			{
				float t;
				if (c.Sphere(out Vector3 cc, out float r))
				{
					Vector3 oc = o - cc;
					float b = Vector3.Dot(oc, d), k = oc.sqrMagnitude - r * r, disc = b * b - k;
					if (k <= 0f || disc < 0f) continue;
					t = -b - MathF.Sqrt(disc);
				}
				else
				{
					c.Box(out Vector3 min, out Vector3 max);
					float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
					if (!Slab(o.x, d.x, min.x, max.x, ref t0, ref t1) || !Slab(o.y, d.y, min.y, max.y, ref t0, ref t1) || !Slab(o.z, d.z, min.z, max.z, ref t0, ref t1) || t0 > t1 || t0 <= 0f) continue;
					t = t0;
				}
				if (t >= 0f && t <= maxDistance) hits.Add(new RaycastHit(c, o + d * t, t));
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}
		static bool Slab(float o, float d, float lo, float hi, ref float t0, ref float t1)
		{
			if (MathF.Abs(d) < 1e-9f) return o >= lo && o <= hi;
			float a = (lo - o) / d, b = (hi - o) / d;
			t0 = MathF.Max(t0, MathF.Min(a, b)); t1 = MathF.Min(t1, MathF.Max(a, b));
			return true;
		}

		// Trigger pairs touching after the last step, in the order they began.
		static List<(Collider, Collider)> touching = new List<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touchingSet = new HashSet<(Collider, Collider)>(new PairComparer());

		// Called by the engine after each FixedUpdate pass: move the bodies, then send OnTriggerExit for pairs that
		// parted, OnTriggerEnter for new pairs and OnTriggerStay for the others, to both colliders (and to their
		// Rigidbody's object where that is another object). A pair whose collider was disabled, deactivated or
		// destroyed is dropped without a message.
		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
				if (rb != null && rb.gameObject.activeInHierarchy) rb.Integrate(dt);
			List<Collider> cs = Live(AllLayers);
			var bodies = new Rigidbody[cs.Count];
			for (int i = 0; i < cs.Count; i++) bodies[i] = cs[i].body;
			var now = new List<(Collider, Collider)>();
			var nowSet = new HashSet<(Collider, Collider)>(new PairComparer());
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++)
				{
					// one side a trigger, one side with a Rigidbody, not both on the same Rigidbody
					if (!cs[i].isTrigger && !cs[j].isTrigger || ReferenceEquals(bodies[i], bodies[j])) continue;
					if (Overlap(cs[i], cs[j])) { now.Add((cs[i], cs[j])); nowSet.Add((cs[i], cs[j])); }
				}
			foreach (var p in touching)
				if (!nowSet.Contains(p) && p.Item1.live && p.Item2.live) SendBoth(p, "OnTriggerExit");
			var kept = new List<(Collider, Collider)>();
			foreach (var p in now)
			{
				if (!p.Item1.live || !p.Item2.live) continue;
				kept.Add(p);
				SendBoth(p, touchingSet.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			}
			touching = kept;
			touchingSet = new HashSet<(Collider, Collider)>(kept, new PairComparer());
		}

		static void SendBoth((Collider a, Collider b) p, string message)
		{
			Send(p.a, message, p.b);
			if (p.a.live && p.b.live) Send(p.b, message, p.a);
		}
		static void Send(Collider c, string message, Collider other)
		{
			GameObject go = c.gameObject;
			Rigidbody rb = c.body;
			Engine.SendTrigger(go, message, other);
			if (rb != null && rb.gameObject != go) Engine.SendTrigger(rb.gameObject, message, other);
		}

		internal static void Reset() { touching.Clear(); touchingSet.Clear(); }

		sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
		{
			public bool Equals((Collider, Collider) p, (Collider, Collider) q) =>
				ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2) || ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1);
			public int GetHashCode((Collider, Collider) p) => RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
		}
	}
}
