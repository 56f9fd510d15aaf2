using UnityEngine;

/// <summary>
/// Teleport beam left at a pad: tinted by setup, it runs for fxDuration and then removes itself.
/// beamDirection 1 draws the beam up out of the pad and thins it away; -1 plays it in reverse, for
/// the arrival pad. It also ends early when its robot is gone.
/// </summary>
public class GE_TeleporterFX : MGBaseObject
{
	public float fxDuration = 0.76f;
	public float beamDirection = 1f;
	public GE_PlayerBase linkedPlayer;

	private Color _color = Color.white;
	private float _fxTimer;

	public void setup(Color color)
	{
		_color = color;

		MGMeshUtil.setMeshColor(gameObject, _color, false, false);
		applyProgress(0f);
	}

	public override void Update()
	{
		base.Update();

		_fxTimer += MGTime.deltaTime;

		float p = fxDuration > 0f ? Mathf.Clamp01(_fxTimer / fxDuration) : 1f;
		applyProgress(p);

		if (p >= 1f || linkedPlayer == null || linkedPlayer.isDead)
		{
			destruct();
		}
	}

	/// <summary>
	/// Height grows over the first quarter and width shrinks over the rest; reversed, it starts
	/// thin and full height and ends as a flat disc.
	/// </summary>
	private void applyProgress(float p)
	{
		float t = beamDirection >= 0f ? p : 1f - p;

		float height = Mathf.Clamp01(t * 4f);
		float width = 1f - Mathf.Clamp01((t - 0.25f) / 0.75f);

		transform.localScale = new Vector3(Mathf.Max(width, 0.001f), Mathf.Max(height, 0.001f), Mathf.Max(width, 0.001f));
	}
}
