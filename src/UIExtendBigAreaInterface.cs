/*
 * Works like the smaller area window, but for an area not enabled for opening it points the player
 * to a neighbour that is enabled and moves the camera there. A completed payment raises the static
 * OnGlobalBuyed with the area before unlocking it. Its SetItems fills ItemPrefab rows with id and
 * count, and also stores the tag and object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Mimenia.SDK.GUI;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Button = UnityEngine.UI.Button;

public class UIExtendBigAreaInterface : UINeedItem
{
    private Area _myArea;
    private int _minLevel;

    private IList<Item> needs;

    public static event Action<Area> OnGlobalBuyed;

    protected void ExtendStorage()
    {
        // Listeners see the area before Set unlocks it.
        if (OnGlobalBuyed != null) OnGlobalBuyed(_myArea);
        _myArea.Set(true, true);
        _myArea.ToggleHighlight(false);
        Close();
    }

    public override void OkButtonClick()
    {
        Payment.Pay(needs, StatisticTag.EXPAND_AREA, () =>
        {
            ExtendStorage();
        },
        ViewGameObject: AreaManager.instance.gameObject);
    }

    private void Init(Area area)
    {
        // Clears any earlier subscription first, because the low-level branch below adds one
        // without removing it.
        SoaringText.instance.hideMessage -= instance_hideMessage;
        _myArea = area;
        _minLevel = _myArea.Level;

        if (Player.Current.level >= _minLevel)
        {
            // When no neighbour is enabled, nothing happens and the window stays as it was. With
            // several enabled neighbours, Find takes the first in Neighbours order.
            if (!area.EnabledForOpen)
            {
                var neighbor = area.Neighbours.Find(x => x.EnabledForOpen);
                if (neighbor != null)
                {
                    SoaringText.instance.Init(Language.Get("buy_prev_area"));
                    AreaManager.instance.Activate(neighbor.Index);
                    GameCamera.instance.Show(neighbor.transform.position);
                }
                return;
            }
            if (!IsOpened) Open();
            needs = _myArea.ItemPrice;
            SetItems(needs, StatisticTag.RECIPE, AreaManager.instance.gameObject);
        }
        else
        {
            SoaringText.instance.Init(_minLevel, 1f);
            SoaringText.instance.hideMessage += instance_hideMessage;
        }
    }

    public override void SetItems(IList<Item> items, StatisticTag pTag, GameObject pObj)
    {
        int index = 0;
        myObj = pObj;
        myTag = pTag;
        itemsList.Clear();
        foreach (Item item in items)
        {
            (itemsList.getElement(index++, true) as ItemPrefab).Init(item.id, item.Count.ToString());
        }
    }

    protected void instance_hideMessage()
    {
        SoaringText.instance.hideMessage -= instance_hideMessage;

        _myArea.ToggleHighlight(false);
    }

    public override void OnClose()
    {
        // Unsubscribing here stops a pending level message from acting after the window closes.
        SoaringText.instance.hideMessage -= instance_hideMessage;

        _myArea.ToggleHighlight(false);
        base.OnClose();
    }
    
    public static void Show(Area area)
    {
        GUIManager.Instance.GetWindow<UIExtendBigAreaInterface>().Init(area);
    }
}
