/*
 * Clones a finish-specific car paint material and tints it with a chosen colour. The six template
 * materials are loaded once, either from an AssetBundle or from an asset path, through the same
 * loading routine.
 */
using System;

using UnityEngine;

using EVTELIX.Network.Thrift.Model;
using EVTELIX.Util;

public class CarPaintMaterialLibrary
{
	#region 'Fields'

	private Material	CarbonGloss;
	private Material	Gloss;
	private Material	Matte;
	private Material	Metallic;
	private Material	Pearl;
	private Material	Normal;

	#endregion

	#region Constructor

	public CarPaintMaterialLibrary(AssetBundle bundle)
	{
		LoadMaterials(name => FromBundle(name, bundle));
	}

	public CarPaintMaterialLibrary()
	{
		LoadMaterials(FromResources);
	}

	#endregion

	#region Loading Methods

	private Material FromResources(String name)
	{
		return Resources.LoadAssetAtPath("Assets/Capaint_materials/" + name + ".mat", typeof(Material)) as Material;
	}

	private Material FromBundle(String name, AssetBundle bundle)
	{
		return bundle.Load(name, typeof(Material)) as Material;
	}

	/// <summary>
	/// Each template may come back null if the asset is absent, and createMaterial then returns
	/// null for that finish.
	/// </summary>
	private void LoadMaterials(Func<String, Material> load)
	{
		CarbonGloss = load("Carpaint_carbon_gloss");
		Gloss = load("Carpaint_gloss");
		Matte = load("Carpaint_matte");
		Metallic = load("Carpaint_metallic");
		Normal = load("Carpaint_normal");
		Pearl = load("Carpaint_pearl");
	}

	#endregion

	#region Methods

	/// <summary>
	/// Returns null for a null finish type, an unlisted finish, or a template that failed to load.
	/// Otherwise it returns a new Material, so the shared template is never tinted.
	/// </summary>
	public Material createMaterial(PaintFinishType? materialType, Color color)
	{
		Material material = null;
		if (materialType != null)
		{
			switch ((PaintFinishType) materialType)
			{
				case PaintFinishType.CARBON_GLOSS:
					material = CarbonGloss;
					break;
				case PaintFinishType.GLOSS:
					material = Gloss;
					break;
				case PaintFinishType.MATTE:
					material = Matte;
					break;
				case PaintFinishType.METALLIC:
					material = Metallic;
					break;
				case PaintFinishType.PEARL:
					material = Pearl;
					break;
				case PaintFinishType.NORMAL:
					material = Normal;
					break;
			}
		}

		if (material == null)
		{
			return null;
		}

		Material result = new Material(material);

		HSBColor hsb;

		if (materialType != null)
		{
			switch ((PaintFinishType) materialType)
			{
				case PaintFinishType.CARBON_GLOSS:
					result.SetColor("_Color", color);
					break;
				case PaintFinishType.GLOSS:
					result.SetColor("_Color", color);
					result.SetColor("_SpecularColor2", color);
					break;
				case PaintFinishType.MATTE:
					result.SetColor("_Color", color);
					break;
				case PaintFinishType.METALLIC:
					result.SetColor("_Color", color);
					hsb = new HSBColor(color);
					// Hue is shifted by a sixth and wrapped into 0..1, so a hue of 0.9 becomes
					// 1.0667 and then 0.0667 for the specular colour.
					hsb.h = hsb.h + 1f/6f;
					if (hsb.h >= 1)
					{
						hsb.h--;
					}
					result.SetColor("_SpecularColor2", hsb.ToColor());
					break;
				case PaintFinishType.PEARL:
					// Pearl uses a tenth of the colour as its base and the full colour as its
					// specular tint.
					result.SetColor("_Color", color*0.1f);
					result.SetColor("_SpecularColor2", color);
					break;
				case PaintFinishType.NORMAL:
					result.SetColor("_Color", color);
					break;
			}
		}
		return result;
	}

	#endregion
}
