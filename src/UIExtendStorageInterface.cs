using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     The storage's extension: shows how full the storage is (items kept / capacity) and the price of the next extension;
///     OK pays it and raises the capacity by the items' step, short of the price nothing changes.
/// </summary>
public class UIExtendStorageInterface : WindowBase
{
    [SerializeField] private Text capacityText;
    [SerializeField] private ItemPrefab price;
    [SerializeField] private Button okButton;
    [SerializeField] private Button closeButton;

    protected override void Awake()
    {
        closeButton.onClick.AddListener(Close);
        okButton.onClick.AddListener(Extend);
        base.Awake();
    }

    public override void OnOpen()
    {
        capacityText.text = Player.Current.Items.totalCount() + "/" + Player.Current.Items.Size;
        price.Init(ItemDatabase.instance.storageExtendPrice);
    }

    private void Extend()
    {
        Payment.Pay(ItemDatabase.instance.storageExtendPrice, StatisticTag.DEFAULT, () =>
        {
            Player.Current.Items.ExtendStorage();
            Close();
        });
    }

    public static void Show()
    {
        GUIManager.Instance.GetWindow<UIExtendStorageInterface>().Open();
    }
}
