using UnityEngine;

/// <summary>
/// A burst of debris cubes on the debris layer (24), each with its own collider and rigidbody,
/// flung out from one point; the pieces live until this object is destroyed.
/// </summary>
public class GE_PlayerGibsExploder : MGObjectContainer
{
	public const int DEBRIS_LAYER = 24;

	public int numPieces = 10;
	public float pieceSize = 0.2f;
	/// <summary>
	/// Impulse given to each piece, away from the burst point and slightly upward.
	/// </summary>
	public float explosionForce = 0.5f;
	public float pieceMass = 0.1f;

	public void explode(Vector3 origin, Color color, Vector3 velocity)
	{
		transform.position = origin;
		gameObject.layer = DEBRIS_LAYER;

		// One material for the whole burst.
		Material material = new Material(Shader.Find("Standard"));
		material.SetColor("_Color", color);

		for (int i = 0; i < numPieces; i++)
		{
			GameObject piece = new GameObject(name + "_piece" + i);
			piece.layer = DEBRIS_LAYER;
			piece.transform.SetParent(transform, false);
			piece.transform.localPosition = new Vector3(MathLib.rsplit, MathLib.rsplit, MathLib.rsplit) * 0.25f;
			piece.transform.localRotation = Quaternion.Euler(Random.value * 360f, Random.value * 360f, Random.value * 360f);
			piece.transform.localScale = Vector3.one * pieceSize * (0.6f + Random.value * 0.8f);

			piece.AddComponent<MeshFilter>();
			MeshRenderer mr = piece.AddComponent<MeshRenderer>();
			mr.sharedMaterial = material;

			piece.AddComponent<BoxCollider>();

			Rigidbody rb = piece.AddComponent<Rigidbody>();
			rb.mass = pieceMass;
			rb.velocity = velocity;

			Vector3 direction = piece.transform.position - origin;
			if (direction.sqrMagnitude < 0.0001f)
			{
				direction = Vector3.up;
			}
			direction = direction.normalized + Vector3.up * 0.5f;

			rb.AddForce(direction.normalized * explosionForce * (0.75f + Random.value * 0.5f), ForceMode.Impulse);
			rb.AddTorque(new Vector3(MathLib.rsplit, MathLib.rsplit, MathLib.rsplit) * explosionForce);
		}
	}
}
