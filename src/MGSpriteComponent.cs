using UnityEngine;

/// <summary>
/// The sprite of a UI object made by createSprite. Art is blank: the sprite is a quad of
/// defaultSize, named after the graphic, with its frame index and animation settings kept.
/// </summary>
public class MGSpriteComponent : MonoBehaviour
{
    public const float defaultSize = 100f;

    public string spriteName = string.Empty;
    public float width = defaultSize;
    public float height = defaultSize;
    public float framerate = 0f;
    public bool loopAnimation = false;
    public int currentFrame = 0;

    public void setCurrentFrame(int frame)
    {
        currentFrame = frame;
    }
}
