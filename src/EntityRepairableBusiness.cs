/*
 * Handles a broken map entity that is repaired by paying its recipe's components, either instantly
 * or through a timed job shown as a tent, and stores the repaired flag in save data. Clicks on the
 * map object drive the flow. The first click checks the area and level, then opens a payment
 * window that calls TryRepair(true). During a job, a click opens the progress window. Once a drop
 * is ready, a click claims it and marks the entity repaired. The IsRepaired setter updates the
 * view mode and raises the repair events.
 */
using System;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

public class EntityRepairableBusiness : EntityBusiness, TentGenerator.ITent, EntityDatabase.IUnlockable
{
    public event Action<bool> OnConfirm;
    public virtual event Action OnFinalClick;
    public static event Action<EntityBase> OnEntityRepaired;
    public event Action<EntityDatabase.IUnlockable> OnRepaired;
    public event Action OnBoxOpen;
    /// <summary>
    /// This backing field is read directly. State changes go through IsRepaired so that the view
    /// and listeners are updated.
    /// </summary>
    protected bool isRepaired;

    public bool IsRepaired
    {
        get { return isRepaired; }
        protected set
        {
            // Refresh runs only on a real change, but the repaired events fire on every set to
            // true, including a repeated true from Deserialize.
            var old = isRepaired;
            isRepaired = value;
            if (old != value) Refresh();
            if (value)
            {
                if (OnRepaired != null) OnRepaired(this);
                if (OnEntityRepaired != null) OnEntityRepaired(this);
            }
        }
    }

    public ItemCraftData RepairInfo { get; protected set; }

    protected Area Area;
    protected ComponentJobQueueData Job;
    protected ComponentMapObjectData Map;
    /// <summary>
    /// False when the map settings give a tent height of 0.01 or less. It decides whether a running
    /// repair swaps the model for the builder entry and whether Build recreates the view.
    /// </summary>
    bool UseTent = true;

    /// <summary>
    /// True while a job is queued or its drop waits to be claimed, and never once repaired. False
    /// when the entity has no job queue component.
    /// </summary>
    public bool IsRepairing { get
    {
        return Job != null && (Job.GotJob() || Job.GotDrop()) && !IsRepaired;
    } }

    /// <summary>
    /// _forced skips taking components; the payment callbacks use it. Returns false when already
    /// repaired, mid-repair, without a recipe, or when the player lacks components. In that last
    /// case Payment.Pay is offered with TryRepair(true) as its callback.
    /// </summary>
    public bool TryRepair(bool _forced = false)
    {
        if (isRepaired || IsRepairing || RepairInfo == null)
            return false;

        if (!_forced && !Player.Items.RemoveItems(RepairInfo.Components, ViewGameObject, StatisticTag.REPAIR))
        {
            Payment.Pay(RepairInfo.Components, StatisticTag.REPAIR, () => TryRepair(true),
                ViewGameObject: ViewGameObject);
            return false;
        }

        // A recipe with a time above zero queues a job and recreates the view so that
        // ViewObjectInstantiate picks the tent entry. A zero or negative time grants the item at
        // once and marks the entity repaired.
        if (RepairInfo.Time > 0)
        {
            Job.AddJob(RepairInfo);
            if (ViewObject != null)
            {
                ViewObjectDestroy();
                ViewObjectCreate();
                if (OnConfirm != null) OnConfirm(true);

            }
        }
        else
        {
            Player.Items.AddItem(RepairInfo.Item, ViewGameObject, StatisticTag.REPAIR, ProcessMethod.Unique);
            IsRepaired = true;
        }
        return true;
    }

