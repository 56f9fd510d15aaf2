// Stand-in for Camera Filter Pack's snow camera effect: keeps the settings it is given; it draws nothing.
using UnityEngine;

public class CameraFilterPack_3D_Snow : MonoBehaviour
{
	public float Fade = 0.2f;
	public float Intensity = 1f;
	public float Size = 1f;
	public float Speed = 0.275f;
	public float SnowWithoutObject = 0.3f;
}
