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
		FreezePositionZ = 8
	}

	public struct RaycastHit
	{
		internal Collider _collider;

		public Vector3 point;
		public Vector3 normal;
		public float distance;

		public Collider collider { get { return _collider; } }
	}

	public struct ContactPoint
	{
		internal Vector3 _point;
		internal Vector3 _normal;
		internal Collider _thisCollider;
		internal Collider _otherCollider;
	}

	/// <summary>What a collision callback receives: the other side of the contact.</summary>
	public class Collision
	{
		internal Collider _collider;
		internal ContactPoint[] _contacts;
		internal Vector3 _relativeVelocity;

		public Rigidbody rigidbody { get { return _collider != null ? _collider.attachedRigidbody : null; } }
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : (_collider != null ? _collider.gameObject : null); } }
		public ContactPoint[] contacts { get { return _contacts; } }
	}
}
