// Stand-in for UnityEngine's Rigidbody: linear motion under gravity and forces, moved by Physics.Simulate; angular motion is not simulated.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag = 0f;
		public bool useGravity = true;
		public bool isKinematic = false;
		public bool detectCollisions = true;
		public Vector3 velocity;
		/// <summary>Kept as set; torques do not change it.</summary>
		public Vector3 angularVelocity;
		public RigidbodyConstraints constraints = RigidbodyConstraints.None;

		// Accumulated until the next physics step: acceleration and velocity change.
		internal Vector3 _acceleration;
		internal Vector3 _velocityChange;
		internal bool _hasMoveTarget;
		internal Vector3 _moveTarget;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: _acceleration += force / m; break;
				case ForceMode.Acceleration: _acceleration += force; break;
				case ForceMode.Impulse: _velocityChange += force / m; break;
				case ForceMode.VelocityChange: _velocityChange += force; break;
			}
		}

		/// <summary>The linear part only: the torque it would give is not simulated.</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
		}

		/// <summary>Angular motion is not simulated.</summary>
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
		}

		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force)
		{
			AddTorque(new Vector3(x, y, z), mode);
		}

		/// <summary>Pushes away from the explosion, falling off linearly to nothing at explosionRadius (0: no falloff).</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 pos = position;
			float distance = (pos - explosionPosition).magnitude;
			if (explosionRadius > 0f && distance > explosionRadius)
				return;
			Vector3 dir = (pos - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			AddForce(dir * (explosionForce * falloff), mode);
		}

		/// <summary>Moves the body to position at the next physics step.</summary>
		public void MovePosition(Vector3 position)
		{
			_hasMoveTarget = true;
			_moveTarget = position;
		}
	}
}
