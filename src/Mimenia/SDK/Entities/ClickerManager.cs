using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK.Entities
{
    /// <summary>
    ///     The clickers' rewards: a clicker comes onto the map holding its reward (its entry's "reward" item, "count" of it)
    ///     and gives it to a tap, which takes one of its lives.
    /// </summary>
    public class ClickerManager : MonoBehaviour
    {
        public static ClickerManager Instance;

        private void Awake()
        {
            Instance = this;
            EntityBase.OnEntityCreate += Activate;
        }

        private void OnDestroy()
        {
            EntityBase.OnEntityCreate -= Activate;
        }

        private static void Activate(EntityBase _entity)
        {
            var _clicker = _entity as EntityClicker;
            if (_clicker != null)
            {
                _clicker.IsActive = true;
            }
        }

        /// <summary>Gives the clicker's reward and takes a life of it; false when it has nothing to give</summary>
        public bool DoClick(EntityClicker _clicker)
        {
            var _reward = _clicker.EntityData.GetValue<ItemData>("reward", null);
            if (_reward == null || _clicker.Lives <= 0)
            {
                return false;
            }
            _clicker.Player.Items.AddItem(_reward.id, _clicker.EntityData.GetValue("count", 1), _clicker.ViewGameObject, StatisticTag.DEFAULT, ProcessMethod.Increase);
            _clicker.Collect(true);
            return true;
        }
    }
}
