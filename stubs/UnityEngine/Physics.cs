// Stand-in for Unity's physics (no solver): axis-aligned box colliders, rigidbodies moved by their velocity,
// enter messages for pairs that start to overlap, ray and sphere queries with layer masks. Also Debug.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		internal const float step = 0.02f;
		const int defaultRaycastLayers = ~(1 << 2);
		internal static HashSet<Tuple<Collider, Collider>> ignored = new HashSet<Tuple<Collider, Collider>>();
		internal static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			ignored.Add(Tuple.Create(collider1, collider2));
			ignored.Add(Tuple.Create(collider2, collider1));
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, -1); }
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders(layerMask))
			{
				Bounds b = c.box;
				Vector3 p = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
				if (Vector3.Distance(p, position) <= radius) found.Add(c);
			}
			return found.ToArray();
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Nearest(Cast(origin, direction, float.PositiveInfinity, defaultRaycastLayers), out hitInfo);
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			return Nearest(Cast(start, end - start, Vector3.Distance(start, end), layerMask), out hitInfo);
		}
		static bool Nearest(List<RaycastHit> hits, out RaycastHit hit)
		{
			hit = new RaycastHit();
			foreach (RaycastHit h in hits) if (hit.collider == null || h.distance < hit.distance) hit = h;
			return hit.collider != null;
		}

		static IEnumerable<Collider> Colliders(int mask)
		{
			foreach (GameObject g in Host.Live())
				if ((mask & (1 << g.layer)) != 0)
					foreach (Component c in g.comps.ToArray())
						if (c is Collider && !c.destroyed) yield return (Collider)c;
		}

		// every box the ray enters within maxDistance (boxes holding the origin are not hit)
		internal static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int mask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 d = Vector3.Normalize(direction);
			if (d == Vector3.zero) return hits;
			foreach (Collider c in Colliders(mask))
			{
				Bounds b = c.box;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, v = i == 0 ? d.x : i == 1 ? d.y : d.z;
					float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
					if (Math.Abs(v) < 1e-9f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (miss || near < 0 || near > far || near > maxDistance) continue;
				RaycastHit h = new RaycastHit();
				h.collider = c;
				h._point = origin + d * near;
				h.distance = near;
				hits.Add(h);
			}
			return hits;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
		}

		// one physics step: move bodies, then raise enter messages and particle hits
		internal static void Step()
		{
			// Velocity is only added to position here, and nothing changes it: there is no
			// gravity, drag or push-back on contact as Unity's solver would apply.
			foreach (GameObject g in Host.Live())
			{
				Rigidbody rb = g.rigidbody;
				if (rb != null) rb.position = rb.position + rb.velocity * step;
			}
			List<Collider> cols = new List<Collider>(Colliders(-1));
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			List<Tuple<Collider, Collider>> enter = new List<Tuple<Collider, Collider>>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = a.body, rb = b.body;
					if ((ra == null && rb == null) || ra == rb || ignored.Contains(Tuple.Create(a, b)) || !Overlap(a.box, b.box)) continue;
					Tuple<Collider, Collider> key = Tuple.Create(a, b);
					now.Add(key);
					if (!touching.Contains(key) && !touching.Contains(Tuple.Create(b, a))) enter.Add(key);
				}
			touching = now;
			// Only enter messages are sent; Unity also sends Stay and Exit messages, which never
			// occur here.
			foreach (Tuple<Collider, Collider> p in enter)
			{
				Collider a = p.Item1, b = p.Item2;
				if (a == null || b == null) continue;
				if (a.isTrigger || b.isTrigger)
				{
					Host.Send(a.go, "OnTriggerEnter", b);
					if (b != null && a != null) Host.Send(b.go, "OnTriggerEnter", a);
				}
				else
				{
					Host.Send(a.go, "OnCollisionEnter", new Collision(b));
					if (b != null && a != null) Host.Send(b.go, "OnCollisionEnter", new Collision(a));
				}
			}
			foreach (GameObject g in Host.Live())
			{
				ParticleEmitter e = g.particleEmitter;
				if (e == null || !e.emit) continue;
				foreach (RaycastHit h in Cast(g.transform.position, g.transform.forward, e.reach, e.layerMask))
					if (h.collider != null && g.activeInHierarchy) Host.Send(g, "OnParticleCollision", h.collider.go);
			}
		}
	}

	public static class Debug
	{
		/// <summary>
		/// This draws nothing; Unity shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
