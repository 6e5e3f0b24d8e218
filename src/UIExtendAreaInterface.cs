/*
 * Window for buying an area. Show fetches the window, and Init either opens it with the area's
 * item price, when the player's level reaches the area level, or shows the required level as
 * soaring text. OK passes the price to Payment.Pay, whose callback unlocks the area, clears its
 * highlight and closes the window. Hiding the level message or closing the window also clears the
 * highlight.
 */
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class UIExtendAreaInterface : UINeedBuyItemWithPicture
{
    private Area _myArea;
    private int _minLevel;

    private IList<Item> needs;

    protected void ExtendStorage()
    {
        _myArea.Set(true, true);
        _myArea.ToggleHighlight(false);
        Close();
    }

    public override void OkButtonClick()
    {
        Payment.Pay(needs, StatisticTag.EXPAND_AREA, ExtendStorage,
            ViewGameObject: AreaManager.instance.gameObject);
    }

    private void Init(Area area)
    {
        _myArea = area;
        _minLevel = _myArea.Level;

        // For example, an area of level 10 with a player at level 9 shows the message and does not
        // open the window.
        if (Player.Current.level >= _minLevel)
        {
            if (!IsOpened) Open();
            needs = _myArea.ItemPrice;
            SetItems(needs, StatisticTag.RECIPE,AreaManager.instance.gameObject);
        }
        else
        {
            SoaringText.instance.Init(_minLevel, 1f);
            // Removing before adding keeps a single subscription when Init repeats. The handler
            // removes itself after one call.
            SoaringText.instance.hideMessage -= instance_hideMessage;
            SoaringText.instance.hideMessage += instance_hideMessage;
        }
    }

    protected void instance_hideMessage()
    {
        SoaringText.instance.hideMessage -= instance_hideMessage;
        _myArea.ToggleHighlight(false);
    }

    public override void OnClose()
    {
        _myArea.ToggleHighlight(false);
        base.OnClose();
    }
    
    public static void Show(Area area)
    {
        GUIManager.Instance.GetWindow<UIExtendAreaInterface>().Init(area);
    }

    protected override string LocaleKeyDescription()
    {
        return "get_area_text";
    }

    protected override string LocaleKeyTitle()
    {
        return "learn_area";
    }
}
