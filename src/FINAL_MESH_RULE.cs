/// <summary>
/// Which pool a floor tile picks its final block from.
/// </summary>
public enum FINAL_MESH_RULE
{
    open,
    forceCube,
    roomNumCube
}
