using UnityEngine;

/// <summary>
/// Object driven by the robot of its colour: each frame the robot's motion, weighted per axis by
/// inputDriverMask, moves it along outputAxis, within minTravel..maxTravel of its start. The robot
/// standing on it is not carried along by it.
/// </summary>
public class GE_AxisMapped : GE_BaseLevelObject
{
	public Vector3 inputDriverMask = new Vector3(1f, 0f, 0f);
	public Vector3 outputAxis = new Vector3(0f, 1f, 0f);
	public float amplitude = 1f;
	public float minTravel = 0f;
	public float maxTravel = 2f;

	private GE_PlayerBase _linkedPlayer;
	private Vector3 _linkedPlayerPosition;
	private Vector3 _startPosition;
	private float _travel;

	public override void linkPlayer()
	{
		_startPosition = transform.position;
		_travel = 0f;

		_linkedPlayer = parentRoom.getPlayerByColor(interactionColor);

		if (_linkedPlayer != null)
		{
			_linkedPlayerPosition = _linkedPlayer.transform.position;
		}
	}

	public override void Update()
	{
		base.Update();

		if (_linkedPlayer == null)
		{
			return;
		}

		// Only the motion since the previous frame counts, and none before the room is in play.
		Vector3 playerDelta = _linkedPlayer.transform.position - _linkedPlayerPosition;
		_linkedPlayerPosition = _linkedPlayer.transform.position;

		if (_linkedPlayer.isDead || (parentRoom != null && parentRoom.roomState != ROOM_STATE.normal))
		{
			return;
		}

		float drive = Vector3.Dot(playerDelta, inputDriverMask) * amplitude;
		_travel = Mathf.Clamp(_travel + drive, minTravel, maxTravel);

		transform.position = _startPosition + outputAxis.normalized * _travel;
	}
}
