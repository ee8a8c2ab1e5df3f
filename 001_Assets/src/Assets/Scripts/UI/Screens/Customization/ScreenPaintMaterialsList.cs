/*
 * Marks the finish variant that matches the given type as selected and every other variant as not
 * selected.
 */
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ScreenPaintMaterialsList : MonoBehaviour {
    public ScreenPaintCustomController controller;
    public ScreenPaintMaterialVariant[] variants;

    public void MarkByType(PaintFinishType paintType) {
        foreach (var variant in variants) {
            variant.SetSelection(variant.paintType == paintType);
        }
    }
}
