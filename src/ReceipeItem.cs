/*
 * A draggable recipe entry for a business entity, built on the drag item base. Init stops its
 * animators, stores the entity and recipe, and decides from the entity category whether counts
 * show before calling the base Init. On enable the animators are paused and resumed after a delay
 * proportional to the slot index, staggering them down the list. Dragging plays the sow animations
 * and ending the drag stops them, while hints for some categories open a recipe hint window
 * instead of the base hint.
 */
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ReceipeItem : DragItemPrefab {

    /// <summary>
    /// Null when the entity given to Init is not an EntityBusiness, because of the as cast.
    /// </summary>
    protected EntityBusiness entity;
    public ItemCraftData receipeCraftData;

    [SerializeField]
    protected Image lockImage;

    [SerializeField]
    protected Animator sowItemAnim;

    [SerializeField]
    protected Animator sowItemDragAnim;

    protected override void OnEnable()
    {
        base.OnEnable();

        StartCoroutine(AnimDelay());
    }

    IEnumerator AnimDelay()
    {
        sowItemAnim.speed = 0;

        if (sowItemDragAnim != null)
            sowItemDragAnim.speed = 0;

        yield return null;

        // Example: index 3 waits 0.3 seconds, so neighbouring items start animating a tenth of a
        // second apart.
        yield return new WaitForSeconds(index * 0.1f);


        sowItemAnim.speed = 1;

        if (sowItemDragAnim != null)
            sowItemDragAnim.speed = 1;
    }

    protected override void Discolor(bool _colored)
    {
        // The lock icon shows exactly when the item is drawn uncolored.
        lockImage.enabled = !_colored;
        base.Discolor(_colored);
    }

    protected override void SetStartPosition()
    {
        // The lock icon is reset to no rotation before the base position reset, so it stays
        // upright whatever rotation the item had.
        lockImage.transform.rotation = Quaternion.identity;
        base.SetStartPosition();
    }

    public void Init(Sprite basket, EntityBase _entity, ItemCraftData receipe, bool _active = true, int itemId = -1, bool _showHint = false)
    {
        sowItemAnim.CrossFade("Stop", 0);

        if (sowItemDragAnim != null)
            sowItemDragAnim.CrossFade("Stop", 0);

        showHint = _showHint;

        entity = _entity as EntityBusiness;

        receipeCraftData = receipe;

        // Counts show only for garbage, farm, clicker and plant entities, and only when active;
        // OnBeginDrag also checks this value before playing the drag animation.
        showCount = (_entity.EntityData.Category == EntityCategory.Garbage ||
            _entity.EntityData.Category == EntityCategory.Farm ||
            _entity.EntityData.Category == EntityCategory.Clicker ||
            _entity.EntityData.Category == EntityCategory.Plant) && _active;

        base.Init(basket, _entity.EntityData.Category, showCount, _active, itemId, showHint);

        // Set to white after the base Init, overriding any color that call applied.
        countText.color = Color.white;

        SetStartPosition();
    }

    protected override void ShowHint()
    {
        if (showHint)
        {
            // Only these categories use the recipe hint window; other categories and the no-hint
            // case fall back to the base hint.
            if (category == EntityCategory.Factory ||
                category == EntityCategory.Farm ||
                category == EntityCategory.Garden ||
                category == EntityCategory.Administration)
            {
                Mimenia.SDK.GUI.GUIManager.Instance.GetWindow<UIReceipeHint>().Init(receipeCraftData);
            }
            else
                base.ShowHint();
        }
        else
            base.ShowHint();
    }

    protected override void HideHint()
    {
        // Both hint windows are closed whichever one was opened, and the base HideHint is not
        // called.
        Mimenia.SDK.GUI.GUIManager.Instance.GetWindow<UIReceipeHint>().Close();

        Mimenia.SDK.GUI.GUIManager.Instance.GetWindow<UIItemHInt>().Close();

    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        // Animations start only for active, draggable items that show counts, but the base drag
        // handling runs in every case.
        if (Active && showCount && Draggable)
        {
            ActiveBG(false);
            sowItemAnim.CrossFade("Play", 0);

            if (sowItemDragAnim != null)
                sowItemDragAnim.CrossFade("Play", 0);

        }

        base.OnBeginDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        // Unlike OnBeginDrag, the base end-drag handling runs only when the item is active and
        // draggable.
        if (Active && Draggable)
        {
            sowItemAnim.CrossFade("Stop", 0);
            if (sowItemDragAnim != null)
                sowItemDragAnim.CrossFade("Stop", 0);

            base.OnEndDrag(eventData);
        }
    }
}
