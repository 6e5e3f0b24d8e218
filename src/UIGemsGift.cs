/*
 * Window that shows a gift's icon, amount and localized title, then runs the caller's callback
 * once it closes. Init fills the view, saves the callback and opens the window. OnOpen wires both
 * buttons to Close. OnClose removes those listeners, then invokes and clears the callback.
 */
using Mimenia.SDK.GUI;
using UnityEngine;
using Mimenia.SDK.Data;
using Mimenia.SDK.Items;
using UnityEngine.UI;
using System;

public class UIGemsGift : WindowBase
{
    public Image image;
    public Text count;
    public Text title;
    public Button GetRewardButton;
    public Button CloseButton;

    private System.Action onCloseAction;

    public void Init(Action onClose, int giftId, int giftCount, string tag)
    {
        image.sprite = ItemDatabase.instance[giftId].icon;
        count.text = giftCount.ToString();
        title.text = tag.Localize();

        onCloseAction = onClose;

        Open();
    }

    public override void OnOpen()
    {
        GetRewardButton.onClick.AddListener(() =>
        {
            Close();
        });

        CloseButton.onClick.AddListener(() =>
        {
            Close();
        });

        base.OnOpen();
    }

    public override void OnClose()
    {
        // Removing the listeners keeps the next OnOpen from adding duplicates that would call
        // Close twice per click.
        GetRewardButton.onClick.RemoveAllListeners();
        CloseButton.onClick.RemoveAllListeners();

        onCloseAction.Execute();
        // Clearing the callback stops a later close from running it again.
        onCloseAction = null;

        base.OnClose();
    }
}
