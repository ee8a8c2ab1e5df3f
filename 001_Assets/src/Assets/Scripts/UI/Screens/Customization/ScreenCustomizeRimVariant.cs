/*
 * A tappable rim option in the rims list: Init stores the list, the rim ID and the icon, and a
 * press reports the option to the list, which handles selection.
 */
using UnityEngine;

public class ScreenCustomizeRimVariant : MonoBehaviour {
    public GameObject selectedMark;
    public UITexture rimTexture;

    private ScreenCustomizeRimsList _list;
    private int? _rimsID;

    // getters, setters
    public int? rimsID {
        get { return _rimsID; }
    }

    public void Init(int initRimsID, Texture2D initRimsTexture, ScreenCustomizeRimsList list) {
        _list = list;
        _rimsID = initRimsID;
        rimTexture.mainTexture = initRimsTexture;
    }

    private void OnPress(bool isPressed) {
        if (isPressed) {
            _list.VariantPressed(this);
        }
    }
}
