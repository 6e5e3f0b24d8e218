using Mimenia.SDK.Quests;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     Grot: a citizen whose requests are only its generator's designer's quests, in their order.
    /// </summary>
    public class EntityGrot : EntityCitizen
    {
        public TaskData Generator
        {
            get { return MainGenerator; }
        }

        protected override bool CanTakeQuest()
        {
            return base.CanTakeQuest() && Player.Tasks.GotPremade(Generator);
        }
    }
}
