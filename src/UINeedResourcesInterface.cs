/*
 * Window offering to cover missing items for a gem price. Set fills the rows, prints the price,
 * sizes the grid cells and wires OK to the accept callback. The close handler calls the decline
 * callback unless OK was accepted. A null item list closes the window with the decline callback
 * already stored.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class UINeedResourcesInterface : UINeedItem
{
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private GridLayoutGroup grid;

    private bool _isAccepted;
    private Payment.EventHandler _onPayDeclined;

    private float gridWidth = 400;
    private float defaultWidth = 110;

    /// <summary>
    /// The grid's laid-out width and cell width replace the 400 and 110 field defaults.
    /// </summary>
    protected override void Awake()
    {
        closeButton.onClick.AddListener(delegate
        {
            Close();
        });

        gridWidth = grid.GetComponent<RectTransform>().rect.width;
        defaultWidth = grid.cellSize.x;
        onThisClosed += OnThisClosedMethod;
    }

    void OnThisClosedMethod()
    {
        if (!_isAccepted && _onPayDeclined != null) _onPayDeclined();
    }

    public void Set(List<Item> items, int gems, Payment.EventHandler onPayAccepted, Payment.EventHandler onPayDeclined, StatisticTag pTag, GameObject pObj)
    {
        myObj = pObj;
        myTag = pTag;
        _isAccepted = false;
        _onPayDeclined = onPayDeclined;
        if (items == null)
        {
            Close();
            return;
        }
        // OK marks the offer accepted before calling the callback and closing, so the close
        // handler does not also decline.
        okButton.onClick.AddListener(delegate
            {
                _isAccepted = true;
                if (onPayAccepted != null) onPayAccepted();
                Close();
            });
        SetItems(items, pTag, pObj);
        SetCellSize(items.Count);
        priceText.text = gems.ToString();
    }

    private void SetCellSize(int count)
    {
        // Up to 3 items keep the default width; more items share the grid width. For example, a
        // width of 400 with 5 items gives 80 by 100 cells.
        float x = count > 3 ? gridWidth / count : defaultWidth;
        float y = x + 20;
        grid.cellSize = new Vector2(x, y);
    }

    public override void OnOpen()
    {
        base.OnOpen();
    }

    public override void SetItems(IList<Item> items, StatisticTag pTag, GameObject pObj)
    {
        myObj = pObj;
        myTag = pTag;
        int index = 0;
        itemsList.Clear();
        foreach (Item item in items)
        {
            (itemsList.getElement(index++, true) as ClickableItemPrefab).Init(item.id, item.Count.ToString());
        }
    }
}
