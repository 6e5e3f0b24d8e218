/*
 * A shop description line built on the item slot view, showing an icon with text such as a signed
 * count, a plain count, a percentage bonus or free text. The sprite and icon overloads hide
 * maxText, and only the people-count overload shows it, using the people price sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemDescriptionPrefab : ItemPrefab
{
    [SerializeField]
    protected Text maxText;

    public void Init(Sprite sprite, int count, bool up)
    {
        image.enabled = true;
        image.sprite = sprite;
        // Example: count 5 gives "+5" when up and "-5" otherwise.
        countText.text = up ? "+" + count : "-" + count;
        maxText.enabled = false;
    }

    public void Init(Sprite sprite, int count)
    {
        image.enabled = true;
        image.sprite = sprite;
        countText.text = count.ToString();
        maxText.enabled = false;
    }

    public void Init(Sprite sprite, string text)
    {
        image.enabled = true;
        image.sprite = sprite;
        countText.text = text;
        maxText.enabled = false;
    }

    public void Init(string text)
    {
        // The image is hidden and maxText is left as it was.
        image.enabled = false;
        countText.text = text;
    }

    public void Init(int count, bool plus = false)
    {
        image.enabled = true;
        image.sprite = ShopWindow.GetPriceSprite(SpritesEnum.People);
        maxText.enabled = true;
        countText.text = plus ? "+" + count : count.ToString();
    }

    internal void Init(Icons icon, int showBonus)
    {
        image.enabled = true;
        image.sprite = icon.GetSprite();
        // Example: showBonus 15 shows "+15%".
        countText.text = "+" + showBonus + "%";
        maxText.enabled = false;
    }
}
