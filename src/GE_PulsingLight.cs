using UnityEngine;

/// <summary>
/// Pulses the colour of the light on its object between baseColor and pulseColor, one full cycle
/// per period seconds of game time. The room adds it to its top light, switched off, and turns it
/// on for the raining-bombs challenge.
/// </summary>
public class GE_PulsingLight : MonoBehaviour
{
	public Color baseColor = Color.white;
	public Color pulseColor = new Color(1f, 0.25f, 0.2f);
	public float period = 1.5f;

	private Light _light;
	private float _timer;

	void Update()
	{
		if (_light == null)
		{
			_light = GetComponent<Light>();
			if (_light == null)
			{
				return;
			}
		}

		_timer += MGTime.deltaTime;

		float t = period > 0f ? 0.5f - 0.5f * Mathf.Cos(_timer / period * Mathf.PI * 2f) : 0f;
		_light.color = Color.Lerp(baseColor, pulseColor, t);
	}
}
