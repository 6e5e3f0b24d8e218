/*
 * Opens the tourist-center window only when the current tourist controller exists and is repaired.
 * An unrepaired controller has its map object selected instead, and the window stays shut. On
 * open, the window counts the player's non-temporary tourists against the controller's capacity,
 * shows the upgrade button when capacity can grow, and fills the scroll list. The click listener
 * added in OnOpen is removed in OnClose, so reopening does not stack upgrade handlers.
 */
using Mimenia.SDK.GUI;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Items;
using UnityEngine.UI;

public class UITouristCenter : WindowBase
{
    [UnityEngine.SerializeField]
    private PooledScrollPanel list;

    [UnityEngine.SerializeField]
    private Text touristCount;

    [UnityEngine.SerializeField]
    private UnityEngine.UI.Button upgradeButton;

    protected override bool TryOpen()
    {
        EntityTouristController controller = EntityTouristController.Current;
        if (controller == null) return false;
        if (!controller.IsRepaired)
        {
            controller.GetData<ComponentMapObjectData>().OnObjectSelect();
            return false;
        }

        return base.TryOpen();
    }

    public override void OnOpen()
    {
        base.OnOpen();

        var tourists = Player.Current.Entities.GetEntities<EntityTourist>();
        var controller = Player.Current.Entities.GetEntity<EntityTouristController>();

        // Walking backwards keeps the remaining indices valid while temporary tourists are
        // removed.
        for (int i = tourists.Count - 1; i >= 0; i--)
        {
            if (tourists[i].IsTemporary)
                tourists.RemoveAt(i);
        }
        // For example, 3 permanent tourists and a capacity of 5 show as 3/5.
        touristCount.text = string.Format("{0}/{1}", tourists.Count, controller.Capacity.Value);

        upgradeButton.gameObject.SetActive(controller.Capacity.CanUpgrade);
        upgradeButton.onClick.AddListener(() =>
        {
            controller.Capacity.TryUpgradeDialog(StatisticTag.SLOTBUY, controller.ViewGameObject, null, null
                , DisplayType.Normal
                , "capacity");
        });

        list.Set(tourists, true);
    }

    public override void OnClose()
    {
        base.OnClose();

        upgradeButton.onClick.RemoveAllListeners();
    }
}
