/*
 * Builds the list from a quest's tasks, one row per task, each with a callback that rebuilds the
 * list. OK is enabled only when the player owns the items of all unfinished tasks.
 */
using System.Collections.Generic;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK.GUI;

public class UINeedQuestItem : UINeedBuyItem
{
    protected List<Item> items;

    protected virtual void SetItems(OtherQuestInfo questInfo)
    {
        if (!IsOpened) Open();

        int index = 0;
        itemsList.Clear();
        OtherQuestTask[] tasks = questInfo.tasks;
        
        items = new List<Item>();

        foreach (OtherQuestTask task in tasks)
        {
            (itemsList.getElement(index++, true) as LoadItemPrefab).Init(task, () =>
                {
                    SetItems(questInfo);
                });
            // A done task counts as needing zero of its item, so it never blocks the OK button.
            items.Add(task.State == OtherQuestState.done ? new Item(task.Item.id, 0) : task.Item);
        }

        CheckButtonActive(items);
    }
}
