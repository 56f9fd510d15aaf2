using System;
using UnityEngine;

/// <summary>
/// The floor blocks a tile picks its final geometry from, and the digits 0 to 9 of the room number.
/// </summary>
[Serializable]
public class LevelSolidPrefabLink
{
    public Transform levelBlock_1x1_01;
    public Transform levelBlock_1x1_02;
    public Transform levelBlock_1x1_03;
    public Transform levelBlock_1x1_04;
    public Transform levelBlock_1x1_05;
    public Transform levelBlock_1x1_06;
    public Transform levelBlock_1x1_07;
    public Transform levelBlock_1x1_08;
    public Transform levelBlock_1x1_10;
    public Transform[] levelNumDecals;
}
