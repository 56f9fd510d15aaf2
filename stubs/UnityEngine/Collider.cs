// Stand-in for UnityEngine's Collider and BoxCollider: world-space axis-aligned boxes.
using System;

namespace UnityEngine
{
	/// <summary>A collider's shape in world space: an axis-aligned box.</summary>
	internal struct PhysicsShape
	{
		public Vector3 min;
		public Vector3 max;
		public Vector3 center;

		public void Move(Vector3 delta)
		{
			min += delta;
			max += delta;
			center += delta;
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The nearest Rigidbody up the hierarchy.</summary>
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		internal abstract PhysicsShape GetShape();
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>The box through the object's transform, taken as the axis-aligned box around it.</summary>
		internal override PhysicsShape GetShape()
		{
			Vector3 e = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) * 0.5f;
			Transform t = transform;
			Vector3 c = t.TransformPoint(center);
			Quaternion r = t.rotation;
			Vector3 ls = t.lossyScale;
			Vector3 ax = r * new Vector3(ls.x * e.x, 0f, 0f);
			Vector3 ay = r * new Vector3(0f, ls.y * e.y, 0f);
			Vector3 az = r * new Vector3(0f, 0f, ls.z * e.z);
			Vector3 ext = new Vector3(
				Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
				Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
				Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			PhysicsShape s = new PhysicsShape();
			s.min = c - ext;
			s.max = c + ext;
			s.center = c;
			return s;
		}
	}
}
