using System;
using UnityEngine;

/// <summary>
/// One hat of the HatLink table: its model and a texture per robot colour.
/// </summary>
[Serializable]
public class Hat
{
    public Transform hatPrefab;
    public Texture2D redTexture;
    public Texture2D blueTexture;
    public Texture2D yellowTexture;
    public Texture2D greenTexture;
    public Texture2D genericTexture;
}
