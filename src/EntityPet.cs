/*
 * Drives a map object that is tied to a production job queue. When the job finishes, it shows the
 * ribbon on the view's TentGenerator and marks the entity repaired. On click, the handler first
 * checks whether a job is running or a drop is waiting, and then checks whether the area is
 * unlocked and the player's level is high enough. Only after those checks does it open the
 * UITamePets window, whose confirm callback calls TryRepair(true).
 */
using UnityEngine;
using System;

using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Animation;
using Mimenia.SDK.Entities;


[RequireComponent(typeof(ComponentJobQueueData))]
public class EntityPet : EntityRepairable
{
    public override event Action OnFinalClick;

    protected override void Init()
    {
        Job = this.GetData<ComponentJobQueueData>();
        if (Job != null)
        {
            Job.OnProduceFinish += (_data, _job) =>
            {
                if (ViewObject != null)
                {
                    TentGenerator tent = ViewObject.GetComponent<TentGenerator>();
                    if (tent != null)
                    {
                        tent.RibbonVisible = true;
                    }
                }
                IsRepaired = true;
            };
            // Uses the recipe matching ItemDatabase's expId, or the first recipe in the list when
            // none matches.
            RepairInfo = Job.Settings.GetRecipe(ItemDatabase.instance.expId)
                ?? Job.Settings.RecipeList.First();
        }

        Map = this.GetData<ComponentMapObjectData>();
        if (Map != null)
        {
            Map.IsDraggable = false;
            Map.IsClickableSet(this);
            Map.OnSelectFirst += (_selected) => {
                // Deselection, or no recipe being set, ends the handler at once with true.
                if (!_selected || RepairInfo == null) return true;

                // A running job or a waiting drop always ends here with false. A drop is claimed
                // and fires OnFinalClick; otherwise the progress window opens.
                if (IsRepairing || Job.GotDrop())
                {
                    if (Job.GotDrop())
                    {
                        Map.IsClickableSet(this, false, 200);
                        Job.ClaimDropAll();
                        isRepaired = true;
                        OnFinalClick.Execute();
                    }
                    else
                    {
                        WindowBase.Open<UIProgressInterface>().Open(this);
                    }
                    return false;
                }

                if (isRepaired) return false;
                Area = AreaManager.FindArea(ViewObjectPosition);
                if (Area == null)
                {
                    return false;
                }
                // The stricter of the two levels applies; for example, area level 5 with recipe
                // level 8 gives 8.
                int require_level = Mathf.Max(Area.Level, RepairInfo.Level);
                // In a locked area, a clickable area is activated and selected, and the required
                // level is shown if the player is below it. The tame window is not opened.
                if (!Area.Unlocked)
                {
                    if (Area.IsClickable)
                    {
                        AreaManager.instance.Activate(Area.Index);
                        GUIManager.Instance.OnAreaSelect(Area);
                        if (Player.level < require_level)
                        {
                            SoaringText.instance.Init(require_level);
                        }
                    }
                    return true;
                }

                IPet thisPet = ViewObject.GetComponent<IPet>();
                // The tame window opens only once the player reaches require_level.
                if (Player.level < require_level)
                {
                    SoaringText.instance.Init(require_level);
                }
                else
                {
                    WindowBase.Open<UITamePets>().Init(thisPet.Image, thisPet.Name, RepairInfo.Components, () => {
                        TryRepair(true);
                    });
                }
                return true;
            };
        }
    }
}
