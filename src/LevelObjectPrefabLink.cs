using System;
using UnityEngine;

/// <summary>
/// Models and objects that level objects and floor tiles spawn into a room.
/// </summary>
[Serializable]
public class LevelObjectPrefabLink
{
    public Transform goalCircle;
    public Transform pressurePlate;
    public Transform floorSpike;
    public Transform telePad;
    public Transform faceRandomizer;
    public Transform decalSelector;
    public Transform hatPickup;
    public Transform bomb;
    public Transform holoCube;
    public Transform movingTileModel;
    public Transform horizontalBeamer;
    public Transform verticalBeamer;
    public Transform hatBeamer;
    public Transform shield1X;
    public Transform shield2X;
    public Transform shield4X;
}
