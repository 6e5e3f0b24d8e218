/*
 * Shows a hint bubble for a producing building: the icon and yield of its first recipe, plus a
 * bonus percentage. Set checks the entity and subscribes to camera drag events. Each drag step
 * refreshes or hides the bubble, and drag end unsubscribes and removes it through Bubbles.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using Mimenia.SDK;
public class HouseHintBubble : Bubble {
    [SerializeField]
    private Image icon;
    [SerializeField]
    private Text textProfit;
    [SerializeField]
    private Text textBonus;

    private EntityView entityView;

    public void Set(EntityView entityView) {
        // Unsubscribing first keeps repeated Set calls from stacking duplicate handlers, and
        // removing a handler that was never added does nothing.
        GameCamera.instance.onDragEnd -= OnDragEnd;
        GameCamera.instance.onDragCellProgress -= instance_onDragCellProgress;
        
        this.entityView = entityView;

        var data = entityView.Entity.GetData<ComponentJobQueueData>();
        // Without job queue data the bubble is left as it is and no drag handlers are attached.
        if (data == null) {
            return;
        }

        var producer = data.Entity as EntityProducer;
        if (producer == null || data.Settings.RecipeList.Count < 1) {
            gameObject.SetActive(false);
            return;
        }

        GameCamera.instance.onDragEnd += OnDragEnd;
        GameCamera.instance.onDragCellProgress += instance_onDragCellProgress;
        ItemCraftData recipe = data.Settings.RecipeList[0];
        // An empty coefficient map gives the recipe's base count and "+0%".
        SetHouseInfo(new EntityDrop(recipe), new Dictionary<ItemData, float>());
    }

    /// <summary>
    /// Repeats Set's checks on each drag step. If any check fails it hides the bubble and returns
    /// false; otherwise it refreshes the hint and returns true.
    /// </summary>
    private bool instance_onDragCellProgress() {
        if (entityView == null) {
            Hide();
            return false;
        }
        var data = entityView.Entity.GetData<ComponentJobQueueData>();
        if (data == null) {
            Hide();
            return false;
        }
        var producer = data.Entity as EntityProducer;
        if (producer == null || data.Settings.RecipeList.Count < 1) {
            Hide();
            return false;
        }
        ItemCraftData recipe = data.Settings.RecipeList[0];
        SetHouseInfo(new EntityDrop(recipe), new Dictionary<ItemData, float>());
        return true;
    }

    public void SetHouseInfo(EntityDrop item, Dictionary<ItemData, float> dropCountKoefs) {
        int count = item.Count;
        icon.sprite = item.AsItem.icon;

        // Example: a count of 4 with coefficient 1.25 shows 5 and "+25%". An item missing from the
        // map falls back to 1, which shows the base count and "+0%".
        if (dropCountKoefs != null) {
            float bonus = dropCountKoefs.GetOrDefault(item.AsItem, 1f);
            count = Mathf.RoundToInt(count * bonus);
            textProfit.text = count.ToString();
            textBonus.text = BonusText(bonus - 1);
            icon.sprite = item.AsItem.icon;
        } else {
            textProfit.text = count.ToString();
            textBonus.text = BonusText(0f);
        }
    }

    private void Hide() {
        GameCamera.instance.onDragEnd -= OnDragEnd;
        GameCamera.instance.onDragCellProgress -= instance_onDragCellProgress;
        gameObject.SetActive(false);
    }

    private void OnDragEnd() {
        GameCamera.instance.onDragEnd -= OnDragEnd;
        GameCamera.instance.onDragCellProgress -= instance_onDragCellProgress;
        // The bubble is found by its parent's name under the grandparent transform. Without a
        // parent, nothing is hidden.
        var canvasTransform = transform.parent != null ? transform.parent.parent : null;
        if (canvasTransform != null) {
            Bubbles.Hide(canvasTransform, transform.parent.name, 0f);
        }
    }

    public string BonusText(float bonus) {
        return "+" + Mathf.RoundToInt(bonus * 100f) + "%";
    }

}
