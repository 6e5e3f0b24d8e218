/*
 * Item request window whose rows let the player buy each item. Each row's callback rebuilds the
 * whole list with the same items, tag and object, which also re-checks the OK button.
 */
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class UINeedBuyItem : UINeedItem
{
    public override void SetItems(IList<Item> items, StatisticTag pTag, GameObject pObj)
    {
        myObj = pObj;
        myTag = pTag;
        if (!IsOpened) Open();
        int index = 0;

        itemsList.Clear();
        foreach (Item item in items)
        {
            (itemsList.getElement(index++, true) as BuyItemPrefab).Init(item, delegate
                {
                    SetItems(items, myTag, myObj);
                }, myTag, myObj);
        }
        CheckButtonActive(items);
    }

    /// <summary>
    /// The OK toggle is active only when the player owns at least the count of every item. Counts
    /// are cast to int, and an empty list leaves the toggle active.
    /// </summary>
    protected void CheckButtonActive(IList<Item> items)
    {
        var resEnougth = true;
        foreach (Item item in items)
        {
            int need = (int)item.Count;
            int have = Player.Current.Items.ItemCount(item.id);
            resEnougth = resEnougth && (need <= have);
        }
        okButton.GetComponent<SpriteToggle>().Active = resEnougth;
    }
}
