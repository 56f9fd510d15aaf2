/*
 * Applies up to two full-screen shader passes to the camera image: a channel fix pass and a
 * colorblindness simulation pass, each toggled and tuned through public fields. Start looks up
 * missing shaders by name and builds both materials. OnRenderImage re-checks the materials each
 * frame, copies the field values into them and blits through whichever passes are active, falling
 * back to a plain copy. When both passes are active, the fix runs first into a temporary texture
 * that the simulation then reads. Materials are hidden, unsaved objects released in OnDestroy.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class Colorblind : MonoBehaviour {
    /// <summary>
    /// Its enum index is sent to the fix shader as _Type, so BGR sends 2.
    /// </summary>
    public ColorblindChannelModeFix fixType;

    [Range(-5f, 5f)]
    public float fixSaturation;
    [Range(-5f, 5f)]
    public float fixBrightness;
    [Range(0f, 5f)]
    public float fixIntensity = 1f;

    /// <summary>
    /// Sent to the simulation shader as _Type by enum index, so None is 0 and Achromatomaly is 8.
    /// </summary>
    public ColorblindType simulationType;
    [Range(0f, 5f)]
    public float simulationIntensity = 1f;

    public bool applyFix;
    public bool applySimulation;

    public Shader colorblindFixShader;
    public Shader colorblindSimulationShader;

    private bool wasApplyingFix;
    private bool wasApplyingSimulation;

    private Material colorblindFixMaterial;
    private Material colorblindSimulationMaterial;

    public enum ColorblindType {
        None,
        Protanopia,
        Protonomaly,
        Deuteranopia,
        Dueteranomaly,
        Tritanopia,
        Tritanomaly,
        Achromatopsia,
        Achromatomaly
    }

    public enum ColorblindChannelModeFix {
        RGB,
        RBG,
        BGR,
        BRG,
        GRB,
        GBR
    }

    private void Start() {
        if (colorblindFixShader == null)
            colorblindFixShader = Shader.Find("Custom/ColorblindFix");

        if (colorblindSimulationShader == null)
            colorblindSimulationShader = Shader.Find("Custom/ColorblindSimulate");

        EnsureMaterials();
    }

    private void OnDestroy() {
        DestroyMaterial(ref colorblindSimulationMaterial);
        DestroyMaterial(ref colorblindFixMaterial);
    }

    private void EnsureMaterials() {
        // The material is rebuilt when it is missing or was made from a different shader than the
        // one now assigned. If that shader is null or unsupported, the field stays null and the
        // pass is skipped.
        if (colorblindSimulationMaterial == null || colorblindSimulationMaterial.shader != colorblindSimulationShader) {
            DestroyMaterial(ref colorblindSimulationMaterial);
            colorblindSimulationMaterial = CreateMaterial(colorblindSimulationShader);
        }

        if (colorblindFixMaterial == null || colorblindFixMaterial.shader != colorblindFixShader) {
            DestroyMaterial(ref colorblindFixMaterial);
            colorblindFixMaterial = CreateMaterial(colorblindFixShader);
        }
    }

    // Called by camera to apply image effect
    private void OnRenderImage(RenderTexture source, RenderTexture destination) {
        EnsureMaterials();

        // A pass runs only when its toggle is on and its material exists, so an unsupported shader
        // turns that pass off without an error.
        bool hasFixMaterial = colorblindFixMaterial != null && applyFix;
        bool hasSimulationMaterial = colorblindSimulationMaterial != null && applySimulation;

        if (hasFixMaterial) {
            colorblindFixMaterial.SetInt("_Type", (int)fixType);

            colorblindFixMaterial.SetFloat("_Intensity", fixIntensity);
            colorblindFixMaterial.SetFloat("_Saturation", fixSaturation);
            colorblindFixMaterial.SetFloat("_Brightness", fixBrightness);
        }

        if (hasSimulationMaterial) {
            colorblindSimulationMaterial.SetInt("_Type", (int)simulationType);

            colorblindSimulationMaterial.SetFloat("_Intensity", simulationIntensity);
        }

        if (hasFixMaterial && hasSimulationMaterial) {
            // Matches the source size and format, without depth, so it can hold the fixed image
            // for the simulation pass. It is released right after the second blit.
            RenderTexture temporary = RenderTexture.GetTemporary(source.width, source.height, 0, source.format);
            Graphics.Blit(source, temporary, colorblindFixMaterial, 0);
            Graphics.Blit(temporary, destination, colorblindSimulationMaterial, 0);
            RenderTexture.ReleaseTemporary(temporary);
        }
        else if (hasFixMaterial) {
            Graphics.Blit(source, destination, colorblindFixMaterial, 0);
        }
        else if (hasSimulationMaterial) {
            Graphics.Blit(source, destination, colorblindSimulationMaterial, 0);
        }
        else {
            // With no active pass the image is still copied, so the destination is always written.
            Graphics.Blit(source, destination);
        }

        wasApplyingFix = hasFixMaterial;
        wasApplyingSimulation = hasSimulationMaterial;
    }

    private static Material CreateMaterial(Shader shader) {
        if (shader == null || !shader.isSupported)
            return null;

        Material material = new Material(shader);
        // Keeps the material out of the hierarchy and out of scene saves, so it has to be
        // destroyed explicitly.
        material.hideFlags = HideFlags.HideAndDontSave;
        return material;
    }

    private static void DestroyMaterial(ref Material material) {
        // DestroyImmediate is used because the component also runs in edit mode, where deferred
        // Destroy is not allowed.
        if (material != null)
            DestroyImmediate(material);

        // Clearing the reference lets EnsureMaterials treat the slot as empty and build a new
        // material.
        material = null;
    }
}
