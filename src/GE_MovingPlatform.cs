/*
 * After base linking, hides every mesh renderer on the platform and its children and spawns the
 * moving-tile model as _finalGeo instead.
 */
using UnityEngine;

public class GE_MovingPlatform : GE_BaseLevelObject {

	public override void roomLink ()
	{
		base.roomLink ();
		
		//Hide the original mesh renderers
		MeshRenderer[] meshRenderers = gameObject.GetComponentsInChildren<MeshRenderer> ();
		
		foreach (MeshRenderer mr in meshRenderers)
		{
			mr.enabled = false;
		}
		

		//Instantiate new model
		_finalGeo = createObj(DSAssets.LevelObjectPrefabs.movingTileModel);
		_finalGeo.LPZ();
	}
}
