/// <summary>
/// Width of the shield prefab, in tiles.
/// </summary>
public enum SHIELD_ASSET_WIDTH
{
    one,
    two,
    four
}
