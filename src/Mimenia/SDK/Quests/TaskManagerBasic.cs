using System;
using System.Collections.Generic;
using Mimenia.SDK.Entities;

namespace Mimenia.SDK.Quests
{
    /// <summary>
    ///     The citizens' quests (Player.Tasks): the quests the citizens hold now, each known by its giver, and the designer's
    ///     quests done. A generator's designer's quests come in their order, each once its level and the quests it needs are
    ///     reached. Kept in the profile.
    /// </summary>
    public class TaskManagerBasic : PlayerStored
    {
        public new const string NameShort = "tk";
        public new const string NameFull = "Tasks";

        public readonly List<QuestInfo> ActiveQuests = new List<QuestInfo>();
        private readonly List<int> done = new List<int>();

        /// <summary>The quests held changed</summary>
        public event Action OnUpdate;

        public event Action<QuestInfo> OnQuestNew;

        /// <summary>The quests are loaded</summary>
        public bool IsAvailable { get; private set; }

        public bool IsReady
        {
            get { return IsAvailable; }
        }

        public event Action OnReady;

        public bool QuestIsComplete(PremadeQuest _quest)
        {
            return _quest != null && done.Contains(_quest.ComplexID);
        }

        public bool GotPremade(TaskData _generator)
        {
            return NextPremade(_generator) != null;
        }

        /// <summary>A copy of the generator's first designer's quest neither done nor held, when it can be given now</summary>
        public PremadeQuest NextPremade(TaskData _generator)
        {
            var _quest = _generator.PremadeQuests.Find(q =>
            {
                q.Owner = _generator;
                return !QuestIsComplete(q) && !ActiveQuests.Exists(a => a.ComplexID == q.ComplexID);
            });
            return _quest != null && Player.level >= _quest.levelNeeded && _quest.RequiredQuests.TrueForAll(Player.Quests.IsComplete)
                && _quest.previousQuests.TrueForAll(id => done.Contains(QuestInfo.MakeComplexID(id, _generator.id)))
                ? (PremadeQuest)_quest.Clone()
                : null;
        }

        /// <summary>A giver took the quest</summary>
        public void AddQuest(QuestInfo _quest)
        {
            ActiveQuests.Add(_quest);
            OnQuestNew.Execute(_quest);
            OnUpdate.Execute();
        }

        /// <summary>The giver holds the quest no more</summary>
        public void RemoveQuest(QuestInfo _quest)
        {
            ActiveQuests.Remove(_quest);
            OnUpdate.Execute();
        }

        /// <summary>The quest is done: no giver holds it, and a designer's quest stays done</summary>
        public void QuestComplete(QuestInfo _quest)
        {
            if (_quest is PremadeQuest)
            {
                done.Add(_quest.ComplexID);
            }
            _quest.SetComplete();
            RemoveQuest(_quest);
        }

        public override JsonObject Serialize()
        {
            var _active = new JsonArray();
            foreach (var _quest in ActiveQuests)
            {
                var _entry = new JsonObject();
                _entry.Add("g", _quest.questGiver);
                _entry.Add("q", _quest.Serialize());
                _active.Add(_entry);
            }
            var _done = new JsonArray();
            _done.AddRange(done.ConvertAll(i => (object)i));
            var _data = new JsonObject();
            _data.Add("a", _active);
            _data.Add("d", _done);
            return _data;
        }

        /// <summary>The quests held (a designer's one, saved by its id, from its generator) and done; no citizen is a customer before its entity is made</summary>
        public override void Deserialize(JsonObject _data)
        {
            ActiveQuests.Clear();
            done.Clear();
            EntityCitizen.CurrentCustomers.Clear();
            foreach (var _id in JSONHelper.Get(_data, "d", new JsonArray()))
            {
                done.Add(_id.Cast<int>());
            }
            foreach (JsonObject _entry in JSONHelper.Get(_data, "a", new JsonArray()))
            {
                var _saved = JSONHelper.Get<JsonObject>(_entry, "q", null);
                var _quest = _saved.ContainsKey("rew") ? new QuestInfo()
                    : TaskDatabase.instance[JSONHelper.Get(_saved, "ow", -1)].PremadeQuests.Find(q => q.ID == JSONHelper.Get(_saved, "id", -1)).Clone();
                _quest.Deserialize(_saved);
                _quest.questGiver = JSONHelper.Get(_entry, "g", (byte)0);
                ActiveQuests.Add(_quest);
            }
            IsAvailable = true;
            OnUpdate.Execute();
            OnReady.Execute();
        }
    }
}
