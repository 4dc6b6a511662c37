// Stand-in of the Unity engine (physics, plain): sphere and mesh colliders, raycasts, rigidbody
// gravity, and trigger/collision messages for new overlaps after each fixed step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody != null) return t.gameObject.rigidbody;
				return null;
			}
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center = Vector3.zero;
		internal Vector3 WorldCenter { get { return transform.localToWorldMatrix.MultiplyPoint(center); } }
		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }

		// World-space triangles, rebuilt when the mesh or the transform changes.
		internal Vector3[] a, b, c, min, max;
		internal Vector3 boundsMin, boundsMax;
		Mesh cachedMesh;
		int cachedVersion = -1;
		Matrix4x4 cachedMatrix;

		internal override void OnCloned() { cachedMesh = null; a = null; }

		internal bool Prepare()
		{
			if (sharedMesh == null || sharedMesh.triangles.Length < 3) return false;
			Matrix4x4 m = transform.localToWorldMatrix;
			if (cachedMesh == sharedMesh && cachedVersion == sharedMesh.version && Same(m, cachedMatrix)) return true;
			cachedMesh = sharedMesh;
			cachedVersion = sharedMesh.version;
			cachedMatrix = m;
			Vector3[] v = sharedMesh.vertices;
			int[] t = sharedMesh.triangles;
			int n = t.Length / 3;
			a = new Vector3[n]; b = new Vector3[n]; c = new Vector3[n]; min = new Vector3[n]; max = new Vector3[n];
			boundsMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			boundsMax = -boundsMin;
			for (int i = 0; i < n; i++)
			{
				a[i] = m.MultiplyPoint(v[t[i * 3]]);
				b[i] = m.MultiplyPoint(v[t[i * 3 + 1]]);
				c[i] = m.MultiplyPoint(v[t[i * 3 + 2]]);
				for (int k = 0; k < 3; k++)
				{
					min[i][k] = Math.Min(a[i][k], Math.Min(b[i][k], c[i][k]));
					max[i][k] = Math.Max(a[i][k], Math.Max(b[i][k], c[i][k]));
					boundsMin[k] = Math.Min(boundsMin[k], min[i][k]);
					boundsMax[k] = Math.Max(boundsMax[k], max[i][k]);
				}
			}
			return true;
		}

		static bool Same(Matrix4x4 x, Matrix4x4 y)
		{
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 4; j++)
					if (x[i, j] != y[i, j]) return false;
			return true;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		/// <summary>
		/// Step never reads angularVelocity or mass, so unlike Unity a body never turns by itself,
		/// and mass has no effect on how contacts push it.
		/// </summary>
		public Vector3 angularVelocity = Vector3.zero;
		public bool useGravity = true;
		public bool isKinematic;
		public float mass = 1;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Vector2 textureCoord;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider thisCollider;
		public Collider otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<long> touching = new HashSet<long>();
		static Dictionary<Collider, int> ids = new Dictionary<Collider, int>();

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.objects)
				if (go.active && !go.destroyed)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled && !c.destroyed) list.Add((Collider)c);
			return list;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(origin, direction, out hitInfo, float.PositiveInfinity); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = Vector3.Normalize(direction);
			if (d == Vector3.zero) return false;
			float best = distance;
			bool found = false;
			foreach (Collider col in Colliders())
			{
				if (col.gameObject.layer == 2) continue;
				SphereCollider s = col as SphereCollider;
				if (s != null)
				{
					Vector3 oc = origin - s.WorldCenter;
					float r = s.WorldRadius;
					if (oc.sqrMagnitude <= r * r) continue;
					float bq = Vector3.Dot(oc, d), cq = oc.sqrMagnitude - r * r, disc = bq * bq - cq;
					if (disc < 0) continue;
					float t = -bq - (float)Math.Sqrt(disc);
					if (t < 0 || t > best) continue;
					best = t;
					found = true;
					hitInfo.point = origin + d * t;
					hitInfo.normal = Vector3.Normalize(hitInfo.point - s.WorldCenter);
					hitInfo.collider = col;
					hitInfo.textureCoord = Vector2.zero;
					continue;
				}
				MeshCollider m = col as MeshCollider;
				if (m == null || !m.Prepare() || !RayBox(origin, d, m.boundsMin, m.boundsMax, best)) continue;
				for (int i = 0; i < m.a.Length; i++)
				{
					float t, u, v;
					if (!RayTriangle(origin, d, m.a[i], m.b[i], m.c[i], out t, out u, out v) || t > best) continue;
					best = t;
					found = true;
					hitInfo.point = origin + d * t;
					Vector3 n = Vector3.Normalize(Vector3.Cross(m.b[i] - m.a[i], m.c[i] - m.a[i]));
					hitInfo.normal = Vector3.Dot(n, d) > 0 ? -n : n;
					hitInfo.collider = col;
					hitInfo.textureCoord = UV(m.sharedMesh, i, u, v);
				}
			}
			if (found) hitInfo.distance = best;
			return found;
		}

		static Vector2 UV(Mesh mesh, int tri, float u, float v)
		{
			Vector2[] uv = mesh.uv;
			int[] t = mesh.triangles;
			if (uv == null || uv.Length == 0) return Vector2.zero;
			return uv[t[tri * 3]] * (1 - u - v) + uv[t[tri * 3 + 1]] * u + uv[t[tri * 3 + 2]] * v;
		}

		static bool RayBox(Vector3 o, Vector3 d, Vector3 lo, Vector3 hi, float maxT)
		{
			float t0 = 0, t1 = maxT;
			for (int k = 0; k < 3; k++)
			{
				if (Math.Abs(d[k]) < 1e-9f)
				{
					if (o[k] < lo[k] || o[k] > hi[k]) return false;
					continue;
				}
				float a = (lo[k] - o[k]) / d[k], b = (hi[k] - o[k]) / d[k];
				if (a > b) { float s = a; a = b; b = s; }
				t0 = Math.Max(t0, a);
				t1 = Math.Min(t1, b);
				if (t0 > t1) return false;
			}
			return true;
		}

		// Moller-Trumbore; both faces count.
		static bool RayTriangle(Vector3 o, Vector3 d, Vector3 a, Vector3 b, Vector3 c, out float t, out float u, out float v)
		{
			t = u = v = 0;
			Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(d, e2);
			float det = Vector3.Dot(e1, p);
			if (Math.Abs(det) < 1e-9f) return false;
			float inv = 1 / det;
			Vector3 s = o - a;
			u = Vector3.Dot(s, p) * inv;
			if (u < 0 || u > 1) return false;
			Vector3 q = Vector3.Cross(s, e1);
			v = Vector3.Dot(d, q) * inv;
			if (v < 0 || u + v > 1) return false;
			t = Vector3.Dot(e2, q) * inv;
			return t >= 0;
		}

		static Vector3 ClosestOnTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
		{
			Vector3 ab = b - a, ac = c - a, ap = p - a;
			float d1 = Vector3.Dot(ab, ap), d2 = Vector3.Dot(ac, ap);
			if (d1 <= 0 && d2 <= 0) return a;
			Vector3 bp = p - b;
			float d3 = Vector3.Dot(ab, bp), d4 = Vector3.Dot(ac, bp);
			if (d3 >= 0 && d4 <= d3) return b;
			float vc = d1 * d4 - d3 * d2;
			if (vc <= 0 && d1 >= 0 && d3 <= 0) return a + ab * (d1 / (d1 - d3));
			Vector3 cp = p - c;
			float d5 = Vector3.Dot(ab, cp), d6 = Vector3.Dot(ac, cp);
			if (d6 >= 0 && d5 <= d6) return c;
			float vb = d5 * d2 - d1 * d6;
			if (vb <= 0 && d2 >= 0 && d6 <= 0) return a + ac * (d2 / (d2 - d6));
			float va = d3 * d6 - d5 * d4;
			if (va <= 0 && (d4 - d3) >= 0 && (d5 - d6) >= 0) return b + (c - b) * ((d4 - d3) / ((d4 - d3) + (d5 - d6)));
			float den = 1 / (va + vb + vc);
			return a + ab * (vb * den) + ac * (vc * den);
		}

		// Contact of a sphere with another collider: point on the other one, normal towards the sphere.
		static bool Contact(SphereCollider s, Collider other, out Vector3 point, out Vector3 normal, out float depth)
		{
			point = normal = Vector3.zero;
			depth = 0;
			Vector3 center = s.WorldCenter;
			float r = s.WorldRadius;
			SphereCollider o = other as SphereCollider;
			if (o != null)
			{
				Vector3 diff = center - o.WorldCenter;
				float dist = diff.magnitude;
				if (dist >= r + o.WorldRadius) return false;
				normal = dist > 1e-6f ? diff / dist : Vector3.up;
				point = o.WorldCenter + normal * o.WorldRadius;
				depth = r + o.WorldRadius - dist;
				return true;
			}
			MeshCollider m = other as MeshCollider;
			if (m == null || !m.Prepare()) return false;
			for (int k = 0; k < 3; k++)
				if (center[k] + r < m.boundsMin[k] || center[k] - r > m.boundsMax[k]) return false;
			float best = r;
			bool found = false;
			for (int i = 0; i < m.a.Length; i++)
			{
				if (center.x + r < m.min[i].x || center.x - r > m.max[i].x || center.y + r < m.min[i].y || center.y - r > m.max[i].y
					|| center.z + r < m.min[i].z || center.z - r > m.max[i].z) continue;
				Vector3 q = ClosestOnTriangle(center, m.a[i], m.b[i], m.c[i]);
				float dist = (center - q).magnitude;
				if (dist >= best) continue;
				best = dist;
				found = true;
				point = q;
				Vector3 n = Vector3.Normalize(Vector3.Cross(m.b[i] - m.a[i], m.c[i] - m.a[i]));
				if (Vector3.Dot(n, center - q) < 0) n = -n;
				normal = dist > 1e-4f ? (center - q) / dist : n;
			}
			depth = r - best;
			return found;
		}

		static int Id(Collider c)
		{
			int id;
			if (!ids.TryGetValue(c, out id)) { id = ids.Count + 1; ids[c] = id; }
			return id;
		}

		// One step after FixedUpdate: gravity, then overlaps of every rigidbody's colliders.
		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			List<Collider> all = Colliders();
			HashSet<long> now = new HashSet<long>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody body = go.rigidbody;
				if (body == null || !go.active || go.destroyed) continue;
				if (!body.isKinematic)
				{
					if (body.useGravity) body.velocity += gravity * dt;
					go.transform.position += body.velocity * dt;
				}
				foreach (Collider own in go.GetComponentsInChildren<Collider>())
				{
					SphereCollider s = own as SphereCollider;
					if (s == null || !s.enabled) continue;
					foreach (Collider other in all)
					{
						if (other.attachedRigidbody == body || other.destroyed) continue;
						Vector3 point, normal;
						float depth;
						if (!Contact(s, other, out point, out normal, out depth)) continue;
						int ia = Id(s), ib = Id(other);
						long key = ia < ib ? ((long)ia << 32) | (uint)ib : ((long)ib << 32) | (uint)ia;
						bool fresh = !touching.Contains(key) && now.Add(key);
						now.Add(key);
						if (s.isTrigger || other.isTrigger)
						{
							if (!fresh) continue;
							Engine.SendToObject(s.gameObject, "OnTriggerEnter", other);
							Engine.SendToObject(other.gameObject, "OnTriggerEnter", s);
							continue;
						}
						if (body.isKinematic) continue;
						if (fresh)
						{
							Collision hit = new Collision { collider = other, contacts = new[] { new ContactPoint { point = point, normal = normal, thisCollider = s, otherCollider = other } } };
							Engine.SendToObject(s.gameObject, "OnCollisionEnter", hit);
							if (go != s.gameObject) Engine.SendToObject(go, "OnCollisionEnter", hit);
							Collision back = new Collision { collider = s, contacts = new[] { new ContactPoint { point = point, normal = -normal, thisCollider = other, otherCollider = s } } };
							Engine.SendToObject(other.gameObject, "OnCollisionEnter", back);
						}
						// Resting: out of the surface, no velocity into it, and sliding slowed by friction.
						go.transform.position += normal * depth;
						float into = Vector3.Dot(body.velocity, normal);
						if (into < 0) body.velocity -= normal * into;
						Vector3 along = body.velocity - normal * Vector3.Dot(body.velocity, normal);
						// A fixed 20 percent of the sliding velocity is removed for each contact
						// in each step, whereas Unity takes friction from the colliders' physic
						// materials.
						body.velocity -= along * 0.2f;
					}
				}
			}
			touching = now;
		}
	}
}
