/*
 * Turns a cube level object into a hologram: on room link it drops its own mesh, spawns a
 * holo-cube model and tints each face of it from the interaction color. During the intro each face
 * slides in along its forward axis and fades up; afterwards Update keeps the faces scaling,
 * swaying and drifting, with upward faces glowing. _sides and _rotations are filled together, so
 * index i in both is the same face.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_HoloCube : GE_BaseLevelObject 
{
	public bool hiddenDuringIntro;
	public bool drawGizmo = true;
	public Vector3 bcSize = new Vector3(0.9f, 1.0f, 0.9f);
	public Vector3 bcOffset = new Vector3(0.0f, 0.0f, 0.0f);
	public bool autoAssignLayer = true;
	private Color _holoColor;
	private List<MGBaseObject> _sides = new List<MGBaseObject>();
	private List<Quaternion> _rotations = new List<Quaternion>();
	
	private float _topGlowTimer;
	// Use this for initialization
	public override void roomLink ()
	{
		base.roomLink ();

		// Without autoAssignLayer the color stays exactly colorRef and no layer is changed.
		_holoColor = colorRef;

		if (autoAssignLayer)
		{
			switch (interactionColor)
			{
			case INTERACTION_COLOR.red:
				MGTools.recursiveLayerChange(transform, "redOnly");
				break;
			case INTERACTION_COLOR.blue:
				MGTools.recursiveLayerChange(transform, "blueOnly");
				// Color products are per channel: a channel of 1.0 becomes 0.6 + 0.33 = 0.93, and
				// 0.5 becomes 0.3 + 0.0825 = 0.3825.
				_holoColor *= 0.6f;
				_holoColor += colorRef * colorRef * 0.33f;
				break;
			case INTERACTION_COLOR.yellow:
				MGTools.recursiveLayerChange(transform, "yellowOnly");
				_holoColor *= 0.25f;
				_holoColor += colorRef * colorRef * 0.4f;
				break;
			case INTERACTION_COLOR.green:
				MGTools.recursiveLayerChange(transform, "greenOnly");
				// Halfway between colorRef and its square per channel: 0.5 becomes 0.375, while 0
				// and 1 stay unchanged.
				_holoColor = colorRef + (colorRef * colorRef - colorRef) * 0.5f;
				break;
			}
		}
		
		clearChildMeshesOnDestruct = true;
		
		MeshFilter filter = GetComponent<MeshFilter>();
		
		if (filter != null)
		{
			DestroyImmediate(filter);
		}
		
		MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
		
		if (meshRenderer != null)
		{
			DestroyImmediate(meshRenderer);
		}
		
		_finalGeo = GE_Engine.instance.createObj(DSAssets.LevelObjectPrefabs.holoCube);
		_finalGeo.transform.parent = transform;
		_finalGeo.LPZ();
		_finalGeo.transform.rotation = transform.rotation;
		
		MGBaseObject[] objs = _finalGeo.gameObject.GetComponentsInChildren<MGBaseObject>();
		
		foreach (MGBaseObject o in objs)
		{
			// Every MGBaseObject under the model except this and the model root counts as a face;
			// its starting local rotation is stored for Update.
			if (o != this && o != _finalGeo)
			{
				MGMeshUtil.setMeshColor(o, _holoColor * 0.5f, false, false);
				_sides.Add(o);
				_rotations.Add(o.transform.localRotation);
			}
		}
		
		BoxCollider col = GetComponent<BoxCollider>();
		
		if (col != null)
		{
			col.size = bcSize;
			col.center = bcOffset;
		}
	}
	
	public override void evalIntroPosition (float t)
	{
		if (_finalGeo != null)
		{
			// Progress stays 0 until _introDelay passes, then rises linearly to 1 over
			// _introDuration; a zero duration keeps it at 0.
			_introP = Mathf.Clamp( (t > _introDelay && _introDuration > 0.0f ) ? ((t - _introDelay) / _introDuration ) : 0.0f, 0.0f, 1.0f);
			
			foreach (MGBaseObject o in _sides)
			{
				o.transform.localPosition = o.transform.forward * ((50.0f * (1.0f - DSAssets.DSCurves.easeOutLong.Evaluate(_introP)) - 0.01f));
				MGMeshUtil.setMeshColor(o, _holoColor * _introP * 0.5f, false, false);
			}
		}
	}
	
	public override void Update ()
	{
		base.Update ();

		if (hiddenDuringIntro)
		{
			if (_introP < 0.95f)
			{
				_finalGeo.gameObject.SetActive(false);
			}
			else
			{
				_finalGeo.gameObject.SetActive(true);
			}
		}

		_topGlowTimer += MGTime.deltaTime;

		int i = 0;
		
		foreach (MGBaseObject o in _sides)
		{
			// Each face runs its clock 5% faster per index (face 2 at 1.1x), keeping the faces out
			// of step.
			float pullTimer = _topGlowTimer * (1.0f + i * 0.05f);
			
			if (o.transform.forward.y > 0.8)
			{
				// Upward faces stay dark until their clock reaches 1 s, reach full glow at 2 s,
				// and flicker by a random factor of 1.2 to 1.5.
				float glowT = Mathf.Clamp(pullTimer - 1.0f, 0.0f, 1.0f);
				MGMeshUtil.setMeshColor(o, _holoColor * (1.2f + Random.value * 0.3f) * glowT, false, false);
			}
			
			o.transform.localScale = Vector3.one * (0.95f + Mathf.Sin((pullTimer * 0.25f + x * 0.4f) * 3) * 0.02f * (Random.value * 0.25f + 0.75f));
			// Resetting to the stored rotation before Rotate keeps the sway from adding up frame
			// after frame.
			o.transform.localRotation = _rotations[i];
			o.transform.Rotate(new Vector3(0.0f, Mathf.Sin(pullTimer + x * 0.25f) * 2.25f, 0.0f));
			
			// Once the intro is nearly done it is snapped to 1 and the faces float about their
			// centers instead of keeping the intro offset.
			if (_introP >= 0.95f)
			{
				_introP = 1.0f;
				o.transform.localPosition = new Vector3(Mathf.Sin(pullTimer * 1.33f + x * 0.25f) * 0.05f, Mathf.Sin(pullTimer * 1.2f + y * 0.25f) * 0.05f, Mathf.Sin(pullTimer * 1.1f + z * 0.25f) * 0.05f) * 0.25f;
				o.transform.localPosition += o.transform.forward * Mathf.Sin(pullTimer * 1.33f + (x + (y + 100) + (z + 1000)) * 0.25f) * 0.01f;
			}
			
			i++;
		}
	}
	
	void OnDrawGizmos()
	{
		setGizmoColor(INTERACTION_COLOR.none);

		if (drawGizmo)
		{
			Gizmos.DrawWireCube(transform.position, Vector3.one);
			Gizmos.DrawWireCube(transform.position, Vector3.one * 0.95f);
		}
	}
}
