// Stand-in for Unity's engine (UnityEngine): colliders, ray and sphere casts, trigger overlaps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger;

		internal bool Live => enabled && !destroyed && go.activeInHierarchy;
		// World shape: an oriented box (half extents) or, when sphere, a ball of radius half.x.
		internal virtual bool sphere => false;
		internal virtual Vector3 localCenter => Vector3.zero;
		internal virtual Vector3 WorldHalf() => Vector3.zero;
		internal Vector3 WorldCenter() => transform.TransformPoint(localCenter);

		internal Vector3 ClosestPoint(Vector3 p, Vector3 c, Quaternion r, Vector3 h)
		{
			if (sphere)
			{
				Vector3 d = p - c;
				return d.magnitude <= h.x ? p : c + d.normalized * h.x;
			}
			Vector3 l = Quaternion.Inverse(r) * (p - c);
			l = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
			return c + r * l;
		}

		public Bounds bounds
		{
			get
			{
				Vector3 h = WorldHalf(), c = WorldCenter();
				if (sphere) return new Bounds(c, h * 2);
				Quaternion r = transform.rotation;
				Vector3 a = r * new Vector3(h.x, 0, 0), b = r * new Vector3(0, h.y, 0), z = r * new Vector3(0, 0, h.z);
				var e = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(z.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(z.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(z.z));
				return new Bounds(c, e * 2);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 localCenter => center;
		internal override Vector3 WorldHalf()
		{
			Vector3 s = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override bool sphere => true;
		internal override Vector3 localCenter => center;
		internal override Vector3 WorldHalf()
		{
			Vector3 s = transform.lossyScale;
			float r = Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return new Vector3(r, r, r);
		}
	}

	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get => extents * 2; set => extents = value * 0.5f; }
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
		public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
		public bool Intersects(Bounds b) =>
			min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
	}

	public struct Ray
	{
		Vector3 _origin, _direction;
		public Ray(Vector3 origin, Vector3 direction) { _origin = origin; _direction = direction.normalized; }
		public Vector3 origin { get => _origin; set => _origin = value; }
		public Vector3 direction { get => _direction; set => _direction = value.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		/// <summary>
		/// Always the collider's transform in this stub; Unity gives the transform of the attached
		/// Rigidbody when there is one, else the collider's.
		/// </summary>
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, Mathf.Infinity, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) => Raycast(ray, out hit, distance, DefaultRaycastLayers);
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) =>
			SphereCast(ray.origin, 0, ray.direction, out hit, distance, layerMask);
		public static bool Raycast(Ray ray, float distance, int layerMask) => Raycast(ray, out _, distance, layerMask);

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			var all = Cast(origin, radius, direction, distance, layerMask);
			hit = all.Count > 0 ? all[0] : default;
			return all.Count > 0;
		}
		/// <summary>
		/// Sorted nearest first by Cast; Unity does not guarantee any order for the hits of
		/// SphereCastAll.
		/// </summary>
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance, int layerMask) =>
			Cast(origin, radius, direction, distance, layerMask).ToArray();

		// Hits sorted by distance; a shape the cast starts inside is not hit, as in Unity.
		static List<RaycastHit> Cast(Vector3 o, float radius, Vector3 dir, float distance, int mask)
		{
			var hits = new List<RaycastHit>();
			dir = dir.normalized;
			foreach (var c in Engine.colliders)
			{
				if (!c.Live || (mask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 cen = c.WorldCenter(), h = c.WorldHalf();
				Quaternion r = c.transform.rotation;
				float t;
				if (c.sphere)
				{
					float R = h.x + radius;
					Vector3 oc = o - cen;
					float b = Vector3.Dot(oc, dir), cc = oc.sqrMagnitude - R * R, disc = b * b - cc;
					if (cc <= 0 || disc < 0) continue;
					t = -b - (float)Math.Sqrt(disc);
				}
				else if (radius <= 0)
				{
					Quaternion inv = Quaternion.Inverse(r);
					Vector3 lo = inv * (o - cen), ld = inv * dir;
					float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
					bool miss = false;
					for (int i = 0; i < 3 && !miss; i++)
					{
						float oi = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, di = i == 0 ? ld.x : i == 1 ? ld.y : ld.z, hi = i == 0 ? h.x : i == 1 ? h.y : h.z;
						if (Math.Abs(di) < 1e-8f) { miss = oi < -hi || oi > hi; continue; }
						float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
						if (t1 > t2) (t1, t2) = (t2, t1);
						tmin = Math.Max(tmin, t1);
						tmax = Math.Min(tmax, t2);
						miss = tmin > tmax;
					}
					if (miss || tmin < 0) continue;
					t = tmin;
				}
				else
				{
					// distance from the moving centre to the box is convex in t: find its minimum, then the first touch
					float Gap(float u) { Vector3 q = o + dir * u; return (c.ClosestPoint(q, cen, r, h) - q).magnitude; }
					if (Gap(0) <= radius) continue;
					float lo = 0, hi = Math.Min(distance, 1e6f);
					for (int i = 0; i < 80; i++)
					{
						float m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
						if (Gap(m1) < Gap(m2)) hi = m2; else lo = m1;
					}
					if (Gap(lo) > radius) continue;
					float a = 0, b = lo;
					for (int i = 0; i < 60; i++) { float m = (a + b) / 2; if (Gap(m) <= radius) b = m; else a = m; }
					t = b;
				}
				if (t < 0 || t > distance) continue;
				Vector3 at = o + dir * t, p = c.ClosestPoint(at, cen, r, h);
				hits.Add(new RaycastHit { collider = c, point = p, distance = t, normal = (at - p).sqrMagnitude > 0 ? (at - p).normalized : -dir });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		internal static Dictionary<(int, int), (Collider, Collider)> touching = new Dictionary<(int, int), (Collider, Collider)>();

		struct Shape { public Collider c; public Vector3 cen, half; public Quaternion rot; public Bounds box; }

		// Each frame: OnTriggerEnter on the first overlapping frame, OnTriggerStay after, OnTriggerExit when apart,
		// to both objects. Pairs need a trigger; colliders on one object or on an object and its descendants
		// (a compound body) never meet.
		internal static void Triggers()
		{
			var shapes = new List<Shape>();
			foreach (var c in Engine.colliders)
				if (c.Live) shapes.Add(new Shape { c = c, cen = c.WorldCenter(), half = c.WorldHalf(), rot = c.transform.rotation, box = c.bounds });
			var now = new Dictionary<(int, int), (Collider, Collider)>();
			for (int i = 0; i < shapes.Count; i++)
				for (int j = i + 1; j < shapes.Count; j++)
				{
					Shape a = shapes[i], b = shapes[j];
					// Unity sends trigger messages only when one of the pair also has a Rigidbody;
					// this stub needs no Rigidbody, so any live trigger overlapping another live
					// collider counts.
					if (!a.c.isTrigger && !b.c.isTrigger) continue;
					if (!a.box.Intersects(b.box) || !Overlap(a, b)) continue;
					Transform ta = a.c.transform, tb = b.c.transform;
					if (ta.IsChildOf(tb) || tb.IsChildOf(ta)) continue;
					now[(a.c.id, b.c.id)] = (a.c, b.c);
				}
			var before = touching;
			touching = now;
			foreach (var p in before)
				if (!now.ContainsKey(p.Key) && p.Value.Item1.Live && p.Value.Item2.Live) Send(p.Value, "OnTriggerExit");
			foreach (var p in now)
				if (p.Value.Item1.Live && p.Value.Item2.Live) Send(p.Value, before.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter");
		}

		static void Send((Collider a, Collider b) p, string msg)
		{
			foreach (var c in p.a.gameObject.comps.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Engine.Message(mb, msg, p.b);
			if (!Object.Alive(p.b)) return;
			foreach (var c in p.b.gameObject.comps.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Engine.Message(mb, msg, p.a);
		}

		static bool Overlap(Shape a, Shape b)
		{
			if (a.c.sphere && b.c.sphere) return (a.cen - b.cen).magnitude <= a.half.x + b.half.x;
			if (a.c.sphere || b.c.sphere)
			{
				Shape s = a.c.sphere ? a : b, x = a.c.sphere ? b : a;
				return (x.c.ClosestPoint(s.cen, x.cen, x.rot, x.half) - s.cen).magnitude <= s.half.x;
			}
			// separating axis test of two oriented boxes
			Vector3[] A = { a.rot * Vector3.right, a.rot * Vector3.up, a.rot * Vector3.forward };
			Vector3[] B = { b.rot * Vector3.right, b.rot * Vector3.up, b.rot * Vector3.forward };
			var axes = new List<Vector3>(A);
			axes.AddRange(B);
			foreach (var u in A)
				foreach (var v in B)
				{
					var x = Vector3.Cross(u, v);
					if (x.sqrMagnitude > 1e-6f) axes.Add(x.normalized);
				}
			Vector3 d = b.cen - a.cen;
			foreach (var ax in axes)
			{
				float ra = a.half.x * Math.Abs(Vector3.Dot(A[0], ax)) + a.half.y * Math.Abs(Vector3.Dot(A[1], ax)) + a.half.z * Math.Abs(Vector3.Dot(A[2], ax));
				float rb = b.half.x * Math.Abs(Vector3.Dot(B[0], ax)) + b.half.y * Math.Abs(Vector3.Dot(B[1], ax)) + b.half.z * Math.Abs(Vector3.Dot(B[2], ax));
				if (Math.Abs(Vector3.Dot(d, ax)) > ra + rb) return false;
			}
			return true;
		}
	}
}
