using System;
using UnityEngine;

/// <summary>
/// Effect prefabs spawned around the robots.
/// </summary>
[Serializable]
public class FXPrefabLink
{
    public Transform winBeam;
    public Transform teleFX;
}
