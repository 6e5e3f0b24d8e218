using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Quests;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///     The orders board's window: the board's orders in a row; the selected one shows what it asks and pays, to send or
///     delete it, or, while its place waits, the countdown with its speed-up.
/// </summary>
public class UIOrdersInterface : WindowBase
{
    public static UIOrdersInterface Instance;

    /// <summary>The board the window shows</summary>
    public static EntityBoard questManager;

    public UIOrderDetailPanel detailPanel;

    [SerializeField]
    private UIQuestProgressBar progressBar;

    [SerializeField]
    private GUIList orders;

    [SerializeField]
    private Button closeButton;

    private int selected;

    protected override void Awake()
    {
        Instance = this;
        closeButton.onClick.AddListener(Close);
    }

    public override bool Open(EntityBase _entity)
    {
        questManager = _entity as EntityBoard;
        selected = 0;
        return questManager != null && Open();
    }

    public override void OnOpen()
    {
        questManager.OnGenerateTasks += OnBoard;
        questManager.OnQuestComplete += OnBoard;
        Player.Current.Items.ItemsUpdatedEvent += OnItems;
        Refresh(null);
    }

    public override void OnClose()
    {
        questManager.OnGenerateTasks -= OnBoard;
        questManager.OnQuestComplete -= OnBoard;
        Player.Current.Items.ItemsUpdatedEvent -= OnItems;
    }

    public void SelectOrder(int _index)
    {
        selected = _index;
        Refresh(null);
    }

    /// <summary>Shows the orders again, the order given selected when it is one of them</summary>
    public void Refresh(QuestInfo _quest)
    {
        var _tasks = questManager.Tasks;
        int _at = Array.IndexOf(_tasks, _quest);
        selected = _at >= 0 ? _at : selected;
        for (int _i = 0; _i < _tasks.Length; _i++)
        {
            var _item = (UIOrderItem)orders.getElement(_i);
            _item.Set(_tasks[_i]);
            _item.SetAnimation(_i == selected);
        }
        orders.Clear(_tasks.Length);
        var _selected = _tasks[selected];
        bool _waiting = _selected.time > 0;
        detailPanel.SetActive(!_waiting);
        progressBar.SetActive(_waiting);
        if (_waiting)
        {
            progressBar.Init(_selected, selected);
        }
        else
        {
            detailPanel.Init(_selected);
        }
    }

    private void OnBoard(EntityBoard _board)
    {
        Refresh(null);
    }

    private void OnBoard(EntityBoard _board, QuestInfo _quest)
    {
        Refresh(_quest);
    }

    private void OnItems(int _id, int _count, Mimenia.SDK.Plugins.StatisticTag _tag)
    {
        Refresh(null);
    }
}
