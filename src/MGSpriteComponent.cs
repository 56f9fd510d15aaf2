using UnityEngine;

/// <summary>
/// The sprite of a UI object made by createSprite. Art is blank: the sprite is a quad of
/// defaultSize, named after the graphic, with its animation settings kept.
/// </summary>
public class MGSpriteComponent : MonoBehaviour
{
    public const float defaultSize = 100f;

    public string spriteName = string.Empty;
    public float width = defaultSize;
    public float height = defaultSize;
    public float framerate = 0f;
    public bool loopAnimation = false;

    /// <summary>
    /// Art is blank, so there is no frame to show.
    /// </summary>
    public void setCurrentFrame(int frame)
    {
    }
}
