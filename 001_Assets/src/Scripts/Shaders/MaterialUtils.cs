/*
 * Sets one named texture or vector property to the same value on each of any number of materials.
 * An empty list does nothing.
 */
using UnityEngine;

public class MaterialUtils
{
	public static void setTexture(string propertyName, Texture texture, params Material[] materials)
	{
        foreach (Material material in materials)
        {
            material.SetTexture(propertyName, texture);
        }
    }
		
	public static void setVector(string propertyName, Vector4 vector, params Material[] materials)
	{
        foreach (Material material in materials)
        {
            material.SetVector(propertyName, vector);
        }
    }
}
