/*
 * Shows a payment prompt for a list of items. Set stores the items, both callbacks, the two
 * language keys, the statistic tag and the object, then calls Refresh. Refresh opens the window,
 * fills the localized texts, rewires both buttons and rebuilds one row per item. OK closes the
 * window and hands everything to Payment.Pay, while close only invokes the declined callback.
 */
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class UIDefaultNeedItem : UINeedItem
{
    public Text title;
    public Text text;
    private IList<Item> _items;
    private Payment.EventHandler _onPayAccepted;
    private Payment.EventHandler _onPayDeclined;

    public void Set(IList<Item> items, Payment.EventHandler onPayAccepted, Payment.EventHandler onPayDeclined,
        string titleTag, string textTag, 
        StatisticTag pStatisticTag, GameObject pObj)
    {
        _items = items;
        _onPayAccepted = onPayAccepted;
        _onPayDeclined = onPayDeclined;
        _titleTag = titleTag;
        _textTag = textTag;
        myTag = pStatisticTag;
        myObj = pObj;
        Refresh();
    }

    private string _titleTag, _textTag;

    private void Refresh()
    {
        Open();
        title.text = Language.Get(_titleTag);
        text.text = Language.Get(_textTag);
        // Listeners are removed before new ones are added because Refresh runs on every Set and
        // whenever a row calls back; without this one click would run Pay several times.
        okButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
        base.OnOpen();
        okButton.onClick.AddListener(delegate
            {
                Close();
                Payment.Pay(_items, myTag, _onPayAccepted, _onPayDeclined, myObj);
            });

        closeButton.onClick.AddListener(delegate
            {
                // The null check lets Set be given no declined callback.
                if (_onPayDeclined != null)
                    _onPayDeclined();
            });
        SetItems();
    }

    public void SetItems()
    {
        int index = 0;
        // Each row receives Refresh as its callback, so a row can trigger a full rebuild of texts,
        // buttons and rows.
        itemsList.Clear();
        foreach (Item item in _items)
        {
            (itemsList.getElement(index++, true) as BuyItemPrefab).Init(item, Refresh, myTag, myObj);
        }
    }
}
