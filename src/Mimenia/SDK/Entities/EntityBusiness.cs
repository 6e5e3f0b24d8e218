using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     A building with a production queue (a factory): jobs wait in its slots and their goods wait in its drop.
    /// </summary>
    public class EntityBusiness : EntityBase
    {
        private ComponentJobQueueData queue;

        protected override void Init()
        {
            base.Init();
            queue = GetData<ComponentJobQueueData>();
        }

        /// <summary>A slot of the queue is free</summary>
        public bool IsIdle()
        {
            int _jobs = 0;
            foreach (var _job in queue.GetJobs())
            {
                _jobs++;
            }
            return _jobs < queue.GetQueueSlots();
        }

        /// <summary>The drop holds as many goods as the queue has slots</summary>
        public bool DropIsFull()
        {
            return queue.GetDrop().Count >= queue.GetQueueSlots();
        }

        /// <summary>Takes the recipe's components and queues the job; false when short of them or of room</summary>
        public bool StartJob(ItemData _product)
        {
            var _recipe = queue.Settings.GetRecipe(_product);
            if (_recipe == null || !IsIdle() || DropIsFull() || !Player.Items.RemoveItems(_recipe.Components, ViewGameObject, StatisticTag.RECIPE))
            {
                return false;
            }
            return queue.AddJob(_recipe) != null;
        }
    }
}
