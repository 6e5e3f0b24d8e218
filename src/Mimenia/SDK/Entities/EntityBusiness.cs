using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     A producer with a production queue (a factory): jobs wait in its slots and their goods wait in its drop.
    /// </summary>
    public class EntityBusiness : EntityProducer
    {
        /// <summary>A slot of the queue is free</summary>
        public new bool IsIdle()
        {
            int _jobs = 0;
            foreach (var _job in jobs.GetJobs())
            {
                _jobs++;
            }
            return _jobs < jobs.GetQueueSlots();
        }

        /// <summary>The drop holds as many goods as the queue has slots</summary>
        public bool DropIsFull()
        {
            return jobs.GetDrop().Count >= jobs.GetQueueSlots();
        }

        /// <summary>Takes the recipe's components and queues the job; false when short of them or of room</summary>
        public new bool StartJob(ItemData _product)
        {
            var _recipe = jobs.Settings.GetRecipe(_product);
            if (_recipe == null || !IsIdle() || DropIsFull() || !Player.Items.RemoveItems(_recipe.Components, ViewGameObject, StatisticTag.RECIPE))
            {
                return false;
            }
            return jobs.AddJob(_recipe) != null;
        }
    }
}
