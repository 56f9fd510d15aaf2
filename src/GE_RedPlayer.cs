/*
 * Red player variant of GE_PlayerBase. It binds to Rewired player 0, sets which trigger and shift
 * inputs block it in four-player games, and supplies its own stabilization layer masks.
 */
using UnityEngine;

[AddComponentMenu("Gem Drop/GE_RedPlayer")]
public class GE_RedPlayer : GE_PlayerBase {

	public override void init() {
		
		base.init();
		
	}

	public override void setupController(int numControllersActive) {

		// Without an engine instance, no controller is assigned and the input flags keep their
		// earlier values.
		if (GE_Engine.instance == null) {
			return;
		}
		
		_rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);
		SetUserId();
		
		_requireLeftTrigger = false;
		_requireRightTrigger = false;
		
		_blockByLeftTrigger = false;
		_blockByRightTrigger = false;
		
		_requireLeftShift = false;
		_requireRightShift = false;
		
		_blockByLeftShift = false;
		_blockByRightShift = false;
		
		// In four-player games red is set to be blocked by left shift, and also by the left
		// trigger when fewer than two controllers are active. These are the inputs yellow requires
		// when it shares pad 0.
		if (GE_Engine.instance != null && GE_Engine.instance.currentGameType == GAMETYPE.fourP) {

			if (numControllersActive < 2) {
				_blockByLeftTrigger = true;
			}
			
			_blockByLeftShift = true;
			
		}
		
	}

	protected override LayerMask getStabalizationMaskInverse() {
		string[] layerNameinverse = {"playerRed"};
		return LayerMask.GetMask(layerNameinverse);
	}
	
	/// <summary>
	/// This mask lists the solid layer, the shared player layer and the other colours' layers,
	/// leaving out red's own layer, which the inverse mask holds alone.
	/// </summary>
	protected override LayerMask getStabalizationMask() {
		string[] layerName = {"solid", "player", "playerGreen", "playerYellow", "playerBlue", "greenOnly", "blueOnly", "yellowOnly"};
		return LayerMask.GetMask(layerName);
	}

}
