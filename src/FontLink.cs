using System;
using TMPro;

/// <summary>
/// The text fonts: the two Blender faces and the fallbacks for languages whose glyphs they lack
/// (see DTranslation.GetMediumFont / GetHeavyFont).
/// </summary>
[Serializable]
public class FontLink
{
    public TMP_FontAsset BlenderMedium;
    public TMP_FontAsset BlenderHeavy;
    public TMP_FontAsset NotoSansCJKjp;
    public TMP_FontAsset NotoSansCJKsc;
    public TMP_FontAsset NotoSansCJKtc;
    public TMP_FontAsset NotoSansCJKkr;
    public TMP_FontAsset DejaVuSans;
}
