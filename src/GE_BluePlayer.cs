/*
 * Binds the blue player to a Rewired player and stick chosen from the game type and the number of
 * active controllers, then calls SetUserId. It also supplies stabilization masks: its own blue
 * layer as the inverse, and solid, generic and other-color layers as the main mask.
 */
using UnityEngine;

public class GE_BluePlayer : GE_PlayerBase
{
	private bool _onePlayerKeyboardToggle;

	public override void init()
	{
		base.init();
	}

	public override void setupController(int numControllersActive)
	{
		// Without an engine instance no game type is known, so the earlier binding stays as it
		// was.
		if (GE_Engine.instance == null){
			return;
		}

		keyset = KEYSET.arrows;

		// Controller 1 and the left stick stay in effect for any game type the switch does not
		// handle.
		int _controllerId = 1;
		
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
		case GAMETYPE.twoP:
			// With only one controller in two-player mode, blue moves to controller 0 and its
			// right stick.
			if(numControllersActive < 2)
			{
				_controllerId = 0;
				controlStick = CONTROLSTICK.right;
			}else{
				_controllerId = 1;	
				controlStick = CONTROLSTICK.left;
			}
			break;
			
		case GAMETYPE.fourP:
			// Fewer than four joysticks puts blue on controller 0's right stick; with fewer than
			// two active controllers, the right trigger also blocks its input.
			if (Rewired.ReInput.controllers.joystickCount < 4)
			{
				_controllerId = 0;
				controlStick = CONTROLSTICK.right;
			}
			if(numControllersActive < 2)
			{
				_blockByRightTrigger = true;
				_requireRightTrigger = false;
				controlStick = CONTROLSTICK.right;
			}
			_blockByRightShift = true;
			_requireRightShift = false;
			break;
		}
		_rewiredPlayer = Rewired.ReInput.players.GetPlayer(_controllerId);

		SetUserId();
	}

	protected override LayerMask getStabalizationMaskInverse()
	{
		string[] _mask = new string[] { "playerBlue" };
		return LayerMask.GetMask(_mask);
    }
    protected override LayerMask getStabalizationMask()
    {
        string[] _mask = new string[] { "solid", "player", "playerRed", "playerYellow", "playerGreen", "redOnly", "greenOnly", "yellowOnly" };
        return LayerMask.GetMask(_mask);
    }
}
