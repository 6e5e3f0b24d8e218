/*
 * Adds a localized title and description to the base buy-item view. After the base SetItems runs,
 * both texts are filled from keys that subclasses supply by overriding the two virtual methods.
 */
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class UINeedBuyItemWithPicture : UINeedBuyItem
{
    [SerializeField]
    protected Text titleText;
    [SerializeField]
    protected Text descriptionText;

    /// <summary>
    /// Returns an empty key unless a subclass overrides it.
    /// </summary>
    protected virtual string LocaleKeyTitle()
    {
        return string.Empty;
    }

    protected virtual string LocaleKeyDescription()
    {
        return string.Empty;
    }

    public override void SetItems(IList<Item> items, StatisticTag pTag, GameObject pObj)
    {
        base.SetItems(items, pTag, pObj);
        SetCurrentTitleAndImage();
    }

    private void SetCurrentTitleAndImage()
    {
        // Either text field may be left unassigned, and a missing one is skipped.
        if (titleText != null)
        {
            titleText.text = Language.Get(LocaleKeyTitle());
        }

        if (descriptionText != null)
        {
            descriptionText.text = Language.Get(LocaleKeyDescription());
        }
    }
}
