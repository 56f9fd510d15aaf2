global using DSColors = UIColors;

using UnityEngine;

/// <summary>
/// The game's palette: the four robot colours and the greys, red and yellow of the menus.
/// </summary>
public static class UIColors
{
    // robot colours
    public static readonly Color Red = new Color32(237, 50, 55, 255);
    public static readonly Color Blue = new Color32(40, 150, 240, 255);
    public static readonly Color Yellow = new Color32(250, 205, 30, 255);
    public static readonly Color Green = new Color32(80, 200, 90, 255);

    // menu greys, lightest to darkest
    public static readonly Color UIBackgroundGrey = new Color32(236, 236, 236, 255);
    public static readonly Color UILightGrey = new Color32(214, 214, 214, 255);
    public static readonly Color UIMediumGrey = new Color32(150, 150, 150, 255);
    public static readonly Color UIMediumDarkGrey = new Color32(110, 110, 110, 255);
    public static readonly Color UIDarkGrey = new Color32(80, 80, 80, 255);
    public static readonly Color UIDarkerGrey = new Color32(50, 50, 50, 255);
    public static readonly Color UIDarkestGrey = new Color32(28, 28, 28, 255);

    // menu accents
    public static readonly Color UIRed = new Color32(230, 45, 50, 255);
    public static readonly Color UIYellow = new Color32(255, 210, 0, 255);

    // subtitle speaker headers
    public static readonly Color UIDaveSubtitle = new Color32(255, 210, 0, 255);
    public static readonly Color UIIrisSubtitle = new Color32(40, 150, 240, 255);
}
