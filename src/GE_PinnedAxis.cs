using UnityEngine;

/// <summary>
/// Object pinned to the robot of its colour along the axes set in pinnedAxes (1 follows, 0 stays):
/// it keeps its starting offset from that robot on those axes. The robot standing on it is not
/// carried along by it.
/// </summary>
public class GE_PinnedAxis : GE_BaseLevelObject
{
	public Vector3 pinnedAxes = new Vector3(1f, 0f, 0f);

	private GE_PlayerBase _linkedPlayer;
	private Vector3 _offset;

	public override void linkPlayer()
	{
		_linkedPlayer = parentRoom.getPlayerByColor(interactionColor);

		if (_linkedPlayer != null)
		{
			_offset = transform.position - _linkedPlayer.transform.position;
		}
	}

	public override void Update()
	{
		base.Update();

		// Follows only once the room is in play, like the other player-driven objects.
		if (_linkedPlayer == null || _linkedPlayer.isDead || (parentRoom != null && parentRoom.roomState != ROOM_STATE.normal))
		{
			return;
		}

		Vector3 pinned = _linkedPlayer.transform.position + _offset;
		Vector3 p = transform.position;

		transform.position = new Vector3(
			pinnedAxes.x != 0f ? pinned.x : p.x,
			pinnedAxes.y != 0f ? pinned.y : p.y,
			pinnedAxes.z != 0f ? pinned.z : p.z);
	}
}
