/*
 * Holds a serialized array of hats and gives bounds-checked access to each hat's prefab and to a
 * texture chosen by color.
 */
using UnityEngine;

[System.Serializable]
public class HatLink
{
    [SerializeField] private Hat[] hats;

    public int hatCount
    {
        get { return hats.Length; }
    }

    public Transform GetHat(int index)
    {
        // Indexes outside the array return null rather than throwing.
        if (index < 0 || index >= hats.Length) return null;

        return hats[index].hatPrefab;
    }

    public Texture2D GetHatTexture(int index, INTERACTION_COLOR color = INTERACTION_COLOR.any)
    {
        if (index < 0 || index >= hats.Length) return null;

        if (color == INTERACTION_COLOR.red)
            return hats[index].redTexture;
        if (color == INTERACTION_COLOR.blue)
            return hats[index].blueTexture;
        if (color == INTERACTION_COLOR.yellow)
            return hats[index].yellowTexture;
        if (color == INTERACTION_COLOR.green)
            return hats[index].greenTexture;
        // Any color not matched above, including the default any, falls back to the generic
        // texture.
        return hats[index].genericTexture;
    }
}
