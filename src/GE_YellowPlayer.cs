/*
 * Yellow player variant of GE_PlayerBase. It picks a Rewired player from the game type and the
 * number of active controllers, sets which inputs it requires, and supplies its stabilization
 * layer masks.
 */
using UnityEngine;

[AddComponentMenu("Gem Drop/GE_YellowPlayer")]
public class GE_YellowPlayer : GE_PlayerBase {


	public override void init() {
		
		base.init();
		
	}

	public override void setupController(int numControllersActive) {
		
		if (GE_Engine.instance == null) {
			return;
		}

		// Rewired player index 2 is used outside four-player games, and in them when three or more
		// controllers are active.
		int playerAssignment = 2;//player 3
		
		_requireLeftTrigger = false;
		_requireRightTrigger = false;
		
		_blockByLeftTrigger = false;
		_blockByRightTrigger = false;
		
		_requireLeftShift = false;
		_requireRightShift = false;
		
		_blockByLeftShift = false;
		_blockByRightShift = false;
		
		GAMETYPE currentGameType = GE_Engine.instance.currentGameType;
		if (currentGameType == GAMETYPE.fourP) {
			
			// With two controllers yellow uses player 1. With one or none it uses player 0, the
			// same pad red uses, and also needs the left trigger.
			if (numControllersActive == 2) {
				_requireLeftTrigger = false;
				playerAssignment = 1;
			}
						
			if (numControllersActive <= 1) {
				
				_requireLeftTrigger = true;
				playerAssignment = 0;
			}
			
			_requireLeftShift = true;
			
		}
		
		// Left shift is required in every game type, not only in four-player games.
		_requireLeftShift = true;
		
		// The player is bound only after all the flags are set.
		_rewiredPlayer = Rewired.ReInput.players.GetPlayer(playerAssignment);
		SetUserId();
		
	}
	
	protected override LayerMask getStabalizationMaskInverse() {
		string[] layerNameinverse = {"playerYellow"};
		return LayerMask.GetMask(layerNameinverse);
	}
	
	/// <summary>
	/// This mirrors red's mask: every colour layer except yellow's own, plus the other colours'
	/// only-layers.
	/// </summary>
	protected override LayerMask getStabalizationMask() {
		string[] layerName = {"solid", "player", "playerRed", "playerGreen", "playerBlue", "redOnly", "blueOnly", "greenOnly"};
		return LayerMask.GetMask(layerName);
	}
	
}
