/*
 * Camera that follows the linked room's players. Each frame it averages their local positions into
 * a centroid, eases its look and position toward it, and adds a fading vertical shake plus
 * one-frame offsets from addCameraAugmentor. If canPivot is set by Awake, the camera is reparented
 * under a generated pivot placed at the centroid. That pivot turns toward targetPivot, scaled by
 * per-axis angle limits, and the camera's x is clamped to the room bounds. The centroid includes
 * players only after the parentRoom setter has been called.
 */
using UnityEngine;

public class GE_RoomCamera : MGBaseObject 
{
	GE_DeathRoom		_parentRoom;
	public bool 		canPivot = false;

	private Camera 		_cam;
	private Vector3		_normalPosition;
	private Transform	_pivotTransform;
	private float 		_camShakeAmp = 0f;
	private float		_camShakeSin = 0f;
	/// <summary>
	/// The smoothed follow point; adding _positionOffset to it gives the camera position.
	/// </summary>
	public Vector3		_currentPos;

	private Vector3 	_lookPositionBias;	
	private float 		_lookBias = 0f;
	private Vector2		_targetPivot;

	/// <summary>
	/// Limits in degrees. A negative pivot input is scaled by the size of the lower limit, a
	/// positive one by the upper limit.
	/// </summary>
	Vector2 _pivotLimitX = new Vector2(-120f, 120f);
	Vector2 _pivotLimitY = new Vector2(-60f, 50f);

	/// <summary>
	/// Negative padding lets the camera go 2 units past each side bound: LeftBounds - 2 and
	/// RightBounds + 2.
	/// </summary>
	float _pivotBoundsPadding = -2f;

	private Vector3 _camCentroid		= Vector3.zero;
	private Vector3 _positionOffset		= new Vector3(0, 10, -6);
	private Vector3 _augmentedOffset	= new Vector3(0, 0, 0);
	private Vector3 _lookOffset			= new Vector3(0, 0, 0);

	/// <summary>
	/// Static, so all room cameras share the current background index.
	/// </summary>
	static int backgroundColorIndex = 0;

	public float moveMultiplier = 1f;
	public bool isActive = true;

	public Vector2 targetPivot { get { return _targetPivot; } set { _targetPivot = value; } }

	void Awake()
	{
		_cam = GetComponent< Camera >();
		if(_cam == null)
		{
			Debug.Log("_cam is null, could not find component");
		}

		// canPivot must already be true here, since the pivot is only created in Awake. Otherwise
		// setOffsets and Update reach a null _pivotTransform.
		if(canPivot)
		{
			_pivotTransform = new GameObject("pivotTransform").transform;
			_pivotTransform.SetParent(transform.parent);
			_pivotTransform.rotation = Quaternion.identity;
			transform.SetParent(_pivotTransform);
		}
	}

	public Camera linkedCamera { get { return _cam; } }

	public GE_DeathRoom parentRoom { set { _parentRoom = value; } }

	public void setOffsets( Vector3 positionOffset, Vector3 lookOffset )
	{
		_positionOffset		= positionOffset;
		_lookOffset			= lookOffset;

		calculateCamCentroid();
		// Jumps 75% of the way at once. Example: current 2 and centroid 10 give 2 + 8*0.75 = 8.
		_currentPos			+= ( _camCentroid - _currentPos) * 0.75f;


		_normalPosition			= _currentPos + _positionOffset;

		if(canPivot)
		{
			_pivotTransform.position = _camCentroid;
			transform.localPosition  = _normalPosition - _camCentroid;
		}
		else
		{
			transform.position = _normalPosition;
		}

		Quaternion lookQuat = transform.rotation;
		transform.LookAt( _camCentroid );
		Quaternion lookQuatTarget = transform.rotation;

		// Turns 75% of the remaining angle at once, so 40° off becomes 10° off.
		transform.rotation = Quaternion.RotateTowards(  lookQuat, 
														lookQuatTarget,
														Quaternion.Angle( lookQuat, lookQuatTarget ) * 0.75f
		);
	}

	public void addCameraAugmentor( float inX, float inY, float inZ )
	{
		// Offsets add up only until the end of the next Update, which resets them, so callers must
		// add them every frame.
		_augmentedOffset.x += inX;
		_augmentedOffset.y += inY;
		_augmentedOffset.z += inZ;
	}

	public void setLookBias( float inLookBias, Vector3 inLookPositionBias )
	{
		_lookBias 			= inLookBias;
		_lookPositionBias 	= inLookPositionBias;
	}

	public void shakeCamera( float inAmp )
	{
		_camShakeAmp = inAmp;
	}

	void calculateCamCentroid()
	{
		_camCentroid 	= Vector3.zero;
		if(_parentRoom != null)
		{
			// The guard avoids dividing by zero; with no players, the centroid is just
			// _lookOffset.
			if(_parentRoom.players.Count > 0 )
			{
				foreach( GE_PlayerBase p in _parentRoom.players)
				{
					_camCentroid += p.transform.localPosition;
				}
				_camCentroid /= _parentRoom.players.Count;
			}
		}
		_camCentroid += _lookOffset;

		if(GE_Engine.instance != null && GE_Engine.instance.currentRoom != null)
		{
			// In rooms that limit the look, the centroid is never allowed below BottomBounds.
			if(GE_Engine.instance.currentRoom.limitCameraLookY &&
			   _camCentroid.y < GE_Engine.instance.currentRoom.BottomBounds )
			{
				_camCentroid.y = GE_Engine.instance.currentRoom.BottomBounds;
			}
		}
	}

