using UnityEngine;

/// <summary>
/// Hat stand on a hat tile: a robot that collects it puts on hat hatIndex (the tile's triggerTag
/// sets the index). A coloured stand only serves the robot of its colour.
/// </summary>
public class GE_HatPickup : GE_BaseLevelObject
{
	public int hatIndex;

	public void OnCollection(GE_PlayerBase player)
	{
		if (interactionColor != INTERACTION_COLOR.none && interactionColor != INTERACTION_COLOR.any && interactionColor != player.interactionColor)
		{
			return;
		}

		if (hatIndex < -1 || hatIndex >= DSAssets.HatLink.hatCount)
		{
			Debug.LogWarning("### hat pickup " + name + " has no hat at index " + hatIndex);
			return;
		}

		MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.pickup);

		player.SetHatIndex(hatIndex);
	}
}
