/*
 * Hotel window: the close button closes it, and the upgrade button calls UpgradeHotel, which has
 * an empty body; both listeners are added once in Awake.
 */
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

public class UIHotelInterface : WindowBase
{
    [SerializeField] private Button closeButton;
    [SerializeField] private Button upgradeButton;

    protected override void Awake()
    {

        closeButton.onClick.AddListener(CloseWindow);
        upgradeButton.onClick.AddListener(UpgradeHotel);
        base.Awake();
    }
    
    private void CloseWindow()
    {
        Close();
    }

    private void UpgradeHotel()
    {
     
    }
}