	public void CycleBackgrounds()
	{
		backgroundColorIndex++;
		// Wraps around to 0 after the last entry in backgroundColors.
		if(backgroundColorIndex >= DSAssets.instance.backgroundColors.Length)
		{
			backgroundColorIndex = 0;
		}
		UpdateBackgroundColour();
	}

	public void UpdateBackgroundColour()
	{
		// Colorblind mode always uses black. Outer scenery is shown only for background index 0.
		_cam.backgroundColor = GE_Settings.colorblindMode ? Color.black : DSAssets.instance.backgroundColors[backgroundColorIndex];

		GE_Engine.instance.currentRoom.ToggleOuterScenery(backgroundColorIndex == 0);
    }

    public override void Update()
	{
		base.Update();
		if(!isActive)
		{
			return;
		}

		_camShakeSin += 0.75f;
		// The shake phase moves 0.75 radians and the amplitude drops 10% on each Update.
		_camShakeAmp *= 0.9f;

		calculateCamCentroid();
		Quaternion lookQuat = transform.rotation;
		transform.LookAt( _camCentroid + _augmentedOffset * 0.5f + (_lookPositionBias - _camCentroid) * _lookBias );
		Quaternion lookQuatTarget = transform.rotation;

		// Turns by a fraction of the remaining angle on each frame, scaled by MGTime.delta10 and
		// moveMultiplier, so the turn slows as it closes in.
		transform.rotation = Quaternion.RotateTowards(  lookQuat, 
														lookQuatTarget,
														Quaternion.Angle( lookQuat, lookQuatTarget ) * MGTime.delta10 * 0.1f * moveMultiplier
		);

		// Applied after the look target is set: the position follows less far sideways than the
		// look does. x=10 becomes 8.5.
		_camCentroid.x *= 0.85f;
		_camCentroid.z *= 0.95f;

		float quake = Mathf.Sin(_camShakeSin) * _camShakeAmp;

		// Eases the follow point toward the shrunken centroid, at a rate scaled by MGTime.delta10
		// and moveMultiplier.
		_currentPos 		+= ( _camCentroid - _currentPos) * MGTime.delta10 * 0.5f * moveMultiplier;


		_normalPosition			= _currentPos + new Vector3(0,quake,0) + _positionOffset + (_augmentedOffset);

		if(canPivot)
		{
			_pivotTransform.position = _camCentroid;
			transform.localPosition  = _normalPosition - _camCentroid;

			// Construct new vector - this is a little odd because of how our camera is rotated
			float tx;
			if(_targetPivot.x < 0f)
			{
				// Example: targetPivot (-0.5, 0.5) gives tx = -0.5*120 = -60 and ty = 0.5*50 = 25.
				// A y of -0.5 would give -30.
				tx = _targetPivot.x * Mathf.Abs(Mathf.Min(_pivotLimitX.x, _pivotLimitX.y));
			}
			else
			{
				tx = _targetPivot.x * Mathf.Abs(Mathf.Max(_pivotLimitX.x, _pivotLimitX.y));
			}
			float ty;
			if(_targetPivot.y < 0f)
			{
				ty = _targetPivot.y * Mathf.Abs(Mathf.Min(_pivotLimitY.x, _pivotLimitY.y));
			}
			else
			{
				ty = _targetPivot.y * Mathf.Abs(Mathf.Max(_pivotLimitY.x, _pivotLimitY.y));
			}
			// Horizontal input becomes yaw (Euler y) and vertical input becomes pitch (Euler x).
			Vector3 targetSet = new Vector3(ty, tx, 0f);

			Quaternion quat = _pivotTransform.rotation;
			Quaternion quatTarget = Quaternion.Euler(targetSet);

			// Eases the pivot toward its target at 0.3 of the frame-scaled step, faster than the
			// look easing.
			_pivotTransform.rotation = Quaternion.RotateTowards(  quat, 
															quatTarget,
															Quaternion.Angle( quat, quatTarget ) * MGTime.delta10 * 0.3f * moveMultiplier
			);

			if(_parentRoom != null)
			{
				// Limit position to be within room Bounds width
				Vector3 limitPosition = transform.position;
				// Clamps world x only, after the pivot has turned.
				limitPosition.x = Mathf.Clamp( limitPosition.x, _parentRoom.LeftBounds + _pivotBoundsPadding, _parentRoom.RightBounds - _pivotBoundsPadding );
				transform.position = limitPosition;
			}

		}
		else
		{
			transform.position = _normalPosition;
		}

		// Clears augmentor input so each offset lasts for one frame only.
		_augmentedOffset = Vector3.zero;
	}
}
