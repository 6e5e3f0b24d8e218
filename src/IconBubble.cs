/*
 * Shows one sprite on whichever renderer is assigned and runs a callback when tapped or confirmed.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class IconBubble : BubbleButton {

    [SerializeField]
    private SpriteRenderer icon;
    [SerializeField]
    private Image iconGui;

    public void Set(Sprite _icon, Action _onConfirm = null) {
        if (icon != null) {
            icon.sprite = _icon;
        }
        if (iconGui != null) {
            iconGui.sprite = _icon;
        }
        onClick = _onConfirm;
    }

    public void Confirm() {
        OnTap();
    }

    public override void SetRotation(float _angleDegrees) {
        Transform _transform = transform;
        Transform iconTransform = (icon != null) ? icon.transform : iconGui.transform;

        // Turning the bubble by -angle and a child icon by +angle cancels out, so the icon keeps
        // its orientation. When both are the same transform the step is skipped, because it would
        // end at +angle.
        if (_transform != iconTransform) {
            _transform.localRotation = Quaternion.Euler(0, 0, -_angleDegrees);
            iconTransform.localRotation = Quaternion.Euler(0, 0, _angleDegrees);
        }
    }
}
