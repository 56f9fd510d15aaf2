using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Assets of the demo screen: the screenshot material and the screenshots it cycles through.
/// </summary>
public class DemoAssets : MonoBehaviour
{
    public static DemoAssets Instance;

    public Material uiTexture;
    public List<Texture> screenshots = new List<Texture>();

    void Awake()
    {
        Instance = this;
    }
}
