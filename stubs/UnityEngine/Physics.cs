// Stand-in for UnityEngine (Unity engine API): colliders, Bounds, Physics.Raycast, Physics2D.Raycast. Not the real engine.
using System;

namespace UnityEngine
{
	// An axis-aligned box in world space.
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		// Open overlap: boxes that only touch do not intersect.
		public bool Intersects(Bounds o)
		{
			Vector3 a = min, b = max, c = o.min, d = o.max;
			return a.x < d.x && b.x > c.x && a.y < d.y && b.y > c.y && a.z < d.z && b.z > c.z;
		}
		public override string ToString() { return "Center: " + center + ", Extents: " + extents; }

		// Distance along the ray to where it enters the box, or -1 when it misses or starts inside.
		internal float Enter(Vector3 o, Vector3 dir)
		{
			double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
			Vector3 lo = min, hi = max;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? dir.x : i == 1 ? dir.y : dir.z;
				float l = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, h = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
				if (Math.Abs(di) < 1e-9)
				{
					if (oi < l || oi > h) return -1;
					continue;
				}
				double t1 = (l - oi) / di, t2 = (h - oi) / di;
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			return tmin <= tmax && tmin >= 0 ? (float)tmin : -1;
		}
	}

	public class Collider : Component
	{
		bool enabledValue = true;
		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
		public bool isTrigger;
		[NonSerialized] internal readonly int serial = ++count;
		static int count;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 sz = Vector3.Scale(s, size);
				return new Bounds(transform.position + Vector3.Scale(s, center), new Vector3(Math.Abs(sz.x), Math.Abs(sz.y), Math.Abs(sz.z)));
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float d = 2 * radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.position + Vector3.Scale(s, center), new Vector3(d, d, d));
			}
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		internal virtual Rect WorldRect() { Vector3 p = transform.position; return new Rect(p.x, p.y, 0, 0); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 center;
		public Vector2 offset { get { return center; } set { center = value; } }
		internal override Rect WorldRect()
		{
			Vector3 s = transform.lossyScale, p = transform.position;
			float w = Math.Abs(s.x * size.x), h = Math.Abs(s.y * size.y);
			return new Rect(p.x + s.x * center.x - w / 2, p.y + s.y * center.y - h / 2, w, h);
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray) { RaycastHit hit; return Raycast(ray, out hit, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }

		// Nearest enabled collider of an active scene object that the ray enters in front of its origin
		// (a collider holding the origin is not hit); layer 2 ("Ignore Raycast") is skipped.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (GameObject go in World.scene)
			{
				if (go.layer == 2 || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col == null || !col.enabled) continue;
					float t = col.bounds.Enter(ray.origin, ray.direction);
					if (t < 0 || t > maxDistance || t >= best) continue;
					best = t;
					hit.collider = col;
					hit.distance = t;
					hit.point = ray.origin + ray.direction * t;
				}
			}
			return hit.collider != null;
		}
	}

	public static class Physics2D
	{
		// With a zero direction: the first enabled 2D collider of an active scene object holding the point.
		// Otherwise the nearest one along the ray (a collider holding the origin is hit at distance 0).
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float best = float.PositiveInfinity;
			Vector2 dir = direction.normalized;
			foreach (GameObject go in World.scene)
			{
				if (go.layer == 2 || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					Collider2D col = c as Collider2D;
					if (col == null || !col.enabled) continue;
					Rect r = col.WorldRect();
					float t;
					if (origin.x >= r.xMin && origin.x <= r.xMax && origin.y >= r.yMin && origin.y <= r.yMax) t = 0;
					else if (dir == Vector2.zero) continue;
					else
					{
						Bounds b = new Bounds(new Vector3(r.center.x, r.center.y, 0), new Vector3(r.width, r.height, 1));
						t = b.Enter(new Vector3(origin.x, origin.y, 0), new Vector3(dir.x, dir.y, 0));
						if (t < 0) continue;
					}
					if (t >= best) continue;
					best = t;
					hit.collider = col;
					hit.distance = t;
					hit.point = origin + dir * t;
				}
			}
			return hit;
		}
	}
}
