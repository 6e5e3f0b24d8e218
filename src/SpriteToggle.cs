/*
 * Shows an on/off state on an Image by swapping sprites, or by dimming it when no passive sprite
 * is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteToggle : GUIItem {
    #region Fields

    [SerializeField] private Sprite activeSprite;
    [SerializeField] private Sprite passiveSprite;
    [SerializeField] private Image image;
    private bool _isCheced = true;
    #endregion

    #region Properties

    public bool Active {
        get {
            return _isCheced;
        }
        set {
            _isCheced = value;
            // Off then means white at alpha 0.5; on restores full white.
            if (passiveSprite == null)
                image.color = value ? Color.white : new Color(1, 1, 1, 0.5f);
            else
                image.sprite = value ? activeSprite : passiveSprite;
        }
    }

    #endregion
}
