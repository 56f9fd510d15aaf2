/*
 * A serializable group of material references for particle beams and the four colored flares, with
 * no behavior.
 */
using System;
using UnityEngine;

[Serializable]
public class MaterialLink
{
    public Material particleBeamMaterial;
    public Material particleBeamMaterialTrip;
    public Material flareRed;
    public Material flareBlue;
    public Material flareYellow;
    public Material flareGreen;
}
