using System;
using UnityEngine;

/// <summary>
/// Decorative scenery placed around a room: the far floor, wall pieces and cable rails.
/// </summary>
[Serializable]
public class SceneryPrefabLink
{
    public Transform worldFloor;
    public Transform outerWallA;
    public Transform outerWallB;
    public Transform outerWallC;
    public Transform outerWallD;
    public Transform outerWallE;
    public Transform outerWallF;
    public Transform cableRail_0;
    public Transform cableRail_1;
    public Transform cableRail_2;
    public Transform cableRail_3;
    public Transform cableRail_4;
    public Transform cableRail_5;
}
