using Mimenia.SDK.Tools;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     A job of a production queue: the product of a recipe and, once it runs, the game time it ends.
    /// </summary>
    public class EntityJob : EntityProduction
    {
        public ItemCraftData Recipe;

        /// <summary>When the running job ends (Clocks time); 0 while it waits in the queue</summary>
        public long endingTime;

        public EntityJob(ItemCraftData _recipe) : base(_recipe)
        {
            Recipe = _recipe;
        }

        /// <summary>Seconds left: the recipe's whole time for a job that waits</summary>
        public float Timer
        {
            get { return endingTime > 0 ? endingTime - Clocks.time : Recipe.Time; }
        }

        public override JsonObject Serialize()
        {
            var _json = base.Serialize();
            _json.Add("e", endingTime);
            return _json;
        }

        public override void Deserialize(JsonObject _data)
        {
            base.Deserialize(_data);
            endingTime = JSONHelper.Get(_data, "e", 0L);
        }
    }
}
