/*
 * Moves and rotates an object between its starting pose and a target pose while it is triggered,
 * and back when released. Update turns the inherited trigger flag into a delayed activation,
 * advances or rewinds a movement timer, maps it through an optional curve and applies the pose.
 * Hydraulic start and stop sounds are tracked per interaction color in static fields, so all
 * movers of one color share them. A room message can be sent once when the movement completes.
 */
using UnityEngine;

public class GE_TriggeredMover : GE_BaseLevelObject
{
	
	public bool adoptVisualInteractionColor;
	public bool usePosition = true;
	public Vector3 activatedPosition;
	public bool useRotation;
	public Vector3 activatedRotation;
	public bool useLocal;
	private Vector3 _startingPosition;
	private Vector3 _startingLocalPosition;
	private Vector3 _startingRotation;
	public bool useCurve;
	public AnimationCurve motionCurve;
	public float movementDuration = 1.0f;
	private float _movementTimer;
	public float deactivationDelay = 0.1f;
	public float activationDelay;
	private float _deactivationTimer;
	private float _activationTimer;
	private bool _activated;
	private bool _wasActivatedOnce;
	public bool useOffsetActivatedLocalPosition;
	public string triggerFinishedMessage = string.Empty;
	public bool sendMessageOnFinish;

	// Use this for initialization
	void Start ()
	{
		// The starting pose is captured once here and every Update interpolates from it.
		_startingPosition = transform.position;
		_startingLocalPosition = transform.localPosition;
		_startingRotation = transform.rotation.eulerAngles;
		if (adoptVisualInteractionColor)
		{
			MGMeshUtil.setMeshColor (this.gameObject, colorRef, false, false);
		}
	}

	void OnDrawGizmos()
	{
		setGizmoColor (INTERACTION_COLOR.none);

		Gizmos.DrawWireCube(transform.position, Vector3.one * 0.25f);
		
		if (useLocal)
		{
			// In local mode activatedPosition is a target local position, as Update uses it.
			Vector3 target = transform.parent != null ? transform.parent.TransformPoint(activatedPosition) : activatedPosition;
			Gizmos.DrawLine(transform.position, target);
			
			Gizmos.matrix = Matrix4x4.TRS(target, Quaternion.Euler(activatedRotation), Vector3.one);
		}
		else
		{
			Gizmos.DrawLine(transform.position, activatedPosition);
			
			Gizmos.matrix = Matrix4x4.TRS(activatedPosition, Quaternion.Euler(activatedRotation), Vector3.one);
		}
		Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
	}

	public void resetTarget()
	{
		if (useLocal)
		{
			// Copies the current position into the target, in local or world space to match how
			// Update reads activatedPosition.
			activatedPosition = transform.localPosition;
		}
		else
		{
			activatedPosition = transform.position;
		}
	}

	public void genCurve()
	{
		useCurve = true;
		// A curve from (0,0) to (1,1) keeps the same start and end pose but eases the motion.
		motionCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
	}

	/// <summary>
	/// These flags and handles are static and split by color, so every mover of one color shares a
	/// single start sound state and a single stop sound state.
	/// </summary>
	private static bool _isSoundOnPlaying_red = false;
	private static bool _isSoundOnPlaying_blue = false;
	private static bool _isSoundOnPlaying_yellow = false;
	private static bool _isSoundOnPlaying_green = false;
	private static bool _isSoundOffPlaying_red = false;
	private static bool _isSoundOffPlaying_blue = false;
	private static bool _isSoundOffPlaying_yellow = false;
	private static bool _isSoundOffPlaying_green = false;
	private static MGSoundObj _hOn_red, _hOn_blue, _hOn_yellow, _hOn_green;
	private static MGSoundObj _hOff_red, _hOff_blue, _hOff_yellow, _hOff_green;
	
