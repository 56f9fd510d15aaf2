/*
 * SetHats gives each hat point a new hat of a randomly chosen model. Each hat is textured in a
 * colour set by the point's index, has shadows turned off, and is parented to the point with its
 * local transform reset. Afterwards every GE_PlayerBase under this object is switched to decal
 * mode.
 */
using UnityEngine;

public class UI_Botstack : MGUIObject
{
    public Transform[] hatPoints;

    public void SetHats()
    {
        for(int i = 0; i < hatPoints.Length; i++)
        {
            Transform currentHatPoint = hatPoints[i];

            // With int arguments Random.Range excludes the upper bound, so hatNum runs from 0 to
            // hatCount - 1; the same number then picks both the mesh and its texture.
            int hatNum = Random.Range(0, DSAssets.HatLink.hatCount);
            Transform newHat = Object.Instantiate(DSAssets.HatLink.GetHat(hatNum));

            // Index 0, and any index above 3, stays red; 1 is blue, 2 yellow and 3 green.
            INTERACTION_COLOR hatColor = INTERACTION_COLOR.red;
            if(i == 1)
            {
                hatColor = INTERACTION_COLOR.blue;
            }
            else if(i == 2)
            {
                hatColor = INTERACTION_COLOR.yellow;
            }
            else if(i == 3)
            {
                hatColor = INTERACTION_COLOR.green;
            }

            MeshRenderer hatRenderer = newHat.GetComponent<MeshRenderer>();

            // Going through renderer.material gives each hat its own material copy, so hats of the
            // same model can show different colours.
            hatRenderer.material.SetTexture("_MainTex", DSAssets.HatLink.GetHatTexture(hatNum, hatColor));
            hatRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            hatRenderer.receiveShadows = false;

            // The local rotation, position and scale are reset after parenting, so the hat takes
            // on the hat point's exact placement.
            newHat.SetParent(currentHatPoint);
            newHat.localRotation = Quaternion.identity;
            newHat.localPosition = Vector3.zero;
            newHat.localScale = Vector3.one;
        }

        foreach(GE_PlayerBase player in transform.GetComponentsInChildren<GE_PlayerBase>())
        {
            player.setDecalMode();
        }
    }

}
