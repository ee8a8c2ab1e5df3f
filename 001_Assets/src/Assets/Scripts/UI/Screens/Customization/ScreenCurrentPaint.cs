using UnityEngine;
using EVTELIX.Network.Thrift.Model;

// The current paint shown on a customization screen: a colour swatch and the icon of its finish (none for rims and decals).
public class ScreenCurrentPaint : MonoBehaviour {
    public UIWidget colorWidget;
    public GameObject[] finishIcons; // by PaintFinishType

    public void SetCurrentPaint(Color color, PaintFinishType? finish) {
        if (colorWidget != null) {
            colorWidget.color = color;
        }
        for (int i = 0; finishIcons != null && i < finishIcons.Length; i++) {
            if (finishIcons[i] != null) {
                finishIcons[i].SetActive(finish.HasValue && (int)finish.Value == i);
            }
        }
    }
}
