/*
 * Hides every child mesh renderer at Start, then adds up MGTime.deltaTime each frame and turns
 * them all back on once more than 10 seconds have passed; after that, Update does nothing.
 */
using UnityEngine;

public class GE_AirVent : MonoBehaviour 
{
	private MeshRenderer[] _mrArray;
	private float _visibilitytimer = 0f;
	private bool _didSetVisible = false;

	void Start () 
	{
		_mrArray = gameObject.GetComponentsInChildren< MeshRenderer >();

		foreach( MeshRenderer r in _mrArray)
		{
			r.enabled = false;
		}
	}
	
	void Update () 
	{
		if(!_didSetVisible)
		{
			_visibilitytimer += MGTime.deltaTime;

			if(_visibilitytimer > 10f && _mrArray != null)
			{
				foreach( MeshRenderer r in _mrArray)
				{
					r.enabled = true;
				}
				_didSetVisible = true;
			}
		}
	}
}
