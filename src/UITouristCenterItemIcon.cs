/*
 * Shows one task icon on a tourist entry and passes the mode to the switcher. Mode 3 draws the
 * sprite with the grayscale material, and every other mode uses the normal UI material.
 */
using Mimenia.SDK.GUI;
using Mimenia.SDK;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Иконка выполняемого задания на иконке туриста
/// </summary>
public class UITouristCenterItemIcon : GUIItem
{
    [SerializeField]
    private Image icon;

    [SerializeField, Tooltip("0 - Ждёт выполнения, 1 - Внутри здания, 2 - Выполняется, 3 - Выполнен")]
    private EntityModeSwitcher modes;

    public void Init(Sprite _icon, int _mode)
    {
        icon.sprite = _icon;
        modes.Mode = _mode;

        icon.material = Materials.Get(_mode == 3 ? MaterialType.Grayscale : MaterialType.UINormal);
    }
}
