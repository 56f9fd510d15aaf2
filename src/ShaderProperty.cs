/*
 * Serialized name, toggle, type and value of one shader property override.
 */
using System;

[Serializable]
public sealed class ShaderProperty {
    public string name;
    public bool enabled;
    public PropertyType type;
    public float floatValue;
    public int integerValue;
}
