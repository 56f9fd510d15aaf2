/*
 * Holds the grid-snap toggles for a component that also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GridSnap : MonoBehaviour 
{
	
	public bool snapScale = false;
	public bool snap = true;
	public bool snapY = true;
}
