using UnityEngine;

/// <summary>
/// Holds references to the parts of a beamer model: the ray exit and the front and hit flares.
/// </summary>
public class GE_BeamerModel : MGBaseObject
{
	public GameObject rayExit;
	public GameObject frontFlareParent;
	public MGBaseObject frontFlare;
	public GameObject hitFlareParent;
	public MGBaseObject hitFlare;
	public GameObject hitFlareLoc;
}
