/*
 * Runs a list of shader effects as a chain of full-screen passes on the camera image. Each frame,
 * a first loop creates a material for each enabled effect on first use and copies its enabled
 * properties into it. A second loop then blits the image through every effect that has a material,
 * in list order, passing it through temporary textures. Created materials are recorded in the
 * materials list so OnDestroy can free them.
 */
using System.Collections.Generic;
using UnityEngine;

public class PostProcess : MonoBehaviour {
    public List<PostProcessEffect> effects = new List<PostProcessEffect>();
    public List<Material> materials = new List<Material>();

    void OnRenderImage(RenderTexture source, RenderTexture destination) {
        for (int i = 0; i < effects.Count; i++) {
            PostProcessEffect effect = effects[i];

            if (effect == null || !effect.IsEnabled)
                continue;

            Material material = effect.materialReference;
            // The material is cached on the effect after creation. If creation fails, the
            // reference stays null and creation is tried again on the next frame.
            if (effect.materialReference == null) {
                material = CreateMaterial(effect.shader);
                effect.materialReference = material;
                materials.Add(material);
            }

            if (material != null) {
                for (int j = 0; j < effect.properties.Length; j++) {
                    ShaderProperty p = effect.properties[j];

                    // Properties that are turned off, unnamed or not declared by the shader are
                    // skipped.
                    if (!p.enabled || string.IsNullOrEmpty(p.name) || !effect.materialReference.HasProperty(p.name))
                        continue;

                    switch (p.type) {
                        case PropertyType.Float:
                            material.SetFloat(p.name, p.floatValue);
                            break;

                        case PropertyType.Integer:
                            // Integer values go through SetFloat, so 3 is set as 3.0.
                            material.SetFloat(p.name, p.integerValue);
                            break;
                    }
                }
            }
        }

        bool usedTemporary = false;
        RenderTexture currentSource = source;

        for (int i = 0; i < effects.Count; i++) {
            PostProcessEffect effect = effects[i];

            if (effect != null && effect.IsEnabled && effect.materialReference != null) {
                // Each pass reads the previous pass's output. The first input is the camera
                // source, which is never released here; each later input is a temporary and is
                // released after the blit.
                RenderTexture previous = currentSource;
                RenderTexture temporary = RenderTexture.GetTemporary(source.width, source.height, 0, source.format);

                Graphics.Blit(previous, temporary, effect.materialReference, 0);
                currentSource = temporary;

                if (usedTemporary)
                    RenderTexture.ReleaseTemporary(previous);

                usedTemporary = true;
            }
        }

        // Copies the final result to the destination; with no passes this is a straight copy of
        // the source.
        Graphics.Blit(currentSource, destination);

        if (usedTemporary)
            RenderTexture.ReleaseTemporary(currentSource);
    }

    void OnDestroy() {
        for (int i = 0; i < materials.Count; i++) {
            Material m = materials[i];
            DestroyMaterial(ref m);
        }
        materials.Clear();
    }

    private static Material CreateMaterial(Shader shader) {
        if (shader == null || !shader.isSupported)
            return null;

        Material material = new Material(shader);
        material.hideFlags = HideFlags.HideAndDontSave;
        return material;
    }

    private static void DestroyMaterial(ref Material material) {
        if (material != null)
            Destroy(material);

        material = null;
    }
}