	public override void Update ()
	{
		base.Update ();

		if (_isTriggered)
		{
			// Triggering must last activationDelay before activation, and release must last
			// deactivationDelay before deactivation; with deactivationDelay 0.1 a trigger gap
			// under 0.1 s keeps the mover active.
			_activationTimer += MGTime.deltaTime;
			
			if (_activationTimer >= activationDelay)
			{
				_activated = true;
			}
			
			_deactivationTimer = 0.0f;
		}
		else
		{
			_deactivationTimer += MGTime.deltaTime;
			
			if (_deactivationTimer >= deactivationDelay)
			{
				_activated = false;
			}
			
			_activationTimer = 0.0f;
		}
		
		if (_activated)
		{
			_wasActivatedOnce = true;

			// The timer runs forward while active and backward while not, so a release partway
			// through reverses from the current pose.
			_movementTimer = Mathf.Clamp(_movementTimer + MGTime.deltaTime, 0.0f, movementDuration);

			if(movementDuration > 0.0f)
			{
				if(interactionColor == INTERACTION_COLOR.red)
				{
					// The start sound plays only if this color's start flag is clear; it stops the
					// color's stop sound, and its third argument, 0.95 to 1.05, is divided by
					// movementDuration, about 0.5 for a 2 s move.
					if(!_isSoundOnPlaying_red)
					{
						if(interactionColor == INTERACTION_COLOR.red && _hOff_red != null)
							MGSoundManager.instance.stopSound(_hOff_red);
						_isSoundOffPlaying_red = false;
						_hOn_red = MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.hydraulicOn, -1, (0.95f + Random.value * 0.1f) / movementDuration);
						_isSoundOnPlaying_red = true;
					}
				}
				if(interactionColor == INTERACTION_COLOR.blue)
				{
					if(!_isSoundOnPlaying_blue)
					{
						if(interactionColor == INTERACTION_COLOR.blue && _hOff_blue != null)
							MGSoundManager.instance.stopSound(_hOff_blue);
						_isSoundOffPlaying_blue = false;
						_hOn_blue = MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.hydraulicOn, -1, (0.95f + Random.value * 0.1f) / movementDuration);
						_isSoundOnPlaying_blue = true;
					}
				}
				if(interactionColor == INTERACTION_COLOR.yellow)
				{
					if(!_isSoundOnPlaying_yellow)
					{
						if(interactionColor == INTERACTION_COLOR.yellow && _hOff_yellow != null)
							MGSoundManager.instance.stopSound(_hOff_yellow);
						_isSoundOffPlaying_yellow = false;
						_hOn_yellow = MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.hydraulicOn, -1, (0.95f + Random.value * 0.1f) / movementDuration);
						_isSoundOnPlaying_yellow = true;
					}
				}
				if(interactionColor == INTERACTION_COLOR.green)
				{
					if(!_isSoundOnPlaying_green)
					{
						if(interactionColor == INTERACTION_COLOR.green && _hOff_green != null)
							MGSoundManager.instance.stopSound(_hOff_green);
						_isSoundOffPlaying_green = false;
						_hOn_green = MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.hydraulicOn, -1, (0.95f + Random.value * 0.1f) / movementDuration);
						_isSoundOnPlaying_green = true;
					}
				}
			}
		}
		else
		{
			_movementTimer = Mathf.Clamp(_movementTimer - MGTime.deltaTime, 0.0f, movementDuration);

			// Runs once per release: stops the start sound and plays the stop sound.
			if(_wasActivatedOnce)
			{
				_wasActivatedOnce = false;
				// The hydraulic start sound is also stopped by the name of its first file, guarded
				// against an empty file list.
				if(UnitySheetsData.Sound.hydraulicOn.files.Length > 0)
				{
					MGSoundManager.instance.stopSoundByName(UnitySheetsData.Sound.hydraulicOn.files[0]);
				}
				
				if(movementDuration > 0.0f)
				{
					if(interactionColor == INTERACTION_COLOR.red)
					{
						if(!_isSoundOffPlaying_red)
						{
							if(interactionColor == INTERACTION_COLOR.red && _hOn_red != null)
								MGSoundManager.instance.stopSound(_hOn_red);
							// Clearing the start flag lets the next activation of this color play
							// its start sound again; that activation clears the stop flag in turn.
							_isSoundOnPlaying_red = false;
							_hOff_red = MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.hydraulicOff, -1, (0.95f + Random.value * 0.1f) / movementDuration);
							_isSoundOffPlaying_red = true;
						}
					}
					if(interactionColor == INTERACTION_COLOR.blue)
					{
						if(!_isSoundOffPlaying_blue)
						{
							if(interactionColor == INTERACTION_COLOR.blue && _hOn_blue != null)
								MGSoundManager.instance.stopSound(_hOn_blue);
							_isSoundOnPlaying_blue = false;
							_hOff_blue = MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.hydraulicOff, -1, (0.95f + Random.value * 0.1f) / movementDuration);
							_isSoundOffPlaying_blue = true;
						}
					}
					if(interactionColor == INTERACTION_COLOR.yellow)
					{
						if(!_isSoundOffPlaying_yellow)
						{
							if(interactionColor == INTERACTION_COLOR.yellow && _hOn_yellow != null)
								MGSoundManager.instance.stopSound(_hOn_yellow);
							_isSoundOnPlaying_yellow = false;
							_hOff_yellow = MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.hydraulicOff, -1, (0.95f + Random.value * 0.1f) / movementDuration);
							_isSoundOffPlaying_yellow = true;
						}
					}
					if(interactionColor == INTERACTION_COLOR.green)
					{
						if(!_isSoundOffPlaying_green)
						{
							if(interactionColor == INTERACTION_COLOR.green && _hOn_green != null)
								MGSoundManager.instance.stopSound(_hOn_green);
							_isSoundOnPlaying_green = false;
							_hOff_green = MGSoundManager.instance.playSoundByName(UnitySheetsData.Sound.hydraulicOff, -1, (0.95f + Random.value * 0.1f) / movementDuration);
							_isSoundOffPlaying_green = true;
						}
					}
				}
			}
		}
		
		// A movementDuration of zero moves at once; the sound blocks above are skipped in that case.
		float t = movementDuration > 0.0f ? _movementTimer / movementDuration : (_activated ? 1.0f : 0.0f);
		
		if (useCurve)
		{
			// Position is not clamped, so curve values outside 0 to 1 overshoot the target or
			// start; rotation goes through Quaternion.Lerp, which clamps.
			t = motionCurve.Evaluate(t);
		}
		
		if (usePosition)
		{
			if(useLocal)
			{
				// With useOffsetActivatedLocalPosition the target is raised one unit in y: start
				// (0,0,0) and target (2,0,0) give (2,1,0), and t = 0.5 gives (1,0.5,0).
				transform.localPosition = _startingLocalPosition + (activatedPosition + (useOffsetActivatedLocalPosition ? new Vector3(0.0f, 1.0f, 0.0f) : Vector3.zero) - _startingLocalPosition) * t;
			}
			else
			{
				transform.position = _startingPosition + (activatedPosition - _startingPosition) * t;
			}
		}
		
		if (useRotation)
		{
			// Rotation always sets world rotation and reads activatedRotation as world Euler
			// angles, even when useLocal is set.
			transform.rotation = Quaternion.Lerp(Quaternion.Euler(_startingRotation), Quaternion.Euler(activatedRotation), t);
		}

		// Clamping makes an exact match with movementDuration reachable; clearing the flag sends
		// the message only once.
		if(sendMessageOnFinish && _movementTimer == movementDuration)
		{
			Debug.Log(name + " FINISHED!");
			parentRoom.TriggerFinished(triggerFinishedMessage);
			sendMessageOnFinish = false;
		}
	}
}
