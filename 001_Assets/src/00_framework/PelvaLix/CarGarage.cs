/*
 * Sets up a garage car instance: renames it, applies customization (empty data when none is
 * given), rotates the front wheels and reads back the body paint colour. The customization applier
 * is found lazily and then cached, so both setup and the wheel rotation use the same component.
 */
using UnityEngine;

public class CarGarage : MonoBehaviour
{
    public AudioClip starterSound;
    private CarCustomizationApplier customizationApplier;

    /// <summary>Gets the customization applier of the car.</summary>
    public CarCustomizationApplier CustomizationApplier
    {
        // Looked up on first access and then cached; it stays null if the object has no such
        // component.
        get
        {
            if (customizationApplier == null)
                customizationApplier = GetComponent<CarCustomizationApplier>();

            return customizationApplier;
        }
    }

    /// <summary>
    /// Reads the shared material of the first child whose name contains "_doors", returning black
    /// if that child, its renderer or its material is missing. If the _Color alpha is not exactly
    /// 1, the _SpecularColor2 colour is returned instead.
    /// </summary>
    public Color GetPaintColor()
    {
        GameObject objDoors = gameObject.GetFirstChildByNamePart("_doors");
        
        if(objDoors == null)
            return Color.black;
        
        MeshRenderer rend = objDoors.GetComponent<MeshRenderer>();

        if(rend == null)
            return Color.black;
        
        Material mat = rend.sharedMaterial;
        
        if(mat == null)
            return Color.black;
        
        Color c = mat.GetColor("_Color");
        
        if(c.a != 1)
            c = mat.GetColor("_SpecularColor2");
        
        return c;
    }

    public void Init(string name, CarCustomizationData customizationData = null)
    {
        base.name = name;

        // A null customization becomes data built from empty thrift objects, so applyAll always
        // receives an instance.
        CustomizationApplier.applyAll(customizationData ?? new CarCustomizationData(new EVTELIX.Network.Thrift.Model.Customization(), new EVTELIX.Network.Thrift.Model.Customizations()));
        // Runs after applyAll, so these angles are applied to the wheel locators last.
        RotateFrontWheels();
    }

    private void RotateFrontWheels()
    {
        // Default to this rotation for the wheels 
        CustomizationApplier._locatorWheelFL.transform.localEulerAngles = new Vector3(0, 160, 357);
        CustomizationApplier._locatorWheelFR.transform.localEulerAngles = new Vector3(0, 340, 3);
    }
}
