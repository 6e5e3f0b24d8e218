using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     An entity that makes one thing at a time (a house, a farm): idle, working, then ready to collect.
    /// </summary>
    public class EntityProducer : EntityBase
    {
        public ComponentJobQueueData jobs;

        protected override void Init()
        {
            base.Init();
            jobs = GetData<ComponentJobQueueData>();
        }

        public bool IsWorking()
        {
            return jobs.GotJob();
        }

        public bool IsReady()
        {
            return jobs.GotDrop();
        }

        public virtual bool IsIdle()
        {
            return !IsWorking() && !IsReady();
        }

        /// <summary>The player has the recipe's components</summary>
        public bool CanStart(ItemCraftData _recipe)
        {
            return _recipe != null && Player.Items.CanRemoveItems(_recipe.Components);
        }

        /// <summary>Takes the recipe's components and starts the job while idle; false when it can't</summary>
        public bool StartJob(ItemData _product)
        {
            var _recipe = jobs.Settings.GetRecipe(_product);
            if (!IsIdle() || !CanStart(_recipe) || !Player.Items.RemoveItems(_recipe.Components, ViewGameObject, StatisticTag.RECIPE))
            {
                return false;
            }
            return jobs.AddJob(_recipe) != null;
        }

        /// <summary>Gives the finished goods to the player</summary>
        public bool TryCollect()
        {
            return jobs.ClaimDrop(false);
        }
    }
}
