/*
 * Builds per-color lists of decal textures from a serialized decal list, then looks up a texture
 * by position and color, and works out how many decals a user can reach. Init has to run before
 * GetDecal or Count, because it creates the four color lists that both of them read. Entries
 * marked switchExclusive are left out of every list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BotDecalsLink
{
    public List<BotDecal> botDecals;

    public List<Texture> redDecals;
    public List<Texture> blueDecals;
    public List<Texture> yellowDecals;
    public List<Texture> greenDecals;

    public void Init()
    {
        redDecals = new List<Texture>();
        blueDecals = new List<Texture>();
        yellowDecals = new List<Texture>();
        greenDecals = new List<Texture>();

        // The sort reorders botDecals in place, so each color list follows BotDecal.index.
        // GetDecal's index is a position in the filtered color list, not a BotDecal.index: with
        // decals 0, 1 and 2 where decal 1 disallows red, the red list holds decals 0 and 2, so
        // GetDecal(1, red) returns decal 2's texture.
        botDecals.Sort((x, y) => x.index.CompareTo(y.index));

        foreach (var decal in botDecals)
        {
            if (decal.switchExclusive) continue;

            if (decal.allowRed)
                redDecals.Add(decal.texture);
            if (decal.allowBlue)
                blueDecals.Add(decal.texture);
            if (decal.allowYellow)
                yellowDecals.Add(decal.texture);
            if (decal.allowGreen)
                greenDecals.Add(decal.texture);
        }
    }

    public Texture GetDecal(int index, INTERACTION_COLOR color)
    {
        // Negative or too-large positions return null instead of throwing.
        if (index >= 0)
        {
            switch (color)
            {
                case INTERACTION_COLOR.red: return redDecals.Count > index ? redDecals[index] : null;
                case INTERACTION_COLOR.blue: return blueDecals.Count > index ? blueDecals[index] : null;
                case INTERACTION_COLOR.yellow: return yellowDecals.Count > index ? yellowDecals[index] : null;
                // The default branch serves green and any other color value.
                default: return greenDecals.Count > index ? greenDecals[index] : null;
            }
        }
        return null;
    }

    public int Count(int userId, INTERACTION_COLOR color)
    {
        // A user with no stored value counts as having found zero secrets, so the full
        // SECRETS_TOTAL is subtracted.
        var secretsFound = UserDataManager.GetInt(userId, "secretsFound", 0);
        int count = 0;
        switch (color)
        {
            case INTERACTION_COLOR.red:
                count = redDecals.Count;
                break;
            case INTERACTION_COLOR.blue:
                count = blueDecals.Count;
                break;
            case INTERACTION_COLOR.yellow:
                count = yellowDecals.Count;
                break;
            default:
                count = greenDecals.Count;
                break;
        }
        // Each unfound secret removes one decal from the count. For example, 10 red decals with 5
        // secrets in total and 2 found gives 10 - 3 = 7. The result is not clamped, so it can be
        // negative.
        return count - (GE_SecretPickup.SECRETS_TOTAL - secretsFound);
    }
}

[System.Serializable]
public class BotDecal
{
    public int index;
    public bool switchExclusive;

    public Texture texture;

    public bool allowRed = true;
    public bool allowBlue = true;
    public bool allowYellow = true;
    public bool allowGreen = true;
}
