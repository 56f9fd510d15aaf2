/*
 * Moves an object along a closed loop of waypoints, driven by how far a linked player moves along
 * the axes picked by inputDriverMask. The waypoint children's positions are turned into segment
 * lengths and loop fractions, then progress in 0 to 1 is mapped to a point between two waypoints.
 * A lead-in delay ramps the player's influence up once the room is in its normal state.
 */
using UnityEngine;
using System.Collections.Generic;

public class WayPoint
{
	public Transform transform;
	public Vector3 position;
	public int index;
	/// <summary>
	/// Distance to the next waypoint; the last one measures back to the first, closing the loop.
	/// </summary>
	public float distToNext;
	/// <summary>
	/// Running path length up to the end of this waypoint's segment: 3, 7 and 12 for segments of 3,
	/// 4 and 5.
	/// </summary>
	public float distanceStack;
	/// <summary>
	/// Fraction of the loop at which this waypoint's segment starts; for the same segments 0, 0.25
	/// and 0.583.
	/// </summary>
	public float fragmentStack;
}

public class GE_WayPointMap : GE_BaseLevelObject {

	public Vector3 inputDriverMask;
	private GE_PlayerBase _linkedPlayer;
	private Vector3 _linkedPlayerPosition;
	private List<WayPoint> _wayPoints = new List<WayPoint>();
	public float waypointProgress;
	public Transform wayPointContainer;
	public float amplitude = 1.0f;
	public float leadInDelay = 1.0f;
	private WayPoint _activeWaypoint;
	private WayPoint _nextWaypoint;
	private bool _didCalculateWPData;
	private float _totalDistance;
	private float _leadInTimer;
	public bool useCurve;
	public AnimationCurve leadInCurve;
	
	// Use this for initialization
	void Start () {
		precalculateWPData ();
	}
	
	public override void linkPlayer()
	{
		_linkedPlayer = parentRoom.getPlayerByColor(interactionColor);
		
		if (_linkedPlayer != null)
		{
			// The player's position at link time is the baseline for the first frame's movement
			// delta.
			_linkedPlayerPosition = _linkedPlayer.transform.position;
		}
	}
	
	private void precalculateWPData()
	{
		_totalDistance = 0.0f;

		// The list is rebuilt only when the container has at least two children; otherwise the
		// earlier list is kept.
		if (wayPointContainer != null && wayPointContainer.childCount > 1)
		{
			int i = 0;
			_wayPoints.Clear();
			foreach (Transform child in wayPointContainer)
			{
				WayPoint newWP = new WayPoint();
				_wayPoints.Add (newWP);
				newWP.transform = child;
				newWP.position = child.position;
				newWP.index = i;
				i++;
			}
		}

		float lastStack = 0.0f;

		for (int i = 0; i < _wayPoints.Count; i++)
		{
			WayPoint wp = _wayPoints[i];
			wp.distToNext = i < _wayPoints.Count - 1 ? (wp.position - _wayPoints[i + 1].position).magnitude : (wp.position - _wayPoints[0].position).magnitude;

			lastStack += wp.distToNext;
			_totalDistance += wp.distToNext;

			wp.distanceStack = lastStack;
		}

		float fragmentCounter = 0.0f;

		for (int i = 0; i < _wayPoints.Count; i++)
		{
			WayPoint wp = _wayPoints[i];
			wp.fragmentStack = fragmentCounter;

			fragmentCounter += wp.distToNext / _totalDistance;
		}
	}

