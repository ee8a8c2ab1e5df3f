using System.Collections.Generic;
using UnityEngine;

// Sets per-object shader parameters, named once at creation and then set by index, on the own materials of a GameObject's renderers (and of its children's when asked).
public class MaterialSetuper
{
    private readonly string[] _propertyNames;
    private readonly Material[] _materials;

    public MaterialSetuper(GameObject gameObject, string[] propertyNames, bool includeChildren)
    {
        _propertyNames = propertyNames;
        var materials = new List<Material>();
        foreach (Renderer renderer in includeChildren ? gameObject.GetComponentsInChildren<Renderer>() : gameObject.GetComponents<Renderer>())
        {
            materials.AddRange(renderer.materials);
        }
        _materials = materials.ToArray();
    }

    public void SetVector(int index, Vector4 value)
    {
        foreach (Material material in _materials)
        {
            material.SetVector(_propertyNames[index], value);
        }
    }

    public void SetFloat(int index, float value)
    {
        foreach (Material material in _materials)
        {
            material.SetFloat(_propertyNames[index], value);
        }
    }
}
