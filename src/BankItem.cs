using Mimenia.SDK.IAP;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     A bundle cell of the bank: its picture, the currency's icon, the amount it gives, its price and its badge; its buy
///     button buys the bundle in the store.
/// </summary>
public class BankItem : GUIItem
{
    [SerializeField] private Image picture;
    [SerializeField] private Image currencyIcon;
    [SerializeField] private Text amountText;
    [SerializeField] private Text priceText;
    [SerializeField] private Button buyButton;

    private GameObject shownBadge;

    public void Init(int _index, VirtualGood _good, Sprite _icon, Sprite _picture, GameObject _badge, string _price, int _amount)
    {
        index = _index;
        picture.sprite = _picture;
        currencyIcon.sprite = _icon;
        amountText.text = _amount.ToString();
        priceText.text = _price;
        buyButton.onClick.RemoveAllListeners();
        buyButton.onClick.AddListener(() => Bank.Buy(_good));
        if (shownBadge != null)
        {
            Destroy(shownBadge);
        }
        shownBadge = _badge != null ? Instantiate(_badge, transform) : null;
        if (shownBadge != null)
        {
            shownBadge.SetActive(true);
        }
    }
}
