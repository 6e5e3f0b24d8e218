/*
 * Drives one quest item slot. Init binds an OtherQuestTask, and CheckEnough picks a buy, load or
 * finished look from the task state and the player's item count. Button handlers pay through
 * Payment, then advance the task and call the caller's refresh callback.
 */
using UnityEngine;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;
using UnityEngine.UI;
using Mimenia.SDK.Plugins;

public class LoadItemPrefab : BuyItemPrefab
{
    [SerializeField]
    protected Button loadItemButton;

    private OtherQuestTask myQuest;

    /// <summary>
    /// Write-only: true shows the ok image and false shows the load button, and either way the buy
    /// button is hidden.
    /// </summary>
    public virtual bool LoadedItem
    {
        set
        {
            loadItemButton.gameObject.SetActive(!value);
            okImage.enabled = value;
            buyItemButton.gameObject.SetActive(false);
        }
    }

    protected override void CheckEnough()
    {
        // Any state other than active shows the full count, and only the done state counts as
        // loaded.
        if (myQuest.State != OtherQuestState.active)
        {
            countText.color = GUIItem.GoodColor;
            countText.text = myItem.Count + "/" + myItem.Count;
            LoadedItem = myQuest.State == OtherQuestState.done;
        }
        else
        {
            var need = (int)myItem.Count;
            var current = Player.Current.Items.ItemCount(myItem.id);
            var enough = need <= current;
            // When the player already holds enough, the task moves to its load step and the slot
            // is recomputed for that new state.
            if (enough)
            {
                myQuest.Quest.SetTaskLoad(myQuest);
                CheckEnough();
            }
            else
            {
                buyItemButton.gameObject.SetActive(true);
                loadItemButton.gameObject.SetActive(false);
                okImage.enabled = false;
                countText.color = GUIItem.BadColor;
                countText.text = current + "/" + need;
                // Only the shortage is priced: needing 5 while holding 2 prices an Item of 3.
                gemPrice = Payment.GetHardPrice(new Item(myItem.id, need - current));
                price.text = gemPrice.ToString();
            }
        }
    }

    protected virtual void LoadItemClick()
    {
        myQuest.Quest.SetTaskDone(myQuest);
    }

    protected virtual void BuyItemClick()
    {
        myQuest.Quest.SetTaskLoad(myQuest);
    }

    public virtual void Init(OtherQuestTask quest, System.Action refresh)
    {
        myQuest = quest;
        myItem = quest.Item;
        image.sprite = quest.Item.Data.icon;

        CheckEnough();

        // Clearing listeners first keeps a reused slot from stacking handlers from earlier Init
        // calls.
        buyItemButton.onClick.RemoveAllListeners();
        loadItemButton.onClick.RemoveAllListeners();

        buyItemButton.onClick.AddListener(()=> {
            Payment.PurchaseShortage(new List<Item>() { myItem }, StatisticTag.QUEST,() => {
                BuyItemClick();
                refresh.Execute();
            });
        });

        loadItemButton.onClick.AddListener(() =>
        {
            Payment.Pay(myItem, StatisticTag.QUEST, () =>
            {
                LoadItemClick();
                refresh.Execute();
            });
        });
    }
}
