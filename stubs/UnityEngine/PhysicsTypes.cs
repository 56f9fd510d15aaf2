// Stand-in for UnityEngine's physics value types: RaycastHit, Collision, ContactPoint and the physics enums.
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }

	public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

	public struct RaycastHit
	{
		internal Collider _collider;

		public Vector3 point;
		public Vector3 normal;
		public float distance;

		public Collider collider { get { return _collider; } }

		public Rigidbody rigidbody { get { return _collider != null ? _collider.attachedRigidbody : null; } }

		/// <summary>The body's transform when the collider has one, else the collider's (as in the engine).</summary>
		public Transform transform
		{
			get
			{
				Rigidbody body = rigidbody;
				if (body != null)
					return body.transform;
				return _collider != null ? _collider.transform : null;
			}
		}
	}

	public struct ContactPoint
	{
		internal Vector3 _point;
		internal Vector3 _normal;
		internal Collider _thisCollider;
		internal Collider _otherCollider;

		public Vector3 point { get { return _point; } }
		/// <summary>Points away from the other collider, towards this one.</summary>
		public Vector3 normal { get { return _normal; } }
		public Collider thisCollider { get { return _thisCollider; } }
		public Collider otherCollider { get { return _otherCollider; } }
	}

	/// <summary>What a collision callback receives: the other side of the contact.</summary>
	public class Collision
	{
		internal Collider _collider;
		internal ContactPoint[] _contacts;
		internal Vector3 _relativeVelocity;

		public Collider collider { get { return _collider; } }
		public Rigidbody rigidbody { get { return _collider != null ? _collider.attachedRigidbody : null; } }
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : (_collider != null ? _collider.gameObject : null); } }
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : (_collider != null ? _collider.transform : null); } }
		public ContactPoint[] contacts { get { return _contacts; } }
		public Vector3 relativeVelocity { get { return _relativeVelocity; } }

		public ContactPoint GetContact(int index)
		{
			return _contacts[index];
		}
	}
}
