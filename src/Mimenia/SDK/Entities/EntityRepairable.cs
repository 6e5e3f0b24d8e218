using System;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     An entity that stands broken until it is repaired: its repair recipe (the one making exp, else the first) is paid in
    ///     a need-items dialog and runs as a job, in a construction tent when the entry gives the tent a height; a tap on the
    ///     finished tent claims the repair and opens the tent onto the repaired entity. Kept repaired in the player's data.
    /// </summary>
    public class EntityRepairable : EntityBase, TentGenerator.ITent
    {
        public virtual event Action OnFinalClick;

        protected ComponentJobQueueData Job;
        protected ComponentMapObjectData Map;
        protected Area Area;
        protected bool isRepaired;
        private bool useTent;

        public bool IsRepaired
        {
            get { return isRepaired; }
            protected set { isRepaired = value; }
        }

        public ItemCraftData RepairInfo { get; protected set; }

        public bool IsRepairing
        {
            // A running job or an unclaimed drop counts as repairing, but never once repaired.
            get { return Job != null && (Job.GotJob() || Job.GotDrop()) && !isRepaired; }
        }

        /// <summary>Takes the repair's items (unless forced: paid already) and starts the repair, or repairs at once when it
        ///     takes no time; false when it is repaired, under repair or short of the items</summary>
        public bool TryRepair(bool _forced = false)
        {
            // The checks short-circuit, so items are taken only when a repair can start; forced
            // skips taking them.
            if (isRepaired || IsRepairing || RepairInfo == null
                || (!_forced && !Player.Items.RemoveItems(RepairInfo.Components, ViewGameObject, StatisticTag.REPAIR)))
            {
                return false;
            }
            if (RepairInfo.Time > 0)
            {
                // The job ends in a drop; the tap claims that drop and marks the entity repaired.
                Job.AddJob(RepairInfo);
                // A shown view is remade so that ViewObjectInstantiate, now seeing IsRepairing,
                // can swap in the tent.
                if (ViewObject != null)
                {
                    ViewObjectCreate();
                }
            }
            else
            {
                // A repair that takes no time gives the recipe's item and finishes at once.
                Player.Items.AddItem(RepairInfo.Item, ViewGameObject, StatisticTag.REPAIR, ProcessMethod.Unique);
                IsRepaired = true;
            }
            return true;
        }

        protected override void Init()
        {
            Job = GetData<ComponentJobQueueData>();
            // Showing the ribbon marks a finished repair as ready to claim.
            Job.OnProduceFinish += (_data, _job) =>
            {
                var _tent = GetViewComponent<TentGenerator>();
                if (_tent != null)
                {
                    _tent.RibbonVisible = true;
                }
            };
            // The recipe making exp is the repair, else the first recipe in the list.
            RepairInfo = Job.Settings.GetRecipe(ItemDatabase.instance.expId) ?? Job.Settings.RecipeList.First();
            Map = GetData<ComponentMapObjectData>();
            // A tent height of 0.01 or less means no tent.
            useTent = Map.Settings.TentHeight > 0.01f;
            // A deselect, or no recipe, answers true without a tap; otherwise the tap's answer
            // stands.
            Map.OnSelectFirst += _selected => !_selected || RepairInfo == null || OnTap();
        }

        /// <summary>The tap: claims a finished repair or shows its progress, offers a locked area, tells the level it needs or
        ///     asks for the repair's items; false once repaired</summary>
        private bool OnTap()
        {
            if (IsRepairing)
            {
                if (!Job.GotDrop())
                {
                    WindowBase.Open<UIProgressInterface>(this);
                    return true;
                }
                // Taps are blocked while the claim runs; Build resets that.
                Map.IsClickableSet(this, false, 200);
                Job.ClaimDropAll();
                IsRepaired = true;
                if (OnFinalClick != null)
                {
                    OnFinalClick();
                }
                // With a tent, the tent opens onto the repaired entity; without one, the view
                // swaps here.
                if (!useTent)
                {
                    Build();
                }
                return true;
            }
            if (isRepaired)
            {
                return false;
            }
            Area = AreaManager.FindArea(ViewObjectPosition);
            // The higher of the area's and the recipe's level, e.g. area 5 and recipe 3 need 5.
            int _level = Area != null ? Math.Max(Area.Level, RepairInfo.Level) : RepairInfo.Level;
            // A locked, clickable area is offered for unlocking instead of the repair dialog.
            bool _locked = Area != null && !Area.Unlocked && Area.IsClickable;
            if (_locked)
            {
                AreaManager.instance.Activate(Area.Index);
                GUIManager.Instance.OnAreaSelect(Area);
            }
            // A level that is too low shows the level needed, even over a locked area.
            if (Player.level < _level)
            {
                SoaringText.instance.Init(_level);
            }
            else if (!_locked)
            {
                WindowBase.Open<UIDefaultNeedItem>().Set(RepairInfo.Components, () => TryRepair(true), null, "build_title", "build_text",
                    StatisticTag.REPAIR, ViewGameObject);
            }
            return true;
        }

        protected override GameObject ViewObjectInstantiate(EntityData _data)
        {
            // While repairing under a tent, the builder's tent entry is shown in place of the
            // entity.
            return base.ViewObjectInstantiate(IsRepairing && useTent ? EntityBuilder.DatabaseEntry : _data);
        }

        protected override void OnViewEnable()
        {
            var _tent = ViewObject.GetComponent<TentGenerator>();
            if (_tent != null)
            {
                _tent.Size = Map.Settings.WorldSize;
                // The ribbon shows only once no job is left, that is, when the repair is ready to
                // claim.
                _tent.RibbonVisible = !Job.GotJob();
            }
        }

        /// <summary>The repaired entity's own view in place of the tent, which goes by itself</summary>
        public void Build()
        {
            // Cleared first, so that ViewObjectCreate makes the repaired entity's view rather than
            // keeping the tent's.
            ViewObject = null;
            ViewObjectCreate();
            Map.IsClickableReset(this);
        }

        public override JsonObject Serialize()
        {
            var _json = base.Serialize();
            if (isRepaired)
            {
                // Written only when true; Deserialize reads a missing "r" as false.
                _json["r"] = true;
            }
            return _json;
        }

        public override void Deserialize(JsonObject _data)
        {
            base.Deserialize(_data);
            isRepaired = JSONHelper.Get(_data, "r", false);
        }
    }
}
