/*
 * Animates an eye made of a top lid and a bottom lid by scaling each lid's height between 0 and 1.
 * setState picks lid targets, speeds and a vertical stretch for each mood. Update then adds idle
 * motion for some states and timed blinks, eases each lid toward its target, and stretches the eye
 * itself. Both lid objects must be assigned before Update runs.
 */
using UnityEngine;

[AddComponentMenu("Gem Drop/GE_PlayerEye")]
public class GE_PlayerEye : MonoBehaviour {

	public GameObject topLid;
	public GameObject bottomLid;
	
	/// <summary>
	/// The eye starts closed, and the lid targets below also start at 1, so it stays shut until
	/// setState is called.
	/// </summary>
	public EYE_STATE currentState = EYE_STATE.closed;
	/// <summary>
	/// Both speeds are fractions of the lid's range applied per frame, not per second, because
	/// Update adds them without a time factor.
	/// </summary>
	private float _lidSpeed = 0.4f;
	private float _blinkSpeed = 0.8f;
	
	/// <summary>
	/// Closure runs from 0 to 1: at 0 the lid is scaled flat and the eye is open, and at 1 the eye
	/// is shut. Each Target is where a lid is heading, and each Current is what is drawn.
	/// </summary>
	private float _topLidClosePTarget = 1.0f;
	private float _topLidClosePCurrent = 1.0f;
	private float _bottomLidClosePTarget = 1.0f;
	private float _bottomLidClosePCurrent = 1.0f;
	
	private Vector3 _scaleCurrent = Vector3.one;
	/// <summary>
	/// Multiplier on the base height. setState keeps it at 1 except in freight, which stretches it
	/// to 1.4.
	/// </summary>
	private float _vScaleTarget = 1.0f;
	
	private float _subtleMovementTimer = 0.0f;
	private float _subtleMovementInterval = 1.0f;
	
	private float _blinkTimer = 0.0f;
	private float _blinkInterval = 3.0f;
	
	private bool _blinking = false;
	/// <summary>
	/// Counts frames of a blink, up to 4, and afterwards counts back down while the lids reopen.
	/// </summary>
	private int _unblinkBuffer = 0;
	private Vector3 baseScale= Vector3.one;
	
	// Use this for initialization
	void Start () {
		
		// The base scale is read once, so all later stretching is relative to the scale set in the
		// scene.
		baseScale = transform.localScale;
		_blinkInterval =  2.0f + Random.value * 3.0f;

	}
	
	public void blink() {
		
		// A closed eye ignores blink requests.
		if (currentState == EYE_STATE.closed) {
			return;
		}
		
		_blinkTimer = 0.0f;
		_blinkInterval =  2.0f + Random.value * 3.0f;
		_blinking = true;
		
	}

