/*
 * A serializable group of mesh references for the editor offset mesh and the wall and floor cube
 * variants.
 */
using System;
using UnityEngine;

[Serializable]
public class MeshLink
{
    public Mesh offsetEditorMesh;
    public Mesh wallCubeA;
    public Mesh wallCubeB;
    public Mesh wallCubeC;
    public Mesh floorCubeA;
    public Mesh floorCubeB;
    public Mesh floorCubeC;
    public Mesh floorCubeD;
}
