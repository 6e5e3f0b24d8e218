namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The "JOB" database component: an entity that makes goods from recipes, one job after another.
    /// </summary>
    public class ComponentJobQueue : ComponentBase<ComponentJobQueueSettings, ComponentJobQueueData>
    {
        public override string NameShort()
        {
            return "JOB";
        }

        public override string NameFull()
        {
            return "Job Queue";
        }
    }
}
