using System;
using UnityEngine;

/// <summary>
/// Prefabs of the menus: flat shapes for bars and stripes, the title screen's robot stack and the
/// menu backdrop room.
/// </summary>
[Serializable]
public class UIPrefabLink
{
    public Transform GeoSquare;
    public Transform Line45;
    public Transform Line45Thick;
    public Transform MaskingPlane;
    public Transform UIBotStack;
    public Transform UIDeathRoom;
}
