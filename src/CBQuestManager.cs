using System;
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.Plugins;
using UnityEngine;

/// <summary>
///     The player's story quests (Player.Quests): in each list the first quest not done yet waits for the player (pending);
///     begun, it runs its acts one after another; once its objectives are done its reward is taken and the list's next quest
///     waits. The quest lists come from Resources/Quests; what is done and what runs is kept in the profile.
/// </summary>
public class CBQuestManager : PlayerStored
{
    public new const string NameShort = "qs";
    public new const string NameFull = "Quests";

    /// <summary>A chain of quests, taken one after another</summary>
    [Serializable]
    public class QuestList
    {
        public QuestData[] Quests = new QuestData[0];

        /// <summary>The running quests of the list</summary>
        public IEnumerable<QuestActionsOrder> GetCurrents()
        {
            return Player.Current.Quests.running.Where(o => Quests.Contains(o.OwnerQuest));
        }
    }

    public static event Action<QuestData> OnQuestPending;
    public static event Action<QuestActionsOrder> OnQuestBegin;
    public static event Action<QuestActionsOrder> OnQuestComplete;
    public static event Action<QuestActionsOrder, QuestActions> OnQuestStage;
    public static event Action<QuestActions, QuestLogic> OnQuestUpdateProgress;

    public QuestList QuestsStory = new QuestList();
    public QuestList QuestsCharacter = new QuestList();

    private readonly List<QuestActionsOrder> running = new List<QuestActionsOrder>();
    private readonly List<QuestData> pending = new List<QuestData>();
    private readonly List<string> done = new List<string>();

    public QuestList[] AllQuests
    {
        get { return new[] { QuestsStory, QuestsCharacter }; }
    }

    private void Awake()
    {
        // The story and character lists are replaced by those of the Resources asset named
        // NameFull, taken by reference.
        var _data = Resources.Load<CBQuestManager>(NameFull);
        QuestsStory = _data.QuestsStory;
        QuestsCharacter = _data.QuestsCharacter;
    }

    /// <summary>The quest's reward was taken</summary>
    public bool IsComplete(QuestData _quest)
    {
        return done.Contains(_quest.name);
    }

    /// <summary>Begins the first pending quest (the player took it from the notification)</summary>
    public void QuestPendingBegin()
    {
        if (pending.Count == 0)
        {
            return;
        }
        // The quest leaves pending before Begin.
        var _quest = pending[0];
        pending.RemoveAt(0);
        Begin(_quest, null);
        if (pending.Count > 0)
        {
            // Only the first pending quest is ever announced, so the next one is announced once
            // the head is taken.
            OnQuestPending.Execute(pending[0]);
        }
    }

    /// <summary>Pays the quest's reward once; the quest is done and the next one of its list waits</summary>
    public void GetReward(QuestActionsOrder _order)
    {
        if (_order.IsComplete)
        {
            return;
        }
        // The flag is set before the reward is paid, so a second call for the same order pays
        // nothing.
        _order.IsComplete = true;
        // The reward comes from the act active at the time, which is the last act once all acts
        // have ended.
        Player.Items.AddItems(_order.Active.GetReward(), null, StatisticTag.QUEST);
        running.Remove(_order);
        // Done is recorded before UpdatePending so the list's next quest can become pending.
        done.Add(_order.OwnerQuest.name);
        // The order object is deactivated, not destroyed.
        _order.gameObject.SetActive(false);
        OnQuestComplete.Execute(_order);
        UpdatePending();
    }

    // The quest's acts are made anew; a saved run resumes at its act and stage with its objectives' progress
    private void Begin(QuestData _quest, JsonObject _saved)
    {
        var _order = Instantiate(_quest.Order, transform);
        _order.OwnerQuest = _quest;
        _order.IsLoaded = _saved != null;
        running.Add(_order);
        // The i-th saved progress entry goes to the i-th logic in hierarchy order, inactive ones
        // included, so the prefab's logic order must match between save and load.
        var _logics = _order.GetComponentsInChildren<QuestLogic>(true);
        var _progress = JSONHelper.Get<JsonArray>(_saved, "l", null);
        for (int _i = 0; _progress != null && _i < _logics.Length; _i++)
        {
            _logics[_i].Deserialize(_progress[_i] as JsonObject);
        }
        foreach (var _act in _order.Acts)
        {
            _act.Orders = _order;
            // The foreach variable is captured per act, so each act's stop advances from that act.
            _act.OnStopEvent += _c => Next(_order, _act);
            foreach (var _logic in _act.Logics)
            {
                _logic.OnProgressUpdate += () => OnQuestUpdateProgress.Execute(_act, _logic);
            }
        }
        OnQuestBegin.Execute(_order);
        // Handlers are attached before the first act runs. Without saved data the run starts at
        // act 0, stage 0.
        Run(_order, JSONHelper.Get(_saved, "a", 0), JSONHelper.Get(_saved, "s", 0));
    }

    private void Run(QuestActionsOrder _order, int _act, int _stage)
    {
        _order.Active = _order.Acts[_act];
        OnQuestStage.Execute(_order, _order.Active);
        _order.Active.Begin(_stage);
    }

    // An act ended: the next one begins; after the last one the quest waits for its reward to be taken
    private void Next(QuestActionsOrder _order, QuestActions _act)
    {
        int _next = _order.Acts.IndexOf(_act) + 1;
        // After the last act, _next equals Count and nothing runs; the quest waits for GetReward.
        if (!_order.IsComplete && _next < _order.Acts.Count)
        {
            Run(_order, _next, 0);
        }
    }

    // The first quest of each list that is neither done nor running waits; the notification offers the first waiting one
    private void UpdatePending()
    {
        foreach (var _list in AllQuests)
        {
            // Lists are chains: only the first quest not yet done in each list can wait.
            var _quest = _list.Quests.FirstOrDefault(q => !IsComplete(q));
            if (_quest != null && !pending.Contains(_quest) && !running.Exists(o => o.OwnerQuest == _quest))
            {
                pending.Add(_quest);
                // Only a quest that becomes the head of pending is announced.
                if (pending.Count == 1)
                {
                    OnQuestPending.Execute(_quest);
                }
            }
        }
    }

    public override JsonObject Serialize()
    {
        var _done = new JsonArray();
        _done.AddRange(done);
        var _runs = new JsonArray();
        _runs.AddRange(running.Select(o => o.Serialize()));
        var _data = new JsonObject();
        _data.Add("d", _done);
        _data.Add("r", _runs);
        return _data;
    }

    public override void Deserialize(JsonObject _data)
    {
        foreach (var _name in JSONHelper.Get(_data, "d", new JsonArray()))
        {
            done.Add((string)_name);
        }
        foreach (JsonObject _run in JSONHelper.Get(_data, "r", new JsonArray()))
        {
            var _name = JSONHelper.Get(_run, "q", "");
            Begin(AllQuests.SelectMany(l => l.Quests).First(q => q.name == _name), _run);
        }
        // Done and running are restored first so a running quest is not also made pending.
        UpdatePending();
    }
}
