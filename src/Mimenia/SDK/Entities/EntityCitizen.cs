using System.Collections.Generic;
using Mimenia.SDK.Quests;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     A citizen that comes with requests: quests of its generator (the entry's value "generator"), given by the giver id
    ///     of the Mob of its view. With a request it walks to the townhall and waits there; tapped, it shows the request in
    ///     the mobs window. Served, it goes to a house and takes its next request there.
    /// </summary>
    public class EntityCitizen : EntityNPC
    {
        /// <summary>The citizens that hold a request</summary>
        public static readonly List<EntityCitizen> CurrentCustomers = new List<EntityCitizen>();

        public TaskData MainGenerator
        {
            get { return TaskDatabase.instance[EntityData.GetValue("generator", 0)]; }
        }

        private byte Giver
        {
            get { return (byte)EntityData.prefab.GetComponent<Mob>().giverId; }
        }

        /// <summary>The next designer's quest of its generator, else a new one</summary>
        public QuestInfo MakeQuest()
        {
            var _quest = (QuestInfo)Player.Tasks.NextPremade(MainGenerator) ?? MainGenerator.Generate();
            _quest.questGiver = Giver;
            return _quest;
        }

        /// <summary>Takes the quest (a new one when none is given) in place of the one it holds</summary>
        public void GiveQuest(QuestInfo _quest = null)
        {
            Quest = _quest ?? MakeQuest();
            CurrentCustomers.AddOnce(this);
            onQuestRemind(this, Quest, false);
        }

        /// <summary>With a request the tap shows it</summary>
        public bool OnTap(bool _b)
        {
            if (Quest == null)
            {
                return false;
            }
            UIMobsInterface.Show(this);
            return true;
        }

        /// <summary>The request it held is its own again, else it takes one; its tap, after those of its kind, shows its request</summary>
        public override void Start()
        {
            map.OnSelectFirst += OnTap;
            var _held = Player.Tasks.ActiveQuests.Find(q => q.questGiver == Giver);
            if (_held != null)
            {
                GiveQuest(_held);
            }
            else
            {
                TakeQuest();
            }
        }

        protected virtual bool CanTakeQuest()
        {
            return Quest == null;
        }

        protected virtual void TakeQuest()
        {
            if (CanTakeQuest())
            {
                GiveQuest();
            }
        }

        protected override void TakeReward()
        {
            base.TakeReward();
            CompleteQuest();
        }

        /// <summary>Served, it is a customer no more and goes on</summary>
        protected virtual void CompleteQuest()
        {
            CurrentCustomers.Remove(this);
            StartMoving();
        }

        protected override bool IsTarget(EntityBase _entity)
        {
            return _entity.EntityData.Category == (Quest != null ? EntityCategory.Administration : EntityCategory.House);
        }

        protected override void OnViewEnable()
        {
            base.OnViewEnable();
            StartMoving();
        }

        /// <summary>Arrived without a request, it takes one and goes with it</summary>
        protected override void OnStop(Unit _unit)
        {
            bool _arrived = isMoving;
            base.OnStop(_unit);
            if (_arrived && Quest == null)
            {
                TakeQuest();
                StartMoving();
            }
        }

        public override void Destroy(bool _isClearing = false, bool _removeViewObject = true)
        {
            CurrentCustomers.Remove(this);
            Quest = null;
            base.Destroy(_isClearing, _removeViewObject);
        }
    }
}
