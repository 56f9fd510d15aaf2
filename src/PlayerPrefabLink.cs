using System;
using UnityEngine;

/// <summary>
/// The four robots, one prefab per colour.
/// </summary>
[Serializable]
public class PlayerPrefabLink
{
    public Transform playerRed;
    public Transform playerBlue;
    public Transform playerYellow;
    public Transform playerGreen;
}
