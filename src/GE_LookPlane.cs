using UnityEngine;

/// <summary>
/// Flat glow plane that is turned to face the room camera; the robot calls updatePlane whenever it
/// shows its activation light.
/// </summary>
public class GE_LookPlane : MonoBehaviour
{
	public void updatePlane()
	{
		if (GE_Engine.instance == null || GE_Engine.instance.roomCam == null)
		{
			return;
		}

		Vector3 toCamera = GE_Engine.instance.roomCam.transform.position - transform.position;
		if (toCamera.sqrMagnitude < 0.0001f)
		{
			return;
		}

		// the plane's face points back along its forward axis, at the camera
		transform.rotation = Quaternion.LookRotation(-toCamera.normalized, Vector3.up);
	}
}
