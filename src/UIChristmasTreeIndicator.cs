/*
 * Shows the player's joy item count against the amount the Christmas tree needs, and opens
 * whenever that item count changes. The tree is looked up in Awake. If there is none, the window
 * listens to entity visibility until a tree view becomes visible, then subscribes to the tree's
 * requirement updates and its destruction. When the tree is destroyed, the window goes back to
 * waiting, and OnDestroy removes its subscriptions.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

public class UIChristmasTreeIndicator : WindowBase
{
    [Id(typeof(ItemDatabase))] public int JoyItemId;
    public UnityEngine.UI.Button MainButton;
    public ResourceIndicator Indicator;
    public UIValueSlider Slider;
    
    EntityChristmasTree tree;

    protected override void Awake()
    {
        base.Awake();
        Player.Current.Items.ItemsUpdatedEvent += ItemsChanged;

        tree = Player.Current.Entities.GetEntity<EntityChristmasTree>();
        if (tree == null)
        {
            EntityBase.OnEntityVisibility += FindTree;
        }
        else
        {
            // Passes the existing tree's view as visible so that FindTree's hookup is reused.
            FindTree(tree.ViewObject, true);
        }

        MainButton.onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        if (tree != null)
        {
            GameCamera.instance.ShowObject(tree.ViewObjectTransform);
        }
    }
    

    /// <summary>
    /// Ignores hide notifications. A visible entity that is not a Christmas tree sets tree to null
    /// and keeps the listener in place.
    /// </summary>
    void FindTree(EntityView _entityView, bool _visible)
    {
        if (!_visible)
            return;

        if (_entityView == null || _entityView.Entity == null)
        {
            Debug.LogError("wtf?");
            return;
        }

        tree = _entityView.Entity as EntityChristmasTree;
        if (tree != null)
        {
            UpdateSlider();
            tree.OnRequrementsUpdated += UpdateSlider;
            tree.OnThisEntityDestroy += OnTreeDestroyed;
            EntityBase.OnEntityVisibility -= FindTree;
        }
    }

    void OnTreeDestroyed(bool _b)
    {
        tree.OnRequrementsUpdated -= UpdateSlider;
        tree.OnThisEntityDestroy -= OnTreeDestroyed;
        tree = null;
        EntityBase.OnEntityVisibility += FindTree;
    }
    
    void OnDestroy()
    {
        EntityBase.OnEntityVisibility    -= FindTree;
        Player.Current.Items.ItemsUpdatedEvent -= ItemsChanged;
        if (tree != null) tree.OnRequrementsUpdated -= UpdateSlider;
        if (tree != null) tree.OnThisEntityDestroy -= OnTreeDestroyed;
    }
    
    /// <summary>
    /// The slider shows the player's joy count against tree.JoyNeeded. tree must be set.
    /// </summary>
    void UpdateSlider()
    {
        Slider.SetWithoutAnimation(Player.Current.Items.ItemCount(JoyItemId), tree.JoyNeeded);
    }
    
    /// <summary>
    /// Only the joy item reacts. The window's coroutines are stopped before Close is scheduled
    /// again after a timeout of 5.
    /// </summary>
    void ItemsChanged(int _pId, int _pCount, StatisticTag pStatisticTag)
    {
        if (_pId != JoyItemId)
            return;

        Open();
        StopAllCoroutines();
        this.CallTimeout(Close, 5);
    }
}
