using System;
using UnityEngine;

/// <summary>
/// Prefabs the engine itself needs: the room camera.
/// </summary>
[Serializable]
public class CorePrefabLink
{
    public Transform roomCam;
}
