using Mimenia.SDK.Items;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     A field: sown with the seed of its crop (its first recipe's component), the crop grows as a job of its production
    ///     queue and a tap harvests it when ready; dead while it is empty.
    /// </summary>
    public class EntityPlant : EntityCollectable
    {
        private ComponentJobQueueData job;

        private ItemCraftData Crop
        {
            get { return job.Settings.RecipeList[0]; }
        }

        public override ItemData ItemRequired
        {
            get { return Crop.Components[0].Data; }
        }

        public bool IsDead
        {
            get { return !job.GotJob() && !job.GotDrop(); }
        }

        protected override void Init()
        {
            base.Init();
            job = GetData<ComponentJobQueueData>();
            GetData<ComponentMapObjectData>().OnSelectFirst += _selected => job.ClaimDrop(false);
        }

        /// <summary>Sows the empty field, with a seed of the player's unless forced</summary>
        public override bool Collect(bool _forced = false)
        {
            return IsDead && TakeRequired(_forced) && job.AddJob(Crop) != null;
        }
    }
}