	private Vector3 calculatePosition()
	{
		if (_wayPoints.Count == 0)
		{
			return transform.position;
		}

		waypointProgress = Mathf.Clamp(waypointProgress, 0.0f, 1.0f);
		
		if (!_didCalculateWPData)
		{
			_didCalculateWPData = true;
			precalculateWPData();
		}

		// The last waypoint whose fragmentStack is at or below the progress is active, and t is
		// the progress within its segment: at 0.4 with the example segments, waypoint 1 is active
		// and t = (0.4 - 0.25) / (0.583 - 0.25) = 0.45.
		_activeWaypoint = _wayPoints[0];
		float t = 0.0f;

		for (int i = 0; i < _wayPoints.Count; i++)
		{
			WayPoint wp = _wayPoints[i];

			if (waypointProgress >= wp.fragmentStack)
			{
				_activeWaypoint = wp;
				_nextWaypoint = i < _wayPoints.Count - 1 ? _wayPoints[i + 1] : _wayPoints[0];
			}
		}
		
		if (_activeWaypoint.index > 0)
		{
			if (_activeWaypoint.index < _wayPoints.Count - 1)
			{
				t = (waypointProgress - _activeWaypoint.fragmentStack) / (_nextWaypoint.fragmentStack - _activeWaypoint.fragmentStack);
			}
			else
			{
				// The last segment runs to progress 1, where the loop closes at the first
				// waypoint.
				t = (waypointProgress - _activeWaypoint.fragmentStack) / (1.0f - _activeWaypoint.fragmentStack);
			}
		}
		else
		{
			t = waypointProgress / _nextWaypoint.fragmentStack;
		}

		if (_activeWaypoint != null && _nextWaypoint != null)
		{
			return _activeWaypoint.position + (_nextWaypoint.position - _activeWaypoint.position) * t;
		} 

		return transform.position;
	}

	public override void Update ()
	{
		base.Update ();

		float leadInAmount = 1.0f;

		if (leadInDelay > 0.0f)
		{
			_leadInTimer += MGTime.deltaTime;

			//Don't allow the lead in timer to tick unless the room state is normal
			if (parentRoom != null && parentRoom.roomState != ROOM_STATE.normal)
			{
				_leadInTimer = 0.0f;
			}

			leadInAmount = Mathf.Clamp(_leadInTimer / leadInDelay, 0.0f, 1.0f);

			if (useCurve)
			{
				leadInAmount = Mathf.Clamp(leadInCurve.Evaluate(leadInAmount), 0.0f, 1.0f);
			}
		}

		if (_linkedPlayer != null) 
		{
			Vector3 playerDelta = _linkedPlayer.transform.position - _linkedPlayerPosition;
			
			_linkedPlayerPosition = _linkedPlayer.transform.position;
			
			// Progress changes by the masked sum of the player's movement: mask (1,0,0), amplitude
			// 0.1 and 0.5 units moved in x add 0.05, times leadInAmount.
			waypointProgress += 
				playerDelta.x * inputDriverMask.x * amplitude * leadInAmount + 
				playerDelta.y * inputDriverMask.y * amplitude * leadInAmount +
				playerDelta.z * inputDriverMask.z * amplitude * leadInAmount;
			
			// One wrap step keeps progress looping across the 0/1 seam.
			if (waypointProgress > 1.0f)
			{
				waypointProgress--;
			}
			
			if (waypointProgress < 0.0f)
			{
				waypointProgress++;
			}
			
			transform.position = calculatePosition();
		}
	}

	public bool snapTransformInEditor = false;

	void OnDrawGizmos()
	{
		// Recomputing on every gizmo draw keeps the preview in step with waypoints moved in the
		// editor.
		precalculateWPData();

		Vector3 wpPosition = calculatePosition();
		
		setGizmoColor(INTERACTION_COLOR.none);

		Gizmos.DrawWireCube(wpPosition, Vector3.one * 0.6f);
		Gizmos.DrawWireCube (wpPosition, Vector3.one * 0.5f);
		Gizmos.DrawWireCube(wpPosition, Vector3.one * 0.4f);	

		if (snapTransformInEditor)
		{
			transform.position = wpPosition;
		}

		if (wayPointContainer != null)
		{
			Transform prevTransform = null;

			foreach (Transform child in wayPointContainer)
			{
				Gizmos.DrawWireCube(child.position, Vector3.one * 0.2f);

				if (prevTransform != null)
				{
					// Consecutive children are joined in order; the closing segment back to the
					// first waypoint is not drawn.
					Gizmos.DrawLine(child.position, prevTransform.position);
				}

				prevTransform = child;
			}
		}
	}
}
