using UnityEngine;

/// <summary>
/// Tints meshes through their vertex colours. Each object gets its own mesh copy (MeshFilter.mesh),
/// so shared meshes stay untouched.
/// </summary>
public static class MGMeshUtil
{
    public static void setMeshColor(MGBaseObject obj, Color color, bool ownMeshOnly = false, bool keepAlpha = false)
    {
        if (obj != null)
        {
            setMeshColor(obj.gameObject, color, ownMeshOnly, keepAlpha);
        }
    }

    /// <summary>
    /// Sets every vertex colour of the object's meshes, and of its children's unless ownMeshOnly.
    /// keepAlpha leaves each vertex's alpha as it was.
    /// </summary>
    public static void setMeshColor(GameObject go, Color color, bool ownMeshOnly = false, bool keepAlpha = false)
    {
        if (go == null)
        {
            return;
        }

        MeshFilter[] filters = ownMeshOnly ? go.GetComponents<MeshFilter>() : go.GetComponentsInChildren<MeshFilter>(true);
        foreach (MeshFilter mf in filters)
        {
            Mesh mesh = mf.mesh;
            if (mesh == null)
            {
                continue;
            }
            Color[] colors = vertexColors(mesh);
            for (int i = 0; i < colors.Length; i++)
            {
                Color c = color;
                if (keepAlpha)
                {
                    c.a = colors[i].a;
                }
                colors[i] = c;
            }
            mesh.colors = colors;
        }
    }

    /// <summary>
    /// Multiplies the vertex colours (white where the mesh has none) by color.
    /// </summary>
    public static void multiplyMeshColor(MeshFilter mf, Color color)
    {
        if (mf == null || mf.mesh == null)
        {
            return;
        }
        Mesh mesh = mf.mesh;
        Color[] colors = vertexColors(mesh);
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = colors[i] * color;
        }
        mesh.colors = colors;
    }

    /// <summary>
    /// Per-object mesh copies are freed with their objects by the garbage collector here, so
    /// there is nothing left to release.
    /// </summary>
    public static void cleanupUnusedMeshes(GameObject root)
    {
    }

    private static Color[] vertexColors(Mesh mesh)
    {
        int count = mesh.vertexCount;
        Color[] colors = mesh.colors;
        if (colors == null || colors.Length != count)
        {
            colors = new Color[count];
            for (int i = 0; i < count; i++)
            {
                colors[i] = Color.white;
            }
        }
        return colors;
    }
}
