using UnityEngine;

/// <summary>
/// Floor spike of a spike tile. The tile raises and lowers it and sets spikesActive; while raised,
/// a robot of another colour that touches it or stands over it dies.
/// </summary>
public class GE_Spike : GE_BaseLevelObject
{
	public bool spikesActive;
}
