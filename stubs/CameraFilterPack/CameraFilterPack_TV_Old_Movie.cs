// Stand-in for Camera Filter Pack's old-movie camera effect: a component that is switched on and off; it draws nothing.
using UnityEngine;

public class CameraFilterPack_TV_Old_Movie : MonoBehaviour
{
}
