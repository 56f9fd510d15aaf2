// Stand-in for UnityEngine's Physics: plain axis-aligned box physics, stepped by Simulate, with ray, sphere-cast and overlap queries.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		static Vector3 _gravity = new Vector3(0f, -9.81f, 0f);

		// Shapes closer than this count as touching.
		const float ContactSlop = 0.001f;
		// Push-out passes per step, so stacked bodies settle.
		const int SolverPasses = 4;

		/// <summary>A live collider with its world shape for one step or query.</summary>
		class Entry
		{
			public int index;
			public Collider collider;
			public Rigidbody body;
			public PhysicsShape shape;
			public bool dynamic;
		}

		/// <summary>A touching pair: a trigger overlap, or a collision with its contact as seen from a.</summary>
		class Contact
		{
			public Collider a;
			public Collider b;
			public bool trigger;
			public Vector3 point;
			public Vector3 normal;
			public Vector3 relativeVelocity;
		}

		/// <summary>Unordered pair of colliders, compared by reference.</summary>
		class PairComparer : IEqualityComparer<(Collider, Collider)>
		{
			public bool Equals((Collider, Collider) p, (Collider, Collider) q)
			{
				return (ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2))
					|| (ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1));
			}

			public int GetHashCode((Collider, Collider) p)
			{
				return RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
			}
		}

		static readonly PairComparer _pairComparer = new PairComparer();
		static Dictionary<(Collider, Collider), Contact> _contacts = new Dictionary<(Collider, Collider), Contact>(_pairComparer);

		#region Step

		/// <summary>One physics step: integrate bodies, push dynamic bodies out of solid colliders, then send the collision and trigger messages.</summary>
		public static void Simulate(float step)
		{
			if (step <= 0f)
				return;

			foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
			{
				if (rb != null && rb.gameObject.activeInHierarchy)
					Integrate(rb, step);
			}

			List<Entry> all = GatherColliders();
			var bodyEntries = new Dictionary<Rigidbody, List<Entry>>();
			var solids = new List<Entry>();
			foreach (Entry e in all)
			{
				if (e.body != null)
				{
					if (!bodyEntries.TryGetValue(e.body, out List<Entry> list))
						bodyEntries[e.body] = list = new List<Entry>();
					list.Add(e);
				}
				if (!e.collider.isTrigger)
					solids.Add(e);
			}

			var found = new Dictionary<(Collider, Collider), Contact>(_pairComparer);

			// Collisions: each dynamic solid against every other solid not of its own body.
			for (int pass = 0; pass < SolverPasses; pass++)
			{
				bool moved = false;
				foreach (Entry a in solids)
				{
					if (!a.dynamic)
						continue;
					foreach (Entry b in solids)
					{
						if (b == a || b.body == a.body)
							continue;
						if (b.dynamic && b.index < a.index)
							continue;
						if (LayersIgnored(a.collider, b.collider))
							continue;
						if (!Overlap(a, b, solids, out float pen, out Vector3 normal, out Vector3 point))
							continue;

						if (!found.ContainsKey((a.collider, b.collider)))
						{
							Contact c = new Contact();
							c.a = a.collider;
							c.b = b.collider;
							c.point = point;
							c.normal = normal;
							c.relativeVelocity = a.body.velocity - (b.body != null ? b.body.velocity : Vector3.zero);
							found[(a.collider, b.collider)] = c;
						}

						if (pen > 0f)
						{
							Resolve(a, b, pen, normal, bodyEntries);
							moved = true;
						}
					}
				}
				if (!moved)
					break;
			}

			// Triggers: a trigger and any other collider, with a Rigidbody on at least one side.
			foreach (Entry a in all)
			{
				if (a.body == null)
					continue;
				foreach (Entry b in all)
				{
					if (b == a || (b.body == a.body) || (!a.collider.isTrigger && !b.collider.isTrigger))
						continue;
					if (found.ContainsKey((a.collider, b.collider)))
						continue;
					if (LayersIgnored(a.collider, b.collider))
						continue;
					if (!Overlap(a, b, null, out float pen, out Vector3 normal, out Vector3 point))
						continue;
					Contact c = new Contact();
					c.a = a.collider;
					c.b = b.collider;
					c.trigger = true;
					found[(a.collider, b.collider)] = c;
				}
			}

			// Messages: Enter for new pairs, Stay for continuing ones, Exit for pairs that came apart
			// (a pair whose collider was destroyed, disabled or deactivated is dropped without one).
			Dictionary<(Collider, Collider), Contact> old = _contacts;
			_contacts = found;
			foreach (KeyValuePair<(Collider, Collider), Contact> kv in found)
				Send(kv.Value, old.ContainsKey(kv.Key) ? "Stay" : "Enter");
			foreach (KeyValuePair<(Collider, Collider), Contact> kv in old)
			{
				if (!found.ContainsKey(kv.Key) && IsLive(kv.Value.a) && IsLive(kv.Value.b))
					Send(kv.Value, "Exit");
			}
		}

		static void Integrate(Rigidbody rb, float step)
		{
			if (rb._hasMoveTarget)
				rb.transform.position = rb._moveTarget;

			if (!rb.isKinematic)
			{
				Vector3 v = rb.velocity + rb._velocityChange + rb._acceleration * step;
				if (rb.useGravity)
					v += _gravity * step;
				if (rb.drag > 0f)
					v *= Math.Max(0f, 1f - rb.drag * step);
				v = Constrain(rb, v);
				rb.velocity = v;
				rb.transform.position += v * step;
			}

			rb._hasMoveTarget = false;
			rb._acceleration = Vector3.zero;
			rb._velocityChange = Vector3.zero;
		}

		static Vector3 Constrain(Rigidbody rb, Vector3 v)
		{
			RigidbodyConstraints c = rb.constraints;
			if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			return v;
		}

		/// <summary>Moves a (and b, when dynamic too, by mass share) apart along normal, and stops their approach along it.</summary>
		static void Resolve(Entry a, Entry b, float pen, Vector3 normal, Dictionary<Rigidbody, List<Entry>> bodyEntries)
		{
			Rigidbody ra = a.body;
			Rigidbody rbb = b.dynamic ? b.body : null;
			float ma = ra.mass > 0f ? ra.mass : 1f;

			if (rbb == null)
			{
				MoveBody(ra, normal * pen, bodyEntries);
				float vn = Vector3.Dot(ra.velocity, normal);
				if (vn < 0f)
					ra.velocity = Constrain(ra, ra.velocity - normal * vn);
				return;
			}

			float mb = rbb.mass > 0f ? rbb.mass : 1f;
			MoveBody(ra, normal * (pen * mb / (ma + mb)), bodyEntries);
			MoveBody(rbb, normal * (-pen * ma / (ma + mb)), bodyEntries);

			float va = Vector3.Dot(ra.velocity, normal);
			float vb = Vector3.Dot(rbb.velocity, normal);
			if (va - vb < 0f)
			{
				// Inelastic along the normal: both leave with their common speed.
				float common = (ma * va + mb * vb) / (ma + mb);
				ra.velocity = Constrain(ra, ra.velocity + normal * (common - va));
				rbb.velocity = Constrain(rbb, rbb.velocity + normal * (common - vb));
			}
		}

		static void MoveBody(Rigidbody rb, Vector3 delta, Dictionary<Rigidbody, List<Entry>> bodyEntries)
		{
			delta = Constrain(rb, delta);
			rb.transform.position += delta;
			if (bodyEntries.TryGetValue(rb, out List<Entry> list))
			{
				foreach (Entry e in list)
					e.shape.Move(delta);
			}
		}

		static void Send(Contact c, string phase)
		{
			if (c.trigger)
			{
				SendTo(c.a, "OnTrigger" + phase, c.b);
				SendTo(c.b, "OnTrigger" + phase, c.a);
				return;
			}

			bool exit = phase == "Exit";
			Collision forA = new Collision();
			forA._collider = c.b;
			forA._relativeVelocity = c.relativeVelocity;
			forA._contacts = exit ? new ContactPoint[0] : new ContactPoint[] { MakeContact(c.point, c.normal, c.a, c.b) };
			Collision forB = new Collision();
			forB._collider = c.a;
			forB._relativeVelocity = -c.relativeVelocity;
			forB._contacts = exit ? new ContactPoint[0] : new ContactPoint[] { MakeContact(c.point, -c.normal, c.b, c.a) };

			SendTo(c.a, "OnCollision" + phase, forA);
			SendTo(c.b, "OnCollision" + phase, forB);
		}

		static ContactPoint MakeContact(Vector3 point, Vector3 normal, Collider self, Collider other)
		{
			ContactPoint p = new ContactPoint();
			p._point = point;
			p._normal = normal;
			p._thisCollider = self;
			p._otherCollider = other;
			return p;
		}

		/// <summary>To the collider's object, and to its Rigidbody's object when that is another one.</summary>
		static void SendTo(Collider c, string message, object arg)
		{
			if (c == null)
				return;
			GameObject go = c.gameObject;
			if (go.activeInHierarchy)
				go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = c.attachedRigidbody;
			if (body != null && body.gameObject != go && body.gameObject.activeInHierarchy)
				body.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		#endregion

		#region Colliders and shapes

		static bool IsLive(Collider c)
		{
			return c != null && c.enabled && c.gameObject.activeInHierarchy;
		}

		/// <summary>Every enabled collider on an active object, with its world shape and body (for a step).</summary>
		static List<Entry> GatherColliders()
		{
			var list = new List<Entry>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if (!IsLive(c))
					continue;
				Rigidbody body = c.attachedRigidbody;
				if (body != null && !body.detectCollisions)
					continue;
				Entry e = new Entry();
				e.index = list.Count;
				e.collider = c;
				e.body = body;
				e.dynamic = body != null && !body.isKinematic;
				e.shape = c.GetShape();
				list.Add(e);
			}
			return list;
		}

		/// <summary>The live colliders a query sees: on a layer in the mask, triggers unless told to ignore them.</summary>
		static List<Entry> GatherColliders(int layerMask, QueryTriggerInteraction q)
		{
			var list = new List<Entry>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && q == QueryTriggerInteraction.Ignore) || !IsLive(c))
					continue;
				Entry e = new Entry();
				e.index = list.Count;
				e.collider = c;
				e.shape = c.GetShape();
				list.Add(e);
			}
			return list;
		}

		static float Get(Vector3 v, int i)
		{
			return i == 0 ? v.x : (i == 1 ? v.y : v.z);
		}

		static Vector3 Axis(int i, float sign)
		{
			return i == 0 ? new Vector3(sign, 0f, 0f) : (i == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign));
		}

		static Vector3 ClosestPointOnBox(PhysicsShape s, Vector3 p)
		{
			return new Vector3(Math.Clamp(p.x, s.min.x, s.max.x), Math.Clamp(p.y, s.min.y, s.max.y), Math.Clamp(p.z, s.min.z, s.max.z));
		}

		static bool BoxContains(PhysicsShape s, Vector3 p)
		{
			return p.x > s.min.x && p.x < s.max.x && p.y > s.min.y && p.y < s.max.y && p.z > s.min.z && p.z < s.max.z;
		}

		/// <summary>
		/// Whether a and b touch or overlap (closer than the slop); pen is the overlap depth along normal,
		/// the direction that moves a out of b. With solids given, a box face of b that another solid
		/// covers (a seam between floor tiles) is not used as the way out.
		/// </summary>
		static bool Overlap(Entry ea, Entry eb, List<Entry> solids, out float pen, out Vector3 normal, out Vector3 point)
		{
			PhysicsShape a = ea.shape;
			PhysicsShape b = eb.shape;
			pen = 0f;
			normal = Vector3.up;
			point = a.center;

			Vector3 lo = Vector3.Max(a.min, b.min);
			Vector3 hi = Vector3.Min(a.max, b.max);
			Vector3 over = hi - lo;
			if (over.x < -ContactSlop || over.y < -ContactSlop || over.z < -ContactSlop)
				return false;
			point = (lo + hi) * 0.5f;

			// Axes from least to most overlap; the first whose face is not covered by another solid wins.
			int[] order = { 0, 1, 2 };
			Array.Sort(order, (i, j) => Get(over, i).CompareTo(Get(over, j)));
			int chosen = order[0];
			if (solids != null)
			{
				foreach (int i in order)
				{
					float sign = Get(a.center, i) >= Get(b.center, i) ? 1f : -1f;
					if (!FaceCovered(ea, eb, i, sign, point, solids))
					{
						chosen = i;
						break;
					}
				}
			}
			float s = Get(a.center, chosen) >= Get(b.center, chosen) ? 1f : -1f;
			pen = Get(over, chosen);
			normal = Axis(chosen, s);
			return true;
		}

		/// <summary>Whether the point just outside b's face (axis, sign) next to point lies in another solid.</summary>
		static bool FaceCovered(Entry a, Entry b, int axis, float sign, Vector3 point, List<Entry> solids)
		{
			float face = sign > 0f ? Get(b.shape.max, axis) + 0.01f : Get(b.shape.min, axis) - 0.01f;
			Vector3 probe = new Vector3(axis == 0 ? face : point.x, axis == 1 ? face : point.y, axis == 2 ? face : point.z);
			foreach (Entry e in solids)
			{
				if (e == a || e == b || (a.body != null && e.body == a.body) || LayersIgnored(a.collider, e.collider))
					continue;
				if (BoxContains(e.shape, probe))
					return true;
			}
			return false;
		}

		#endregion

		#region Queries

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Nearest(Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		/// <summary>Every hit along the ray, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction).ToArray();
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Nearest(Cast(origin, direction, radius, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		/// <summary>Every collider touching or inside the sphere.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			var result = new List<Collider>();
			foreach (Entry e in GatherColliders(layerMask, queryTriggerInteraction))
			{
				if (SphereTouches(e.shape, position, radius))
					result.Add(e.collider);
			}
			return result.ToArray();
		}

		static bool SphereTouches(PhysicsShape s, Vector3 c, float r)
		{
			return (ClosestPointOnBox(s, c) - c).sqrMagnitude <= r * r;
		}

		static bool Nearest(List<RaycastHit> hits, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			if (hits.Count == 0)
				return false;
			hitInfo = hits[0];
			return true;
		}

		/// <summary>
		/// A ray (radius 0) or a swept sphere against every collider that passes the filters, hits
		/// sorted nearest first. Colliders that contain the start are left out.
		/// </summary>
		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction q)
		{
			var hits = new List<RaycastHit>();
			float len = direction.magnitude;
			if (len < 1e-9f)
				return hits;
			Vector3 dir = direction / len;

			foreach (Entry e in GatherColliders(layerMask, q))
			{
				PhysicsShape s = e.shape;
				float t;
				Vector3 point;
				Vector3 normal;

				if (radius <= 0f)
				{
					if (BoxContains(s, origin))
						continue;
					if (!RayBox(origin, dir, s.min, s.max, out t, out normal))
						continue;
					point = origin + dir * t;
				}
				else
				{
					if (SphereTouches(s, origin, radius))
						continue;
					// The box grown by the radius; the hit point is the box's point nearest the sphere.
					Vector3 grow = new Vector3(radius, radius, radius);
					if (!RayBox(origin, dir, s.min - grow, s.max + grow, out t, out normal))
						continue;
					Vector3 at = origin + dir * t;
					point = ClosestPointOnBox(s, at);
					Vector3 d = at - point;
					if (d.sqrMagnitude > 1e-12f)
						normal = d.normalized;
				}

				if (t > maxDistance)
					continue;
				RaycastHit hit = new RaycastHit();
				hit._collider = e.collider;
				hit.point = point;
				hit.normal = normal;
				hit.distance = t;
				hits.Add(hit);
			}

			hits.Sort((h, k) => h.distance.CompareTo(k.distance));
			return hits;
		}

		/// <summary>Slab test; normal is the outward normal of the face the ray enters through.</summary>
		static bool RayBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t, out Vector3 normal)
		{
			t = 0f;
			normal = Vector3.zero;
			float tmin = float.NegativeInfinity;
			float tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float oi = Get(o, i);
				float di = Get(d, i);
				float lo = Get(min, i);
				float hi = Get(max, i);
				if (Math.Abs(di) < 1e-12f)
				{
					if (oi < lo || oi > hi)
						return false;
					continue;
				}
				float t1 = (lo - oi) / di;
				float t2 = (hi - oi) / di;
				float sign = -1f;
				if (t1 > t2)
				{
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
					sign = 1f;
				}
				if (t1 > tmin)
				{
					tmin = t1;
					normal = Axis(i, sign);
				}
				if (t2 < tmax)
					tmax = t2;
				if (tmin > tmax)
					return false;
			}
			if (tmax < 0f)
				return false;
			t = Math.Max(tmin, 0f);
			if (normal == Vector3.zero)
				normal = -d;
			return true;
		}

		#endregion
	}
}
