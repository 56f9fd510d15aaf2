/// <summary>
/// What a floor tile spawns on room link (GE_FloorSquare).
/// </summary>
public enum ENUM_FLOORTYPE
{
    none,
    goalCircle,
    spawnPoint,
    spikes,
    teleporter,
    pressurePlate,
    faceRandomizer,
    decalSelector,
    VOTrigger,
    hatPickup
}
