using UnityEngine;

/// <summary>
/// Plate of a pressure-plate tile. A robot of its colour standing on it triggers the colour in the
/// room (movers, trap doors and other triggerables of that colour); SetPressed sinks the plate,
/// which rises again once the colour is no longer triggered.
/// </summary>
public class GE_PressurePlate : GE_BaseLevelObject
{
	public float pressDepth = 0.05f;

	private bool _isPressed;
	private bool _didStoreRest;
	private Vector3 _restLocalPosition;
	private float _pressP;

	public void SetPressed()
	{
		storeRestPosition();

		if (!_isPressed)
		{
			_isPressed = true;
			MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.lightOn, -1, 0.8f + Random.value * 0.05f);
		}
	}

	public override void Update()
	{
		base.Update();

		// The room keeps the colour triggered for a moment after the last contact.
		if (_isPressed && parentRoom != null && !parentRoom.IsColorTriggered(interactionColor))
		{
			_isPressed = false;
			MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.lightOff, -1, 0.8f + Random.value * 0.05f);
		}

		if (_didStoreRest)
		{
			_pressP += ((_isPressed ? 1f : 0f) - _pressP) * MGTime.delta50;
			transform.localPosition = _restLocalPosition + new Vector3(0f, -pressDepth * _pressP, 0f);
		}
	}

	/// <summary>
	/// The tile places and re-parents the plate after creating it, so the rest pose is taken on
	/// first use.
	/// </summary>
	private void storeRestPosition()
	{
		if (!_didStoreRest)
		{
			_didStoreRest = true;
			_restLocalPosition = transform.localPosition;
		}
	}
}
