using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
///     An item cell whose icon can be dragged out of the list (onto the map) and springs back when let go.
/// </summary>
public class DragItemPrefab : ItemPrefab, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private static readonly Color DiscolorColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    public bool Draggable = true;

    [SerializeField]
    private GameObject activeBackground;

    protected EntityCategory category;
    protected bool showHint;
    protected bool showCount = true;

    private bool active = true;
    private bool dragging;
    private Vector3 startPosition;

    public bool Active
    {
        get { return active; }
        set
        {
            active = value;
            Discolor(value);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        startPosition = image.transform.localPosition;
    }

    protected virtual void OnEnable()
    {
        SetStartPosition();
    }

    /// <summary>The item's icon and its have/need count, green when enough</summary>
    public virtual void Init(int _id, int _count, int _need, bool _showCount = true)
    {
        myId = _id;
        showCount = _showCount;
        image.sprite = ItemDatabase.instance[_id].icon;
        countText.enabled = _showCount;
        countText.text = string.Format("{0}/{1}", _count, _need);
        countText.color = _count >= _need ? GoodColor : BadColor;
    }

    /// <summary>A recipe cell: its icon, the player's count of the item when shown, active or greyed</summary>
    public void Init(Sprite _icon, EntityCategory _category, bool _showCount, bool _active, int _itemId, bool _showHint)
    {
        myId = _itemId;
        category = _category;
        showCount = _showCount;
        showHint = _showHint;
        image.sprite = _icon;
        countText.enabled = _showCount;
        countText.text = Player.Current.Items.ItemCount(_itemId).ToString();
        Active = _active;
    }

    /// <summary>A recipe cell that needs the item: have/need, active when there are enough</summary>
    public void Init(Sprite _icon, EntityCategory _category, int _need, int _have, int _itemId)
    {
        Init(_icon, _category, true, _have >= _need, _itemId, false);
        countText.text = string.Format("{0}/{1}", _have, _need);
        countText.color = _have >= _need ? GoodColor : BadColor;
    }

    /// <summary>A recipe cell with the count of the item, active while there is any</summary>
    public void Init(Sprite _icon, EntityCategory _category, int _count, int _itemId, bool _showHint)
    {
        Init(_icon, _category, true, _count > 0, _itemId, _showHint);
        countText.text = _count.ToString();
    }

    public void ActiveBG(bool _active)
    {
        activeBackground.SetActive(_active);
    }

    protected virtual void Discolor(bool _colored)
    {
        image.color = _colored ? Color.white : DiscolorColor;
    }

    /// <summary>The icon back in its place in the cell</summary>
    protected virtual void SetStartPosition()
    {
        image.transform.localPosition = startPosition;
    }

    /// <summary>The item's hint, when the cell has one</summary>
    protected virtual void ShowHint()
    {
        if (showHint)
        {
            GUIManager.Instance.GetWindow<UIItemHInt>().Init(new Item(myId, Player.Current.Items.ItemCount(myId)));
        }
    }

    protected virtual void HideHint()
    {
        GUIManager.Instance.GetWindow<UIItemHInt>().Close();
    }

    /// <summary>An active draggable cell starts the drag of its item (UIEventManager tells the feed window); any other shows its hint</summary>
    public virtual void OnBeginDrag(PointerEventData _eventData)
    {
        dragging = Active && Draggable;
        if (!dragging)
        {
            ShowHint();
        }
        else
        {
            UIEventManager.ReciepeDragStart(myId);
        }
    }

    public virtual void OnDrag(PointerEventData _eventData)
    {
        if (dragging)
        {
            image.transform.position = Input.mousePosition;
        }
    }

    public virtual void OnEndDrag(PointerEventData _eventData)
    {
        if (dragging)
        {
            UIEventManager.ReciepeDragEnd();
        }
        dragging = false;
        SetStartPosition();
        HideHint();
    }
}
