using System;
using Mimenia.SDK.Plugins;
using Mimenia.SDK.Quests;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     An NPC of the map: its view walks as a unit and takes no cells; it may hold a quest, its request, shown in a bubble
    ///     over it; it is not saved with the player's entities. Once the quest's items are handed over it pays the quest's reward and is served.
    /// </summary>
    public abstract class EntityNPC : EntityBase
    {
        private const string BubbleTag = "task";

        /// <summary>An NPC was served</summary>
        public static event Action<EntityNPC, QuestInfo> OnGlobalSold;

        /// <summary>Shows the quest over the NPC (the flag: it has arrived)</summary>
        protected Action<EntityNPC, QuestInfo, bool> onQuestRemind = (n, q, b) => n.ShowRequest(q);

        /// <summary>Takes the request off the NPC</summary>
        protected Action<EntityNPC, QuestInfo> onGlobalRejected = (n, q) => Bubbles.Hide(n.BubbleNode, BubbleTag);

        protected Action<EntityNPC> onGlobalArrived;
        protected Action<EntityNPC> onArrived;

        /// <summary>The NPC has come to its place</summary>
        public event Action<EntityNPC> OnArrived
        {
            add { onArrived += value; }
            remove { onArrived -= value; }
        }

        protected Unit unit;
        protected bool isMoving;
        protected ComponentMapObjectData map;
        private QuestInfo quest;

        public EntityBase Target { get; set; }

        /// <summary>The quest the NPC holds, one of the citizens' quests (Player.Tasks)</summary>
        public QuestInfo Quest
        {
            get { return quest; }
            set
            {
                if (quest != null)
                {
                    Player.Tasks.RemoveQuest(quest);
                }
                quest = value;
                if (value != null && !Player.Tasks.ActiveQuests.Contains(value))
                {
                    Player.Tasks.AddQuest(value);
                }
            }
        }

        /// <summary>It has come to its place with its quest and waits for the quest's items</summary>
        public bool IsWaitingForQuest
        {
            get { return Quest != null && !isMoving; }
        }

        public Transform BubbleNode
        {
            get { return ViewObject != null ? Bubbles.GetBubbleNode(ViewObjectTransform) : null; }
        }

        /// <summary>The quest's items were handed over: its reward is paid and the NPC is served; false without a quest</summary>
        public bool TryCompleteQuest()
        {
            if (quest == null)
            {
                return false;
            }
            Player.Items.AddItems(quest.rewards.ToItems(), ViewGameObject, StatisticTag.QUEST);
            TakeReward();
            return true;
        }

        /// <summary>Drops the quest, when it may be skipped</summary>
        public bool TryRejectQuest()
        {
            if (quest == null || !quest.IsSkipable)
            {
                return false;
            }
            onGlobalRejected(this, quest);
            Quest = null;
            return true;
        }

        protected override void Init()
        {
            IsTemporary = true;
            map = GetData<ComponentMapObjectData>();
            map.IsDraggable = false;
        }

        protected override void OnViewEnable()
        {
            map.mapObject.Release();
            unit = ViewObject.GetComponent<Unit>();
            if (quest != null)
            {
                onQuestRemind(this, quest, false);
            }
        }

        /// <summary>The quest is done and its request gone</summary>
        protected virtual void TakeReward()
        {
            var _quest = quest;
            onGlobalRejected(this, _quest);
            quest = null;
            Player.Tasks.QuestComplete(_quest);
            OnGlobalSold.Execute(this, _quest);
        }

        public virtual void MoveStart()
        {
            StartMoving();
        }

        protected virtual void StartMoving()
        {
            StartMoving(null);
        }

        /// <summary>Walks to the front of the target, else of an entity it goes to, else round its place</summary>
        protected virtual void StartMoving(EntityBase _target)
        {
            if (unit == null)
            {
                return;
            }
            Target = _target ?? Player.Entities.GetEntities(IsTarget).GetRandom();
            unit.OnStop -= OnStop;
            unit.OnStop += OnStop;
            if (Target == null)
            {
                unit.MoveAround(ViewObjectPosition, Vector2.one * 2f);
                return;
            }
            isMoving = true;
            if (!unit.Move(Target.GetData<ComponentMapObjectData>().RandomBorderPosition(false, 0.5f)))
            {
                OnStop(unit);
            }
        }

        /// <summary>Plays the animation where it stands</summary>
        public void PlayHello(string _anim)
        {
            if (unit != null)
            {
                unit.appearance.TriggerState(_anim);
            }
        }

        /// <summary>Stands still</summary>
        public void MoveStop()
        {
            isMoving = false;
            if (unit != null)
            {
                unit.Stop();
            }
        }

        /// <summary>The end of its walk is heard no more</summary>
        protected void DisapplyOnStop()
        {
            if (unit != null)
            {
                unit.OnStop -= OnStop;
            }
        }

        /// <summary>An entity the NPC goes to</summary>
        protected virtual bool IsTarget(EntityBase _entity)
        {
            return false;
        }

        /// <summary>The walk to the target has ended</summary>
        protected virtual void OnStop(Unit _unit)
        {
            if (!isMoving)
            {
                return;
            }
            isMoving = false;
            onGlobalArrived.Execute(this);
            onArrived.Execute(this);
        }

        private void ShowRequest(QuestInfo _quest)
        {
            if (ViewObject == null)
            {
                return;
            }
            var _bubble = UnityEngine.Object.Instantiate(Resources.Load<IconBubble>("IconBubble"));
            _bubble.Set(_quest.tasks[0].Data.icon);
            Bubbles.ShowCustom(BubbleNode, BubbleTag, 0, _bubble);
        }
    }
}
