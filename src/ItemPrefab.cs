/*
 * Base slot view that shows an item icon and optional count text, filled through Init overloads
 * that take an item instance, a database id or a raw sprite. Each overload sets myId, read through
 * ItemId, to the item id, or to -1 when only a sprite is given. countText may be unassigned, and
 * the overloads that write it return early or skip it in that case.
 */
using Mimenia.SDK;
using UnityEngine;
using UnityEngine.UI;

public class ItemPrefab : GUIItem
{
    [SerializeField]
    protected Text countText;

    [SerializeField]
    protected Image image;

    protected int myId;

    public int ItemId
    {
        get
        {
            return myId;
        }
    }

    protected virtual void Awake()
    { }

    public virtual void Init(Mimenia.SDK.Items.Item component)
    {
        if (component == null)
        {
            // A null item falls back to the basic currency icon with a "?" count.
            Init(ItemDatabase.instance.basicCurrencyId, "?");
            return;
        }

        image.sprite = component.Data.icon;
        myId = component.id;

        if (countText == null)
            return;

        int max = (int)component.Count;
        int count = Mimenia.SDK.Player.Current.Items.ItemCount(component.id);

        // Above 999 on either side only the required amount shows, e.g. owned 1500 of 20 shows
        // "20"; otherwise owned 5 of 20 shows "5/20" in BadColor, turning GoodColor once owned
        // reaches the requirement.
        if (count > 999 || max > 999)
        {
            countText.text = max.ToString();
        }
        else
        {
            countText.text = string.Format("{0}/{1}", count, max);
        }

        countText.color = count >= max ? GoodColor : BadColor;
    }

    public virtual void Init(int id, string count)
    {
        var item = ItemDatabase.instance[id];
        // A missing database entry leaves the image without a sprite.
        image.sprite = item != null ? item.icon : null;
        myId = id;

        if (countText == null)
            return;

        countText.text = count;
    }

    public virtual void Init(Sprite _sprite, string _text = null)
    {
        myId = -1;
        image.sprite = _sprite;

        // A null or empty text leaves the previous count text in place.
        if (countText == null || string.IsNullOrEmpty(_text))
            return;

        countText.text = _text;
    }

    public void Init(Sprite _sprite, Color _color, string _text = null)
    {
        myId = -1;
        // The color is set after this call so it wins over any color an override of Init(Sprite,
        // string) applies.
        Init(_sprite, _text);
        if (countText != null)
            countText.color = _color;
    }

    public virtual void Init(int id)
    {
        myId = id;
        image.sprite = ItemDatabase.instance[id].icon;
    }

    public void SetImage(Sprite _sprite)
    {
        image.sprite = _sprite;
    }
}
