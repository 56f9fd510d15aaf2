using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Door in the floor that swings open about its hinge while its colour or tag is triggered and
/// closes again when released. Once it is more than half open its solid colliders are off, so
/// robots on it fall through.
/// </summary>
public class GE_TrapDoor : GE_BaseLevelObject
{
	public Vector3 hingeAxis = Vector3.right;
	public float openAngle = 90f;
	public float openDuration = 0.25f;

	private Quaternion _closedRotation;
	private bool _didStoreClosed;
	private float _openP;
	private bool _isOpen;
	private Collider[] _solidColliders;

	public override void roomLink()
	{
		base.roomLink();

		MGMeshUtil.setMeshColor(gameObject, colorRef, false, false);
	}

	public override void Update()
	{
		base.Update();

		storeClosedPose();

		float step = openDuration > 0f ? MGTime.deltaTime / openDuration : 1f;
		_openP = Mathf.Clamp01(_openP + (_isTriggered ? step : -step));

		transform.localRotation = _closedRotation * Quaternion.AngleAxis(openAngle * _openP, hingeAxis);

		bool open = _openP > 0.5f;
		if (open != _isOpen)
		{
			_isOpen = open;

			foreach (Collider c in _solidColliders)
			{
				if (c != null)
				{
					c.enabled = !open;
				}
			}

			MGSoundManager.instance.playSoundByName(open ? UnitySheetsData.Sound.trapDown : UnitySheetsData.Sound.trapUp, -1, 0.94f + Random.value * 0.12f);
		}
	}

	/// <summary>
	/// Taken on the first Update, after the room has placed the door.
	/// </summary>
	private void storeClosedPose()
	{
		if (_didStoreClosed)
		{
			return;
		}
		_didStoreClosed = true;

		_closedRotation = transform.localRotation;

		// trigger colliders stay on; only what robots stand on is switched
		Collider[] all = GetComponentsInChildren<Collider>();
		List<Collider> solid = new List<Collider>();
		foreach (Collider c in all)
		{
			if (!c.isTrigger)
			{
				solid.Add(c);
			}
		}
		_solidColliders = solid.ToArray();
	}
}
