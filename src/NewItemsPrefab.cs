/*
 * Sets up one tile in the level-up news panel in one of three modes: a new item, a new entity, or
 * an entity capacity increase with a count badge. Each mode sets the icon and shows either the
 * "new" marker or the count badge, never both.
 */
using Mimenia.SDK.Entities;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.UI;

public class NewItemsPrefab : ClickableItemPrefab
{
    [SerializeField]
    private Image newImage;
    [SerializeField]
    private Image countBgImage;

    public void InitItem(int id)
    {
        image.enabled = true;
        countText.enabled = false;
        countBgImage.enabled = false;
        newImage.enabled = true;
        image.sprite = ItemDatabase.instance[id].icon;
        myId = id;
        isItem = true;
        showHint = true;
    }

    public void InitEntity(int id)
    {
        image.enabled = true;
        countText.enabled = false;
        countBgImage.enabled = false;
        newImage.enabled = true;
        image.sprite = EntityDatabase.instance[id].icon;
        myId = id;
        isItem = false;
        showHint = true;
    }

    public void Init(int id, int count)
    {
        image.enabled = true;
        countText.enabled = true;
        countBgImage.enabled = true;
        newImage.enabled = false;
        // Capacity tiles look up the entity database, and a count of 3 shows as "+3".
        image.sprite = EntityDatabase.instance[id].icon;
        countText.text = "+" + count;
        myId = id;
        isItem = false;
        showHint = true;
    }
}