	public void setState(EYE_STATE newState) {
		
		//set defaults
		_lidSpeed = 0.4f;
		_blinkSpeed = 0.8f;
		_vScaleTarget = 1.0f;
		// Every state starts from these defaults, so speeds or stretch set by an earlier state
		// such as bored or freight do not carry over.
		_subtleMovementInterval = 1.0f + Random.value * 2.0f;
		
		if (newState == EYE_STATE.open) {
			_topLidClosePTarget = 0f;
			_bottomLidClosePTarget = 0f;
		} else if (newState == EYE_STATE.partial) {
			// These targets hold only until the first idle tick in Update, which replaces them
			// with values from 0.7 to 0.9.
			_topLidClosePTarget = 0.43f;
			_bottomLidClosePTarget = 0.55f;
		} else if (newState == EYE_STATE.strain) {
			_topLidClosePTarget = 0.5f;
			_bottomLidClosePTarget = 0.8f;
		} else if (newState == EYE_STATE.squint) {
			// Update later replaces these with values from 0.1 to 0.2 on its idle tick.
			_topLidClosePTarget = 0.75f;
			_bottomLidClosePTarget = 0.75f;
		} else if (newState == EYE_STATE.bored) {
			_lidSpeed = 0.01f;
			_blinkSpeed = 0.2f;
			_topLidClosePTarget = 0.7f;
			_bottomLidClosePTarget = 0f;
		} else if (newState == EYE_STATE.freight) {
			_topLidClosePTarget = 0.15f;
			_bottomLidClosePTarget = 0.9f;
			_vScaleTarget = 1.4f;
		} else if (newState == EYE_STATE.nervious) {
			_topLidClosePTarget = 0f;
			_bottomLidClosePTarget = 0.6f;
		} else if (newState == EYE_STATE.closed) {
			_topLidClosePTarget = 1f;
			_bottomLidClosePTarget = 1f;
		}
		
		currentState = newState;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// This one timer drives idle motion in both partial and squint. It runs in every state but
		// is reset only in those two.
		_subtleMovementTimer += MGTime.deltaTimeUnscaled;
		
		if (currentState == EYE_STATE.open) {
			
		} else if (currentState == EYE_STATE.partial) {
			
			if (_subtleMovementTimer > _subtleMovementInterval) {
				
				_subtleMovementTimer = 0.0f;
				_subtleMovementInterval = 3.0f + Random.value * 3.0f;
				
				_topLidClosePTarget = 0.7f + Random.value * 0.2f;
				_bottomLidClosePTarget = 0.7f + Random.value * 0.2f;
				
			}
		} else if (currentState == EYE_STATE.strain) {
			
			//pushing something heavy
			_topLidClosePTarget = 0.25f;
			// Once the top lid is within 0.075 of 0.25, a new target of 0.25 or more is picked and
			// the lid slows to 0.1 per frame. The slower speed lasts until the next setState.
			if (Mathf.Abs(_topLidClosePCurrent - _topLidClosePTarget) < 0.075f) {
				_topLidClosePTarget = 0.25f + MathLib.rsplit * 0.25f;
				
				//slow down to reach target
				_lidSpeed = 0.1f;
			}
			// The bottom lid mirrors the top lid exactly while straining.
			_bottomLidClosePTarget = _topLidClosePTarget;
			
		} else if (currentState == EYE_STATE.squint) {
			
			if (_subtleMovementTimer > _subtleMovementInterval) {
					
				_subtleMovementTimer = 0.0f;
				_subtleMovementInterval = 1.0f + Random.value * 2.0f;
				
				_topLidClosePTarget = 0.1f + Random.value * 0.1f;
				_bottomLidClosePTarget = 0.1f + Random.value * 0.1f;
			}
			
		} else if (currentState == EYE_STATE.bored) {
			
		} else if (currentState == EYE_STATE.freight) {
			
			//hold still, no blinking
			_blinkTimer = 0.0f;
			
		} else if (currentState == EYE_STATE.closed) {
			
		}
		
		// Blinks are timed on MGTime.deltaTime, while idle motion uses deltaTimeUnscaled.
		_blinkTimer += MGTime.deltaTime;
		if (_blinkTimer > _blinkInterval) {
			blink();
		}
		
		// While blinking, both lids close by the blink speed each frame. With the default 0.8, a
		// lid at 0.4 reaches 1 in a single frame, yet the blink still lasts at least four frames
		// because the buffer must reach 4.
		if (_blinking) {
			_topLidClosePCurrent = Mathf.Clamp(_topLidClosePCurrent + _blinkSpeed, 0f, 1f);
			_bottomLidClosePCurrent = Mathf.Clamp(_bottomLidClosePCurrent + _blinkSpeed, 0f, 1f);
			
			_unblinkBuffer ++;
			if (_unblinkBuffer > 4) {
				_unblinkBuffer = 4;
			}
			
			//can move again
			if ((_topLidClosePCurrent > 0.99f && _bottomLidClosePCurrent > 0.99f) && _unblinkBuffer >= 4) {
				_blinking = false;
			}
		} else {
			
			// After a blink the buffer unwinds over up to four frames. Each of those frames pulls
			// the lids down by the blink speed but never past their targets, and the normal easing
			// below runs on the same frames.
			if (_unblinkBuffer > 0) {
				_unblinkBuffer --;
				_topLidClosePCurrent = Mathf.Clamp(_topLidClosePCurrent - _blinkSpeed, _topLidClosePTarget, 1f);
				_bottomLidClosePCurrent = Mathf.Clamp(_bottomLidClosePCurrent - _blinkSpeed, _bottomLidClosePTarget, 1f);
			}
			
			// The top lid moves by the gap, clamped to the lid speed and then scaled by 0.9. For
			// example, target 0, current 1 and speed 0.4 give a step of -0.36, so the lid ends at
			// 0.64. The bottom lid takes the full step and ends at 0.6.
			float delta = Mathf.Clamp(_topLidClosePTarget - _topLidClosePCurrent, -_lidSpeed, _lidSpeed);
			delta *= 0.9f;
			_topLidClosePCurrent = Mathf.Clamp(_topLidClosePCurrent + delta, 0f, 1f);

			float deltaB = Mathf.Clamp(_bottomLidClosePTarget - _bottomLidClosePCurrent, -_lidSpeed, _lidSpeed);
			_bottomLidClosePCurrent = Mathf.Clamp(_bottomLidClosePCurrent + deltaB, 0f, 1f);
			
		}
		
		topLid.transform.localScale = new Vector3(1f, _topLidClosePCurrent, 1f);
		bottomLid.transform.localScale = new Vector3(1f, _bottomLidClosePCurrent, 1f);
		
		_scaleCurrent.x = baseScale.x;
		// The height moves halfway to its target each frame. With a base of 1 and a target of 1.4,
		// the y scale goes 1, 1.2, 1.3, 1.35. X and Z stay at the base.
		_scaleCurrent.y = _scaleCurrent.y + (_vScaleTarget * baseScale.y - _scaleCurrent.y) * 0.5f;
		_scaleCurrent.z = baseScale.z;
		transform.localScale = _scaleCurrent;
		
	}
}
