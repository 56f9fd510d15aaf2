/*
 * A selector box made of side pieces that fly in during the intro, fade up, and then wobble
 * gently. Its top-facing sides glow with a flicker. A preview plane shows the next decal of the
 * room's player whose colour matches this object. Start collects the sides, and Update drives the
 * preview, glow and wobble once the intro is nearly done.
 */
using UnityEngine;
using System.Collections.Generic;

public class GE_DecalSelector : GE_BaseLevelObject 
{
	float _sinA = 0f;
	float _sinB = 1f;
	float _sinC = 2f;

	float _topGlowTimer = 0f;
	public float activationBuffer = 0f;

	public MeshRenderer previewPlaneMR;
	public GameObject rotationObj;
	public GameObject decalPreview;

	Texture _previewTexture;

	List< MGBaseObject > _sides = new List< MGBaseObject >();
	List< Quaternion > _rotations = new List< Quaternion >();

	void Start()
	{
		// Every child MGBaseObject except this one and _finalGeo counts as a side and starts at
		// half-white.
		MGBaseObject[] cList = gameObject.GetComponentsInChildren< MGBaseObject>();
		foreach( MGBaseObject obj in cList)
		{
			if( obj != this && obj != _finalGeo)
			{
				MGMeshUtil.setMeshColor( obj, Color.white * 0.5f);
				_sides.Add( obj );
				_rotations.Add( obj.transform.rotation );
			}
		}

	}
	
	public void SetPlayer( INTERACTION_COLOR color )
	{
		Color p = Color.white;
		switch(color)
		{
		case INTERACTION_COLOR.red:
			p = DSColors.Red;
			break;
		case INTERACTION_COLOR.blue:
			p = DSColors.Blue;
			break;
		case INTERACTION_COLOR.yellow:
			p = DSColors.Yellow;
			break;
		case INTERACTION_COLOR.green:
			p = DSColors.Green;
			break;
		}
	}

	public override void evalIntroPosition ( float t )
	{
		if(_finalGeo != null)
		{
			// Unlike the base version, progress is clamped to 0–1.
			_introP = Mathf.Clamp( (t > _introDelay && _introDuration > 0f ? ( t - _introDelay) / _introDuration : 0f), 0f, 1f );

			foreach( MGBaseObject obj in _sides)
			{
				// Each side is pushed out along its own forward axis by 50 times (1 minus the
				// curve), less 0.01, while its colour fades from black up to half-white.
				obj.transform.localPosition = obj.transform.forward * (50f * (1f-DSAssets.DSCurves.easeOutLong.Evaluate( _introP ) ) - 0.01f );
				MGMeshUtil.setMeshColor( obj, Color.white * _introP * 0.5f);
			}

		}
	}

	public override void Update () 
	{
		base.Update();

		_sinA += 0.011f;
		_sinB += 0.007f;
		_sinC += 0.023f;

		if(activationBuffer > 0f)
		{
			// When the countdown crosses zero it calls SetPlayer with any.
			activationBuffer -= MGTime.deltaTime;

			if(activationBuffer <= 0f)
			{
				SetPlayer( INTERACTION_COLOR.any );
			}
		}

		if(parentRoom != null )
		{
			GE_PlayerBase _player = parentRoom.getPlayerByColor(interactionColor);
			if(_player != null )
			{
				// The texture is only pushed to the material when it changes. A null decal hides
				// the plane.
				Texture t = _player.GetNextDecal();
				if(t != _previewTexture)
				{
					_previewTexture = t;
					previewPlaneMR.enabled = true;
					// Reading .material gives this renderer its own material instance, so other
					// planes are untouched.
					previewPlaneMR.material.SetTexture( "_MainTex", _previewTexture );
				}

				if(t == null  || _previewTexture == null)
				{
					previewPlaneMR.enabled = false;
				}

			}
		}

		_topGlowTimer += MGTime.deltaTime;

		int i = 0;
		foreach(MGBaseObject obj in _sides)
		{
			// Each side's clock runs 5% faster per index. For example, side 2 at _topGlowTimer 1.5
			// reads 1.65.
			float timer = _topGlowTimer * (1f + i * 0.05f);
			if(obj.transform.forward.y > 0.8 )
			{
				// The glow ramps from 0 at timer 1 up to full at timer 2, with random flicker on
				// top. Side 2 at 1.65 glows at 0.65.
				float glow = Mathf.Clamp( timer - 1f, 0f, 1f);
				MGMeshUtil.setMeshColor( obj, Color.white * (0.5f + Random.value * 0.3f) * glow );
			}

			// Once the intro is 95% done, _introP snaps to 1 and the sides switch to an idle
			// wobble.
			if(_introP >= 0.95f)
			{
				_introP = 1f;

				// Each axis moves by at most 0.05*0.25 = 0.0125, with phases offset by x, y and z.
				obj.transform.localPosition = new Vector3( Mathf.Sin(timer * 1.33f + x * 0.25f) * 0.05f,
				                                            Mathf.Sin(timer * 1.2f + y * 0.25f) * 0.05f,
				                                           Mathf.Sin(timer * 1.1f + z * 0.25f) * 0.05f ) * 0.25f;
				// Adds up to 0.01 of extra bob along the side's forward axis.
				obj.transform.localPosition += obj.transform.forward * Mathf.Sin(timer * 1.33f + (x + (y + 100) + (z + 1000)) * 0.25f) * 0.01f;
			}


			i++;
		}
	}
}
