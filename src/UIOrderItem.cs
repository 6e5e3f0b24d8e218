/*
 * Shows one order in a list. An order whose time has run out gets the active fold, a check mark
 * when ready and its visible rewards. A click passes this item's index to the orders interface.
 */
using Mimenia.SDK.Quests;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIOrderItem : GUIItem, IPointerClickHandler
{
    [SerializeField] private GameObject activeFold;
    [SerializeField] private GameObject inactiveFold;
    [SerializeField] private GameObject checkMark;
    [SerializeField] private GUIList rewardList;
    [SerializeField] private Animation anim;

    public void Set(QuestInfo quest, string title = "")
    {
        // A null quest, or one with time left, shows only the inactive fold and leaves the check
        // mark and rewards as they were.
        bool processing = quest != null && quest.time <= 0;

        activeFold.SetActive(processing);
        inactiveFold.SetActive(!processing);

        if (processing)
        {
            checkMark.SetActive(quest.ready);

            rewardList.Clear();
            int i = 0;
            foreach (var reward in quest.rewards)
            {
                // Rewards at or above Hide visibility are skipped without using a list slot, so i
                // counts only shown rewards.
                if (reward.visibility >= QuestRewardVisibility.Hide)
                    continue;

                ItemPrefab prefab = (ItemPrefab)rewardList.getElement(i++);
                prefab.Init(reward.itemID, reward.itemCount.ToString());
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        UIOrdersInterface.Instance.SelectOrder(index);
    }

    public void SetAnimation(bool active)
    {
        anim.Play(active ? "OrderActive" : "OrderNormal");
    }
}
