using Mimenia.SDK.Entities;

namespace Mimenia.SDK
{
    /// <summary>
    ///     The island's people: how many live in the player's entities and how many they can hold, from the entities'
    ///     values "population" and "limit".
    /// </summary>
    public class PlayerPopulation
    {
        private readonly Player player;

        public PlayerPopulation(Player _player)
        {
            player = _player;
        }

        public int Value
        {
            get { return Sum("population"); }
        }

        public int Limit
        {
            get { return Sum("limit"); }
        }

        private int Sum(string _key)
        {
            int _sum = 0;
            foreach (var _entity in player.Entities.GetEntities(e => true))
            {
                _sum += _entity.EntityData.GetValue(_key, 0);
            }
            return _sum;
        }
    }
}
