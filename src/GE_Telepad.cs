using UnityEngine;

/// <summary>
/// Teleporter pad of a teleporter tile, paired with the pad of the other tile that shares its
/// linkTag. A robot of its colour (any robot when the pad has no colour) is carried to the twin.
/// </summary>
public class GE_Telepad : GE_BaseLevelObject
{
	public GE_Telepad linkedTelepad;
	public GE_FloorSquare parentTile;

	public override void roomLink()
	{
		base.roomLink();

		MGMeshUtil.setMeshColor(gameObject, colorRef, false, false);
	}

	/// <summary>
	/// Moves the robot onto the twin pad at the same height above it, stopped; the twin becomes the
	/// robot's last pad so it is not sent straight back.
	/// </summary>
	public void teleport(GE_PlayerBase player)
	{
		if (linkedTelepad == null)
		{
			Debug.LogWarning("### telepad has no linked telepad: " + name + (parentTile != null ? " linkTag: " + parentTile.linkTag : ""));
			return;
		}

		Vector3 target = linkedTelepad.transform.position;
		target.y += player.transform.position.y - transform.position.y;

		player.transform.position = target;

		if (player.rb != null)
		{
			player.rb.velocity = Vector3.zero;
		}

		player.lastTeleporterInContact = linkedTelepad;
	}
}
