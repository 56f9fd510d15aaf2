/*
 * Runs a physics bomb that arms on its first collision, tints with a rising warning glow as its
 * fuse burns, then pushes nearby rigidbodies away, hides itself and spawns remains. Update handles
 * both phases: first the fuse and the minY floor, then the remains timers, which disable the
 * remains' colliders and finally destroy the bomb. OnDestroy frees the per-instance material and
 * hands the remains to the FX manager, or destroys them if no manager exists.
 */
using UnityEngine;

public class GE_Bomb : GE_BaseLevelObject 
{
	public float fuseTime;
	private float fuseElapsed;
	public float minY;
	
	public float explosionRadius;
	public float explosionForce;
	public float playerForceFactor;
	public float playerForceDecayRate;
	public AnimationCurve explosionFalloffCurve;
	
	public Color warningColor;
	public AnimationCurve warningCurve;
	
	public float remainsTime;
	public float remainsCollisionTime;
	public Color explosionColor;
	
	private bool hasExploded;
	private bool madeContact;
	private Material instanceMaterial;
	private MeshRenderer meshRenderer;
	private BoxCollider boxCollider;
	
	private GE_PlayerGibsExploder remains;
	private bool remainsIgnoringCollisions;
	private float remainsElapsed;
	
	// Use this for initialization
	void Start () {
		meshRenderer = GetComponent<MeshRenderer>();
		// A private material copy lets the tint change on this bomb alone; OnDestroy destroys it.
		meshRenderer.material = instanceMaterial = new Material(meshRenderer.sharedMaterial);
		
		// Alpha starts at zero so no warning shows before the first collision.
		warningColor.a = 0.0f;
		instanceMaterial.SetColor("_Tint", warningColor);
		
		boxCollider = GetComponent<BoxCollider>();
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		base.Update ();

		if (!hasExploded)
		{
			if (transform.position.y < minY)
			{
				Explode();
			}
			else if (madeContact)
			{
				fuseElapsed += MGTime.deltaTime;
				
				if (fuseElapsed >= fuseTime)
				{
					Explode();
				}
			}

			if (madeContact)
			{
				// Fuse progress is mapped onto the warning curve's own time range, so the curve
				// can be authored with any length.
				float fuseDuration = MathLib.GetCurveDuration(warningCurve);
				
				float t = MathLib.Normalize(fuseElapsed, 0.0f, fuseTime, 0.0f, fuseDuration, true);
				
				float warningT = warningCurve.Evaluate(t);
				
				warningColor.a = warningT;
				instanceMaterial.SetColor("_Tint", warningColor);
			}
		}
		else
		{
			remainsElapsed += MGTime.deltaTime;
			
			// The flag makes the collider shutdown run only once; the remains can still collide
			// until remainsCollisionTime has passed.
			if (!remainsIgnoringCollisions && remainsElapsed > remainsCollisionTime && remains != null)
			{
				remainsIgnoringCollisions = true;
				Collider[] colliders = remains.GetComponentsInChildren<Collider>();
				
				foreach (Collider col in colliders)
				{
					col.enabled = false;
				}
			}
			
			
			
			if (remainsElapsed > remainsTime)
			{
				// Destroying the bomb runs OnDestroy, which also removes the remains.
				Destroy(gameObject);
			}
		}
	}
	
	public override void OnCollisionEnter (Collision col)
	{
		base.OnCollisionEnter (col);
		madeContact = true;
	}
	
	public void Explode()
	{
		// Explode is public and also reached from Update, so this guard keeps the blast to a
		// single run.
		if (hasExploded)
		{
			return;
		}
		
		hasExploded = true;
		
		Vector3 position = transform.position;
		Collider[] overlapColliders = Physics.OverlapSphere(position, explosionRadius);
		
		foreach (Collider c in overlapColliders)
		{
			Rigidbody targetBody = c.GetComponent<Rigidbody>();
			
			if (targetBody == null)
			{
				// Colliders on child objects push their parent's rigidbody; the bomb's own body is
				// skipped.
				targetBody = c.GetComponentInParent<Rigidbody>();
			}
			
			if (targetBody == null || targetBody.gameObject == gameObject)
			{
				continue;
			}
			
			Vector3 toTargetPosition = targetBody.position;
			
			float distance = Vector3.Distance(position, toTargetPosition);
			
			float force01 = MathLib.Normalize(distance, 0.0f, explosionRadius, 0.0f, MathLib.GetCurveDuration(explosionFalloffCurve), true);
			
			float forceT = explosionFalloffCurve.Evaluate(force01);
			
			// Force points from the bomb to the body and is scaled by the falloff curve at the
			// normalized distance; a body exactly at the center gets a zero direction.
			Vector3 finalExplosionForce = (toTargetPosition - position).normalized * (forceT * explosionForce);
			

			
			GE_PlayerBase playerBase = targetBody.GetComponent<GE_PlayerBase>();
			
			if (playerBase != null)
			{
				Vector3 force = finalExplosionForce;
				// Players are pushed mostly sideways: the vertical part is cut to a tenth before
				// normalizing, and the strength, scaled by playerForceFactor, decays over time.
				force.y *= 0.1f;
				force.Normalize();
				
				float forcePower = finalExplosionForce.magnitude * playerForceFactor;
				
				playerBase.ApplyDecayingForce(force, forcePower, playerForceDecayRate);
			}
			else
			{
				targetBody.AddForce(finalExplosionForce, ForceMode.Impulse);
			}
		}
		
		// The bomb object stays alive to time its remains, so only its renderer and collider are
		// turned off.
		meshRenderer.enabled = false;
		boxCollider.enabled = false;
		
		MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.explosion, -1, 0.9f + Random.value * 0.2f);
		remains = GE_FXManager.instance.spawnBombJunk(position, explosionColor);
	}
	
	void OnDestroy()
	{
		if (instanceMaterial != null)
		{
			Destroy(instanceMaterial);
			instanceMaterial = null;
		}
		
		if (remains != null)
		{
			if (GE_FXManager.instance != null)
			{
				GE_FXManager.instance.destructGibs(remains);
			}
			else
			{
				Destroy(remains);
			}
			
			remains = null;
		}
	}
}
