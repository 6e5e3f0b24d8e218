using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Plugins;
using UnityEngine;
using UnityEngine.UI;

namespace Mimenia.SDK.GUI
{
    /// <summary>
    ///     A window that opens for a tapped entity with a panel of recipes: a recipe dragged out of it over the map runs the
    ///     window's drag handler on each entity view the finger passes; what could not be paid at once waits in a queue
    ///     that the window pays when the drag ends. A tap on the map closes it.
    /// </summary>
    public abstract class UIFeedBase : WindowBase
    {
        /// <summary>What a feed window shows for its target: recipes, progress bars or the harvest sprite</summary>
        public struct FeedUIResult
        {
            public List<ItemCraftData> Receipes;
            public List<ComponentJobQueueData> ProgressbarTargets;
            public Sprite HarvestSprite;
        }

        public static UIFeedBase CurrentFeedWindow;

        [SerializeField]
        protected GroupLayoutPool RecieptItems;

        [SerializeField]
        private GameObject panel;

        [SerializeField]
        private Image harvestImage;

        protected EntityBase target;
        protected EntityBase[] targets;
        protected ComponentJobQueueData targetJob;
        protected List<ComponentJobQueueData> targetJobs;
        protected List<EntityBase> startQueue;
        protected readonly List<EntityBase> CollectedItem = new List<EntityBase>();

        private int dragged = -1;
        private GameObject lastDragOver;

        public GroupLayoutPool getRecieptItems
        {
            get { return RecieptItems; }
        }

        /// <summary>The recipe cell of the open feed window that makes the item (only a shown one when asked); null when none</summary>
        public static GameObject GetItemObject(ItemData _item, bool _shownOnly)
        {
            var _cell = CurrentFeedWindow == null ? null : CurrentFeedWindow.RecieptItems.GetComponentsInChildren<ReceipeItem>(!_shownOnly)
                .FirstOrDefault(c => c.receipeCraftData != null && c.receipeCraftData.Item.id == _item.id);
            return _cell != null ? _cell.gameObject : null;
        }

        public override bool Open(EntityBase _entity)
        {
            target = _entity;
            targets = new[] { _entity };
            targetJob = _entity.GetData<ComponentJobQueueData>();
            startQueue = null;
            CollectedItem.Clear();
            SetTargets(_entity);
            targetJobs = new List<ComponentJobQueueData>();
            foreach (var _target in targets)
            {
                var _job = _target.GetData<ComponentJobQueueData>();
                if (_job != null)
                {
                    targetJobs.Add(_job);
                }
            }
            if (!Open())
            {
                return false;
            }
            var _info = new FeedUIResult();
            SetUIInfo(ref _info);
            RecieptItems.Clear();
            if (_info.Receipes != null)
            {
                InitReciept(_info.Receipes);
            }
            harvestImage.gameObject.SetActive(_info.HarvestSprite != null);
            harvestImage.sprite = _info.HarvestSprite;
            AfterInit();
            return true;
        }

        public override void OnOpen()
        {
            CurrentFeedWindow = this;
            UIEventManager.onReciepeDragStart += OnDragStart;
            UIEventManager.onReciepeDragEnd += OnDragEnd;
            GameCamera.instance.preClick += Close;
        }

        public override void OnClose()
        {
            UIEventManager.onReciepeDragStart -= OnDragStart;
            UIEventManager.onReciepeDragEnd -= OnDragEnd;
            GameCamera.instance.preClick -= Close;
            if (CurrentFeedWindow == this)
            {
                CurrentFeedWindow = null;
            }
        }

        /// <summary>A window destroyed while open (the game starts anew) lets go of the drag events</summary>
        private void OnDestroy()
        {
            UIEventManager.onReciepeDragStart -= OnDragStart;
            UIEventManager.onReciepeDragEnd -= OnDragEnd;
        }

        protected virtual void SetTargets(EntityBase _entity)
        {
        }

        protected virtual void SetUIInfo(ref FeedUIResult _info)
        {
        }

        /// <summary>A cell for each recipe: its product, active when the player has its components</summary>
        protected virtual void InitReciept(List<ItemCraftData> _recipes)
        {
            for (int i = 0; i < _recipes.Count; i++)
            {
                var _recipe = _recipes[i];
                RecieptItems.getElement(i).GetComponent<ReceipeItem>().Init(_recipe.Item.Data.icon, target, _recipe,
                    Player.Current.Items.CanRemoveItems(_recipe.Components), _recipe.Item.id, true);
            }
        }

        protected virtual void AfterInit()
        {
        }

        protected virtual void ReciepeDragStart(int _recipeId)
        {
        }

        /// <summary>The dragged recipe passes over an object of the map; true when the window acted on it</summary>
        protected virtual bool DragHandle(GameObject _target, int _recipeId)
        {
            return false;
        }

        /// <summary>The drag ended: the producers that waited for the recipe's components start in one batch, what the
        /// player lacks bought with gems (none starts when the gems are short); the window closes when it acted on something</summary>
        protected virtual void ReciepeDragEnd(int _recipeId, bool _isCanceled)
        {
            if (startQueue != null)
            {
                var _queue = startQueue;
                var _needs = targetJob.Settings.GetRecipe(_recipeId).Components.ConvertAll(c => new Item(c.id, c.Count * _queue.Count));
                Payment.PurchaseShortage(_needs, StatisticTag.RECIPE, () => _queue.ForEach(e => ((EntityProducer)e).StartJob(ItemDatabase.instance[_recipeId])));
                StartQueueClear();
            }
            if (!_isCanceled)
            {
                Close();
            }
        }

        private void OnDragStart(int _recipeId)
        {
            dragged = _recipeId;
            lastDragOver = null;
            ReciepeDragStart(_recipeId);
        }

        private void Update()
        {
            if (dragged < 0)
            {
                return;
            }
            var _over = GameCamera.instance.ObjectAt(Input.mousePosition);
            if (_over != null && _over != lastDragOver)
            {
                DragHandle(_over, dragged);
            }
            lastDragOver = _over;
        }

        private void OnDragEnd()
        {
            int _recipeId = dragged;
            dragged = -1;
            ReciepeDragEnd(_recipeId, CollectedItem.Count == 0);
        }

        public void ShowPanel()
        {
            panel.SetActive(true);
        }

        public void HidePanelAndItems()
        {
            panel.SetActive(false);
        }

        /// <summary>Waits for the payment at the end of the drag</summary>
        public void StartQueueAdd(EntityBase _entity, Sprite _icon)
        {
            if (startQueue == null)
            {
                startQueue = new List<EntityBase>();
            }
            startQueue.Add(_entity);
        }

        public void StartQueueClear()
        {
            startQueue = null;
        }

        public void AddInCollectedItem(EntityBase _entity)
        {
            CollectedItem.Add(_entity);
        }

        public bool IsInCollectedItem(EntityBase _entity)
        {
            return CollectedItem.Contains(_entity);
        }

        /// <summary>The recipe cells fill columns first when true, else rows</summary>
        protected void SetAxis(bool _vertical)
        {
            RecieptItems.GetComponent<GridLayoutGroup>().startAxis = _vertical ? GridLayoutGroup.Axis.Vertical : GridLayoutGroup.Axis.Horizontal;
        }

        /// <summary>The collector sprite of the entity's production, if it has one</summary>
        protected Sprite GetSawingIcon(EntityBase _entity)
        {
            var _settings = _entity.GetSettings<ComponentJobQueueSettings>();
            return _settings != null ? _settings.CustomCollector : null;
        }
    }
}
