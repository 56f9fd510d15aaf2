/*
 * Binds the green player to a Rewired player and stick by the number of active controllers in
 * four-player mode, then calls SetUserId, and supplies its stabilization layer masks.
 */
using UnityEngine;

public class GE_GreenPlayer : GE_PlayerBase
{
	private bool _onePlayerKeyboardToggle;

	public override void init()
	{
		base.init();
	}

	public override void setupController(int numControllersActive)
	{
		if (GE_Engine.instance == null){
			return;
		}

		keyset = KEYSET.arrows;

		// Other game types leave green on controller 3 with the left stick.
		int _controllerId = 3;

		_requireLeftTrigger = false;
		_requireRightTrigger = false;
		_blockByLeftTrigger = false;
		_blockByRightTrigger = false;
		
		_requireLeftShift = false;
		_requireRightShift = false;
		_blockByLeftShift = false;
		_blockByRightShift = false;
		
		controlStick = CONTROLSTICK.left;
		
		switch (GE_Engine.instance.currentGameType)
		{
		case GAMETYPE.fourP:
			if (numControllersActive == 3)
			{
				_controllerId = 1;
				controlStick = CONTROLSTICK.left;
			}
			// Two controllers put green on controller 1's right stick.
			if (numControllersActive == 2)
			{
				_controllerId = 1;
				controlStick = CONTROLSTICK.right;
				
				_requireRightTrigger = false;
				_requireRightShift = false;
			}
			// With one controller or none, green shares controller 0's right stick and needs the
			// right trigger held.
			if (numControllersActive <= 1)
			{
				_controllerId = 0;
				_requireRightTrigger = true;
				controlStick = CONTROLSTICK.right;
			}
			// This runs after the branches, so every four-player case ends with right shift
			// required.
			_requireRightShift = true;
			break;
		}

		_rewiredPlayer = Rewired.ReInput.players.GetPlayer(_controllerId);
		SetUserId();
		
	}

	protected override LayerMask getStabalizationMaskInverse()
	{
		string[] _mask = new string[] { "playerGreen" };
		return LayerMask.GetMask(_mask);
	}
    protected override LayerMask getStabalizationMask()
    {
        string[] _mask = new string[] { "solid", "player", "playerRed", "playerYellow", "playerBlue", "redOnly", "blueOnly", "yellowOnly" };
        return LayerMask.GetMask(_mask);
    }
}
