using System.Collections;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     The prize wheel window: a spin costs its price, or the discount price once a day; the wheel turns and stops on a
///     random sector, whose prize the player gets.
/// </summary>
public class UIRoulette : WindowBase
{
    private const string DiscountKey = "roulette";
    private const int DiscountPeriod = 86400;
    private const float SpinTime = 3f;

    /// <summary>The wheel is spinning</summary>
    public static bool rolling;

    [SerializeField]
    private UIRouletteSector[] sectors = new UIRouletteSector[0];

    [SerializeField]
    private Item[] prizes = new Item[0];

    [SerializeField]
    private Item price;

    [SerializeField]
    private Item discountPrice;

    [SerializeField]
    private Transform wheel;

    [SerializeField]
    private Button spinButton;

    [SerializeField]
    private Text priceText;

    [SerializeField]
    private Button closeButton;

    /// <summary>The next spin costs the discount price</summary>
    public bool IsDiscount
    {
        get { return Clocks.time >= long.Parse(PlayerPrefs.GetString(DiscountKey, "0")); }
    }

    public Item DiscountPrice
    {
        get { return discountPrice; }
    }

    protected override void Awake()
    {
        spinButton.onClick.AddListener(Spin);
        closeButton.onClick.AddListener(Close);
    }

    public override void OnOpen()
    {
        for (int _i = 0; _i < sectors.Length; _i++)
        {
            sectors[_i].Init(prizes[_i]);
        }
        Refresh();
    }

    private void Refresh()
    {
        priceText.text = (IsDiscount ? discountPrice : price).Count.ToString();
    }

    private void Spin()
    {
        bool _discount = IsDiscount;
        if (rolling)
        {
            return;
        }
        Payment.Pay(_discount ? discountPrice : price, StatisticTag.DEFAULT, () =>
        {
            if (_discount)
            {
                PlayerPrefs.SetString(DiscountKey, (Clocks.time + DiscountPeriod).ToString());
            }
            StartCoroutine(Roll(Random.Range(0, sectors.Length)));
        });
    }

    // The wheel turns a few times and slows down to the sector won; then its prize is paid
    private IEnumerator Roll(int _won)
    {
        rolling = true;
        float _turn = 360f * (3 + (float)_won / sectors.Length);
        for (float _time = 0f; _time < SpinTime; _time += Time.deltaTime)
        {
            wheel.localRotation = Quaternion.Euler(0f, 0f, -_turn * Easing.easeOutCubic(0f, 1f, _time / SpinTime));
            yield return null;
        }
        rolling = false;
        UIRouletteSector.CurrentlySelected = sectors[_won];
        Player.Current.Items.AddItem(prizes[_won], wheel.gameObject, StatisticTag.DEFAULT, ProcessMethod.Increase);
        Refresh();
    }
}
