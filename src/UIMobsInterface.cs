using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Quests;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     The mobs menu: a citizen's request, the items it asks and its reward. An item of the request dragged onto the
///     citizen on the map hands the order over: the items are taken (when the player is short of them, a toast and nothing
///     is taken), the reward is paid and the menu closes.
/// </summary>
public class UIMobsInterface : WindowBase
{
    [SerializeField]
    private Text titleText;

    [SerializeField]
    private GUIList needList;

    [SerializeField]
    private GUIList rewardList;

    [SerializeField]
    private Button closeButton;

    private EntityCitizen npc;

    /// <summary>The request's items, the citizen the order is dropped on and the first item to drag, for a tutorial to point at</summary>
    public GameObject needs
    {
        get { return needList.gameObject; }
    }

    public GameObject mobParent
    {
        get { return npc.ViewGameObject; }
    }

    public Component showItemButton
    {
        get { return needList.getElement(0); }
    }
    private int index;

    public static void Show(EntityCitizen _npc)
    {
        var _window = GUIManager.Instance.GetWindow<UIMobsInterface>();
        _window.npc = _npc;
        _window.Open();
    }

    protected override void Awake()
    {
        closeButton.onClick.AddListener(Close);
    }

    /// <summary>Each customer's mob answers to its place in the menu; the order's drag and drop go to this citizen's</summary>
    public override void OnOpen()
    {
        var _customers = EntityCitizen.CurrentCustomers;
        index = _customers.IndexOf(npc);
        foreach (var _customer in _customers)
        {
            var _mob = _customer.GetViewComponent<Mob>();
            if (_mob != null)
            {
                _mob.index = _customers.IndexOf(_customer);
            }
        }
        UIEventManager.onReciepeDragStart += OnDragStart;
        UIEventManager.onReciepeDragEnd += OnDragEnd;
        UIEventManager.onUnitOrderComplete = OnOrderDropped;
        UIEventManager.onMobMenuDragEnd = Close;
        titleText.text = npc.EntityData.name.CapitalLocalize();
        var _tasks = npc.Quest.tasks;
        for (int _i = 0; _i < _tasks.Count; _i++)
        {
            ((DragItemPrefab)needList.getElement(_i)).Init(_tasks[_i].itemID, Player.Current.Items.ItemCount(_tasks[_i].itemID), _tasks[_i].itemCount);
        }
        needList.Clear(_tasks.Count);
        var _rewards = npc.Quest.rewards;
        for (int _i = 0; _i < _rewards.Count; _i++)
        {
            ((ItemPrefab)rewardList.getElement(_i)).Init(_rewards[_i].itemID, _rewards[_i].itemCount.ToString());
        }
        rewardList.Clear(_rewards.Count);
    }

    public override void OnClose()
    {
        UIEventManager.onReciepeDragStart -= OnDragStart;
        UIEventManager.onReciepeDragEnd -= OnDragEnd;
    }

    private void OnDragStart(int _itemId)
    {
        UIEventManager.MobMenuDragStart((byte)index);
    }

    private void OnDragEnd()
    {
        GameCamera.EndDragOverObserving(Input.mousePosition);
    }

    private void OnOrderDropped(int _index)
    {
        if (_index == index)
        {
            Payment.Pay(npc.Quest.tasks.ToItems(), StatisticTag.QUEST, () => npc.TryCompleteQuest(), () => SoaringText.instance.Init("order_short"),
                npc.ViewGameObject);
        }
    }
}
