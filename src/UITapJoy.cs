/*
 * A window that offers a reward in bank currency. Show stores a deferred grant of the given amount
 * in addGems, then opens the window. OnOpen connects the buttons, and OnClose removes them and
 * clears addGems, so Show must come before each opening.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

public class UITapJoy : WindowBase
{
    const string title_tag = "FB_FRIENDLY";
    public Text count, title;
    public Button GetRewardButton, CloseButton;

    private System.Action addGems;
    
    private void AddGems(int balance)
    {
        Mimenia.SDK.Player.Current.Items.AddItem(ItemDatabase.instance.bankCurrencyId, balance, gameObject, Mimenia.SDK.Plugins.StatisticTag.TapJoy, Mimenia.SDK.Items.ProcessMethod.Purchase, Mimenia.SDK.Items.DisplayType.Normal);
    }

    public void Show(int countGems)
    {
        count.text = countGems.ToString();

        // The lambda captures countGems, so the currency is added only when the reward button is
        // clicked.
        addGems = () => AddGems(countGems);

        this.Open();
    }

    public override void OnOpen()
    {
        GetRewardButton.onClick.AddListener(()=>
        { addGems.Execute(); Close(); }
        );

        CloseButton.onClick.AddListener(()=>Close());

        title.text = title_tag.Localize();
        
        base.OnOpen();
    }

    public override void OnClose()
    {
        // All listeners are removed here because OnOpen adds new ones each time, and without this,
        // repeated openings would stack handlers that grant the reward more than once.
        CloseButton.onClick.RemoveAllListeners();
        GetRewardButton.onClick.RemoveAllListeners();
        addGems = null;
        base.OnClose();
    }
}
