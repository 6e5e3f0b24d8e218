using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     The storage-is-full window: shows how full the storage is (items kept / capacity); it only closes, nothing extends the storage yet.
/// </summary>
public class UIExtendStorageInterface : WindowBase
{
    [SerializeField] private Text capacityText;
    [SerializeField] private Button closeButton;

    protected override void Awake()
    {
        closeButton.onClick.AddListener(Close);
        base.Awake();
    }

    public override void OnOpen()
    {
        capacityText.text = Player.Current.Items.totalCount() + "/" + Player.Current.Items.Size;
    }

    public static void Show()
    {
        GUIManager.Instance.GetWindow<UIExtendStorageInterface>().Open();
    }
}
