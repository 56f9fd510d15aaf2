/*
 * Holds a hit flare and the object that parents it.
 */
using UnityEngine;

public class GE_TripWireModel : MGBaseObject
{
    public GameObject hitFlareParent;
    public MGBaseObject hitFlare;
}
