/*
 * Editor-creatable asset that maps a button style to a color: GetColor returns the OK or CANCEL
 * color set in the inspector and throws NotImplementedException for any other style.
 */
using System;
using UnityEngine;

[CreateAssetMenu]
public class PopUpButtonStyleGuide : ScriptableObject {
    [SerializeField] private Color _okColor;
    [SerializeField] private Color _cancelColor;



    public Color GetColor(PopUpButtonData.StyleType style) {
        switch (style) {
            case PopUpButtonData.StyleType.OK: return _okColor;
            case PopUpButtonData.StyleType.CANCEL: return _cancelColor;
            default:
                throw new NotImplementedException("[PopUpButtonStyleGuide][GetColor] Unkown style");
        }
    }
}
