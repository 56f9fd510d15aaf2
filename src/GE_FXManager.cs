using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Engine subsystem for short-lived room effects: robot and bomb debris. Every burst is kept until
/// it is destroyed on its own or the room is rebuilt (clearFX).
/// </summary>
public class GE_FXManager : MGObjectContainer
{
	private static GE_FXManager _instance;

	private List<GE_PlayerGibsExploder> _gibs = new List<GE_PlayerGibsExploder>();

	public static GE_FXManager instance
	{
		get { return _instance; }
	}

	public override void init()
	{
		base.init();

		_instance = this;
	}

	/// <summary>
	/// Bursts a dying robot into debris of the given colour where its model stood; the pieces keep
	/// the robot's velocity.
	/// </summary>
	public void spawnDeathJunk(GE_PlayerBase player, Color color, INTERACTION_COLOR playerColor)
	{
		Vector3 origin = player.playerModel != null ? player.playerModel.transform.position : player.transform.position;
		Vector3 velocity = player.rb != null ? player.rb.velocity : Vector3.zero;

		GE_PlayerGibsExploder gibs = createGibs("deathJunk_" + playerColor);
		gibs.numPieces = 12;
		gibs.pieceSize = 0.22f;
		gibs.explosionForce = 0.35f;
		gibs.explode(origin, color, velocity);
	}

	/// <summary>
	/// The bomb owns the returned remains: it switches their colliders off and hands them back
	/// through destructGibs.
	/// </summary>
	public GE_PlayerGibsExploder spawnBombJunk(Vector3 position, Color color)
	{
		GE_PlayerGibsExploder gibs = createGibs("bombJunk");
		gibs.numPieces = 8;
		gibs.pieceSize = 0.15f;
		gibs.explosionForce = 0.45f;
		gibs.explode(position, color, Vector3.zero);
		return gibs;
	}

	public void destructGibs(GE_PlayerGibsExploder gibs)
	{
		_gibs.Remove(gibs);

		if (gibs != null)
		{
			gibs.destruct();
		}
	}

	public void clearFX()
	{
		foreach (GE_PlayerGibsExploder gibs in _gibs)
		{
			// Remains can already be gone with their bomb.
			if (gibs != null)
			{
				gibs.destruct();
			}
		}

		_gibs.Clear();
	}

	private GE_PlayerGibsExploder createGibs(string gibsName)
	{
		GE_PlayerGibsExploder gibs = createObj<GE_PlayerGibsExploder>(gibsName);
		_gibs.Add(gibs);
		return gibs;
	}
}
