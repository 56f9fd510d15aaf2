using System.Linq;
using UnityEngine;

public class GE_RoomNumber : MonoBehaviour 
{
	public Transform digitA;
	public Transform digitB;

	/// <summary>
	/// Hides all digit children at runtime; they are expected to be switched on elsewhere.
	/// </summary>
	void Awake()
	{
		foreach( Transform child in transform)
		{
			if(child.gameObject != null)
			{
				child.gameObject.SetActive(false);
			}
		}
	}

	void OnDrawGizmos()
	{
		// editor-time display convenience
		Gizmos.color = Color.cyan;
		Gizmos.matrix = transform.localToWorldMatrix;
	    Gizmos.DrawWireCube( Vector3.zero, new Vector3(1,1,0.1f) );

	    // clean out incorrect sub-numbers 
	    if(transform.childCount > 0)
	    {
	    	// Runs in the editor and destroys every child except the two assigned digits.
	    	// Over a copy of the child list, as each destroy shifts the later children down.
	    	foreach(Transform child in transform.Cast<Transform>().ToArray())
	    	{
	    		if(child != digitA && child != digitB)
	    		{
	    			DestroyImmediate(child.gameObject);
	    		}
	    	}
	    }

	    Gizmos.matrix = Matrix4x4.identity;
	}
}
