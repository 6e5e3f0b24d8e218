using UnityEngine;

/// <summary>
///     The shop window; keeps the sprites of the shop's prices.
/// </summary>
public class ShopWindow : WindowBase
{
    [SerializeField]
    private Sprite[] priceSprites = new Sprite[0];

    public static Sprite GetPriceSprite(SpritesEnum _sprite)
    {
        // The sprites are kept in SpritesEnum order; the enum's value is the index.
        return GUIManager.Instance.GetWindow<ShopWindow>().priceSprites.Get((int)_sprite, null);
    }
}
