using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     Loading goods into a festival sell box: how many of the item (up to what the player has, and what the box holds
///     already), what they fetch; the load button puts them in the box and goes back to the festival window.
/// </summary>
public class UILoadGoods : WindowBase
{
    [SerializeField]
    private Image itemImage;

    [SerializeField]
    private Text countText;

    [SerializeField]
    private Text priceText;

    [SerializeField]
    private Button upButton;

    [SerializeField]
    private Button downButton;

    [SerializeField]
    private Button loadButton;

    private Item item;
    private int index;
    private bool loaded;
    private int count;

    /// <summary>Opens for the item and the box at the index; loaded: the box holds that item already</summary>
    public static void Show(Item _item, int _index, bool _loaded)
    {
        var _window = GUIManager.Instance.GetWindow<UILoadGoods>();
        _window.item = _item;
        _window.index = _index;
        _window.loaded = _loaded;
        _window.count = (int)_item.Count;
        _window.Change(0);
        _window.Open();
    }

    protected override void Awake()
    {
        base.Awake();
        upButton.onClick.AddListener(() => Change(1));
        downButton.onClick.AddListener(() => Change(-1));
        loadButton.onClick.AddListener(Load);
    }

    private int Max
    {
        get { return Player.Current.Items.ItemCount(item.id) + (loaded ? (int)item.Count : 0); }
    }

    private void Change(int _by)
    {
        count = Mathf.Clamp(count + _by, 1, Max);
        itemImage.sprite = item.Data.icon;
        countText.text = count + "/" + Max;
        priceText.text = FestivalManager.Instance.GetSellPrice(new Item(item.id, count)).Count.ToString();
    }

    private void Load()
    {
        var _festival = GUIManager.Instance.GetWindow<UINewFestivalInterface>();
        if (loaded)
        {
            _festival.AddItem(item, index);
        }
        _festival.Load(new Item(item.id, count), index);
        _festival.Open(_festival.Trader);
    }
}
