/*
 * Replaces the shield's placeholder mesh with a 1x, 2x or 4x shield prefab on room link, then
 * slides it in from _introDirection during the intro.
 */
using UnityEngine;

public class GE_PlayerShield : GE_BaseLevelObject {

	public SHIELD_ASSET_WIDTH shieldAssetWidth;
	public bool transferMRBounds;
	
	public override void roomLink ()
	{
		base.roomLink ();
		
		GridSnap gridSnap = GetComponent<GridSnap>();
		
		if (gridSnap != null)
		{
			DestroyImmediate(gridSnap);
		}
		
		//Remove MR
		Vector3 mrBounds = Vector3.one;
		MeshRenderer mr = GetComponent<MeshRenderer>();
		
		if (mr != null)
		{
			// The removed renderer's world-space size is kept; without a renderer it stays
			// (1,1,1).
			mrBounds = mr.bounds.size;
			DestroyImmediate(mr);
		}
		
		Transform prefab = null;
		
		switch (shieldAssetWidth)
		{
		case SHIELD_ASSET_WIDTH.one:
			prefab = DSAssets.LevelObjectPrefabs.shield1X;
			break;
		case SHIELD_ASSET_WIDTH.two:
			prefab = DSAssets.LevelObjectPrefabs.shield2X;
			break;
		case SHIELD_ASSET_WIDTH.four:
			prefab = DSAssets.LevelObjectPrefabs.shield4X;
			break;
		}
		
		_finalGeo = GE_Engine.instance.createObj(prefab);
		
		GE_PlayerShield finalGeoPlayerShield = _finalGeo.gameObject.GetComponent<GE_PlayerShield>();
		
		if (finalGeoPlayerShield != null)
		{
			// Any GE_PlayerShield on the spawned prefab is switched off so only this one drives
			// the model.
			finalGeoPlayerShield.enabled = false;
		}
		
		if (transferMRBounds)
		{
			// Scale set before parenting is kept in world space, so the model matches the old mesh
			// size; the other branch sets scale relative to this object.
			_finalGeo.transform.localScale = mrBounds;
			_finalGeo.transform.parent = transform;
		}
		else
		{
			_finalGeo.transform.parent = transform;
			_finalGeo.transform.localScale = Vector3.one;
		}
		
		_finalGeo.LPZ();
		_finalGeo.transform.rotation = transform.rotation;
		_finalGeo.gameObject.layer =  LayerMask.NameToLayer("solid");
		
		materialSwap(_finalGeo.gameObject);
	}
	
	public override void evalIntroPosition (float t)
	{
		if (_finalGeo != null)
		{
			_introP = Mathf.Clamp( (t > _introDelay && _introDuration > 0.0f ) ? ((t - _introDelay) / _introDuration ) : 0.0f, 0.0f, 1.0f);

			_finalGeo.transform.localPosition = _finalGeoLocalPosition + _introDirection * 50.0f * (1.0f - DSAssets.DSCurves.easeOutLong.Evaluate(_introP));
		}
	}

	public override void Update ()
	{
		base.Update ();
	}
}
