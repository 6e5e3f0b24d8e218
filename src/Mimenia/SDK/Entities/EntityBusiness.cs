using System.Linq;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     A producer with a production queue (a factory): jobs wait in its slots and their goods wait in its drop.
    /// </summary>
    public class EntityBusiness : EntityProducer
    {
        /// <summary>A slot of the queue is free and the drop has room</summary>
        public override bool IsIdle()
        {
            return jobs.GetJobs().Count() < jobs.GetQueueSlots() && !DropIsFull();
        }

        /// <summary>The drop holds as many goods as the queue has slots</summary>
        public bool DropIsFull()
        {
            return jobs.GetDrop().Count >= jobs.GetQueueSlots();
        }
    }
}
