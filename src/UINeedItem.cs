/*
 * Base window that lists required items as ClickableItemPrefab rows with id and count. Button
 * listeners are attached in OnOpen and all removed in OnClose. Subclasses supply OkButtonClick,
 * which is empty here. Show opens the shared window, fills it and adds a listener that closes it
 * on OK.
 */
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class UINeedItem : WindowBase
{
    [SerializeField]
    protected Button closeButton;
    [SerializeField]
    protected Button okButton;
    [SerializeField]
    protected GUIList itemsList;

    protected StatisticTag myTag;
    protected GameObject myObj;

    /// <summary>
    /// Unlike the overrides, this version does not store pTag and pObj.
    /// </summary>
    public virtual void SetItems(IList<Item> items, StatisticTag pTag, GameObject pObj)
    {
        int index = 0;
        itemsList.Clear();
        foreach (Item item in items)
        {
            (itemsList.getElement(index++, true) as ClickableItemPrefab).Init(item.id, item.Count.ToString());
        }
    }

    public virtual void OkButtonClick()
    {
    }

    public override void OnOpen()
    {
        closeButton.onClick.AddListener(delegate
            {
                Close();
            });

        okButton.onClick.AddListener(OkButtonClick);
    }

    public override void OnClose()
    {
        closeButton.onClick.RemoveAllListeners();
        okButton.onClick.RemoveAllListeners();
    }

    public static void Show(IList<Item> items, string titleText, StatisticTag pTag, GameObject pObj)
    {
        UINeedItem wnd = GUIManager.Instance.GetWindow<UINeedItem>();
        wnd.Open();
        wnd.SetItems(items, pTag,pObj);
        // Added after Open, so this listener sits next to the OnOpen listeners and OnClose removes
        // it with them.
        wnd.okButton.onClick.AddListener(delegate
            {
                wnd.Close();
            });
    }
}
