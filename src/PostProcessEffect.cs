/*
 * Serialized settings for one chained effect. IsEnabled also requires a supported shader, and the
 * material is runtime-only.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class PostProcessEffect {
    public bool enabled;
    public Shader shader;
    public ShaderProperty[] properties;

    [NonSerialized]
    public Material materialReference;

    public bool IsEnabled {
        get { return enabled && shader != null && shader.isSupported; }
    }
}
