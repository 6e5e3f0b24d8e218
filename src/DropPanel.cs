/*
 * Fills a GUI list with one clickable entry per drop of a job-queue item. Clicking any entry
 * collects the drops: a producer entity collects through its own call, and any other entity claims
 * the whole job drop. The list is then rebuilt from the same job data and the factory window is
 * closed.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;

public class DropPanel : MonoBehaviour
{
    public GUIList DropItemsList;

    public void Init(ComponentJobQueueData jobData)
    {
        DropItemsList.Clear();

        if (jobData.GotDrop())
        {
            List<Mimenia.SDK.Entities.EntityDrop> allDrop = jobData.GetDrop();
            int i = 0;
            foreach (var drop in allDrop)
            {
                ((DropPanelItem)DropItemsList.getElement(i)).Init(drop.ID, drop.Count, () =>
                {
                    if (jobData.Entity is Mimenia.SDK.Entities.EntityProducer)
                        (jobData.Entity as Mimenia.SDK.Entities.EntityProducer).TryCollect();
                    else
                        jobData.ClaimDropAll();
                    // Rebuilding after the claim leaves the list empty if the job no longer
                    // reports a drop.
                    Init(jobData);

                    GUIManager.Instance.GetWindow<UIFactory>().Close();
                });
                ++i;
            }
        }
    }
}