    protected override void Init()
    {
        base.Init();
        Job = GetData<ComponentJobQueueData>();
        if (Job != null)
        {
            Job.OnProduceFinish += delegate(ComponentJobQueueData _data, EntityJob _job)
            {
                if (ViewObject != null)
                {
                    var tent = ViewObject.GetComponent<TentGenerator>();
                    if (tent != null) tent.RibbonVisible = true;
                }
            };
            // Prefers the recipe for ItemDatabase.instance.expId and falls back to the first
            // recipe in the list.
            RepairInfo = Job.Settings.GetRecipe(ItemDatabase.instance.expId) ?? Job.Settings.RecipeList.First();
        }

        Map = GetData<ComponentMapObjectData>();
        if (Map != null)
        {
            // For example, a TentHeight of 0 gives UseTent false, so the repaired state is shown
            // through Refresh on the existing view instead of a rebuilt one.
            UseTent = Map.Settings.TentHeight > 0.01f;
            Map.IsClickableSet(this, true, 2);
            // The handler returns true on every path except a click on an already repaired entity.
            Map.OnSelectFirst += _selected =>
            {
                if (_selected && RepairInfo != null)
                {
                    if (IsRepairing)
                    {
                        if (Job.GotDrop())
                        {
                            // Clicks are switched off for this owner during completion. Build
                            // undoes this with IsClickableReset.
                            Map.IsClickableSet(this, false, 200);
                            Job.ClaimDropAll();
                            IsRepaired = true;
                            Refresh();
                            if (OnFinalClick != null) OnFinalClick();
                            // Without a tent, Build runs here. With a tent, this handler does not
                            // call it.
                            if (!UseTent) Build();
                        }
                        else
                        {
                            WindowBase.Open<UIProgressInterface>(this);
                        }

                        return true;
                    }

                    if (isRepaired)
                        return false;

                    // The required level is the larger of the recipe level and the area level; for
                    // example, recipe 5 in area 8 needs level 8. The Area found here is also what
                    // GetUnlockLevel reads.
                    var minLevel = RepairInfo.Level;
                    Area = AreaManager.FindArea(ViewObjectPosition);
                    if (Area != null)
                    {
                        minLevel = Math.Max(Area.Level, minLevel);
                        // A locked but clickable area is activated and selected instead of
                        // starting the repair. The level message is still shown when the player's
                        // level is too low.
                        if (!Area.Unlocked && Area.IsClickable)
                        {
                            AreaManager.instance.Activate(Area.Index);
                            GUIManager.Instance.OnAreaSelect(Area);
                            if (Player.level < minLevel)
                            {
                                SoaringText.instance.Init(minLevel);
                            }
                            return true;
                        }
                    }

                    if (Player.level < minLevel)
                    {
                        SoaringText.instance.Init(minLevel);
                    }
                    else
                    {
                        // Opens the needed-items window with TryRepair(true) as its confirm
                        // action.
                        WindowBase.Open<UIDefaultNeedItem>().Set(RepairInfo.Components, 
                            () => TryRepair(true), null, "build_title", "build_text", StatisticTag.REPAIR, ViewGameObject);
                    }
                }

                return true;
            };
        }
    }

    /// <summary>
    /// Sets mode 2 while repairing, 1 when repaired and 0 otherwise. Does nothing without a view or
    /// an EntityModeSwitcher.
    /// </summary>
    void Refresh()
    {
        if (ViewObject == null)
            return;
        var switcher = ViewObject.GetComponent<EntityModeSwitcher>();
        if (switcher != null) switcher.Mode = IsRepairing ? 2 : (isRepaired ? 1 : 0);
    }

    /// <summary>
    /// During a tented repair, the builder database entry is instantiated instead of the entity's
    /// own model.
    /// </summary>
    protected override GameObject ViewObjectInstantiate(EntityData _entity)
    {
        return base.ViewObjectInstantiate(IsRepairing && UseTent ? EntityBuilder.DatabaseEntry : _entity);
    }

    /// <summary>
    /// A tent is sized to the map object's world size. Its ribbon shows only when no job is queued,
    /// which means a drop is waiting.
    /// </summary>
    protected override void OnViewEnable()
    {
        if (!IsRepairing || !UseTent)
        {
            Refresh();
        }
        else
        {
            var tent = ViewObject.GetComponent<TentGenerator>();
            if (tent != null)
            {
                tent.Size = Map.Settings.WorldSize;
                tent.RibbonVisible = !Job.GotJob();
            }
        }
    }

    public override void Deserialize(JsonObject _data)
    {
        base.Deserialize(_data);
        // A missing "r" key reads as false.
        IsRepaired = JSONHelper.Get<bool>(_data, "r", false);
    }

    public override JsonObject Serialize()
    {
        // Returns null for an idle, unrepaired entity whose squared distance from its default
        // position is under 0.05, which is about 0.22 units.
        if (!isRepaired && !IsRepairing)
        {
            var pos = EntitiesController.GetDefaultPosition(ID);
            if (pos.HasValue)
            {
                if ((pos.Value - ViewObjectPosition).sqrMagnitude < 0.05f)
                    return null;
            }
        }

        var json = base.Serialize();
        if (isRepaired)
            json["r"] = true;
        return json;
    }

    /// <summary>
    /// With a tent, creates a fresh view. IsRepairing is false once repaired, so the entity's own
    /// model is instantiated.
    /// </summary>
    public void Build()
    {
        if (!UseTent)
        {
            Refresh();
        }
        else
        {
            ViewObject = null;
            ViewObjectCreate();
        }
        Map.IsClickableReset(this);
        if (OnBoxOpen != null) OnBoxOpen();
    }

    /// <summary>
    /// Area is only set after a click has run FindArea. Before that, this returns the recipe level,
    /// or 1 when there is no recipe.
    /// </summary>
    public int GetUnlockLevel()
    {
        if (Area == null)
        {
            return RepairInfo == null ? 1 : RepairInfo.Level;
        }
        if (RepairInfo == null)
        {
            return Area.Level;
        }
        return Mathf.Max(Area.Level, RepairInfo.Level);
    }
}
