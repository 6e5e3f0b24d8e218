/*
 * Drag item showing an item's icon, flagged by whether the player owns none of it: the extra image
 * is shown and Discolor gets false exactly when the inventory count is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Mimenia.SDK;
using Mimenia.SDK.Data;
using Mimenia.SDK.Items;

public class ColorDragItem : DragItemPrefab
{
    [SerializeField]
    private Image ruby;

    public override void Init(int id)
    {
        myId = id;
        image.sprite = ItemDatabase.instance[id].icon;

        Discolor(!(Player.Current.Items.ItemCount(id) == 0));
        ruby.enabled = Player.Current.Items.ItemCount(id) == 0;
    }

    public override void Init(int id, int count, int need, bool _showCount = true)
    {
        Active = true;
        Discolor(!(Player.Current.Items.ItemCount(id) == 0));
        ruby.enabled = Player.Current.Items.ItemCount(id) == 0;

        // The ownership flag is set before the base setup runs.
        base.Init(id, count, need, _showCount);
    }
}
