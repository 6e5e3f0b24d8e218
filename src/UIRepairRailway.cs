/*
 * Confirmation window for a railway repair. Show takes the window instance from GUIManager, stores
 * the callback, and passes the items, statistic tag and object to the inherited SetItems. Pressing
 * OK runs the stored callback, if there is one, then closes.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

public class UIRepairRailway : UINeedBuyItemWithPicture
{
    /// <summary>
    /// Replaced by every Show call, so only the most recent caller's callback runs.
    /// </summary>
    private Action _onUpgrade;
  
    public static void Show(IList<Item> items, Action onUpgrade, StatisticTag pTag, GameObject pObj)
    {
        GUIManager.Instance.GetWindow<UIRepairRailway>().Set(items, onUpgrade, pTag, pObj);
    }

    private void Set(IList<Item> items, Action onUpgrade, StatisticTag pTag, GameObject pObj)
    {
        _onUpgrade = onUpgrade;
        SetItems(items, pTag, pObj);
    }

    public override void OkButtonClick()
    {
        // The callback runs before Close, so it acts while the window is still open.
        if (_onUpgrade != null)
            _onUpgrade();
        Close();
    }

    protected override string  LocaleKeyDescription()
    {
        return "repair_train_text";

    }
    protected override string LocaleKeyTitle()
    {
        return "repair_train";
    }
}
