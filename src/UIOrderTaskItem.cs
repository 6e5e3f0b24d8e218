/*
 * Shows one required item of an order as an icon and an available/required count, colored good or
 * bad. When enough is available, it scales in a check mark after a delay set by the item's
 * position.
 */
using UnityEngine;

public class UIOrderTaskItem : ClickableItemPrefab
{
    [SerializeField] private TweenScale checkMarkScaleTweener;

    void Awake()
    {
        checkMarkScaleTweener.duration = 0.4f;
        checkMarkScaleTweener.method = UITweener.Method.Linear;
    }

    public void Set(int index, int id, int availableAmount, int requiredAmount, Sprite icon)
    {
        bool hasEnough = availableAmount >= requiredAmount;

        myId = id;
        image.sprite = icon;
        countText.text = string.Format("{0}/{1}", availableAmount, requiredAmount);
        countText.color = hasEnough ? GoodColor : BadColor;
        
        checkMarkScaleTweener.gameObject.SetActive(hasEnough);

        if (hasEnough)
        {
            // Delays stagger by position: index 0 starts after 0.15 s and index 2 after 0.35 s, so
            // check marks appear one after another.
            checkMarkScaleTweener.delay = 0.15f + (index * 0.1f);
            checkMarkScaleTweener.ResetToBeginning();
            checkMarkScaleTweener.PlayForward();
        }

        showHint = true;
    }
}
