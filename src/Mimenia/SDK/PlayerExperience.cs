using Mimenia.SDK.Items;
using Mimenia.SDK.Plugins;
using UnityEngine;
using System.Collections.Generic;

namespace Mimenia.SDK
{
    /// <Summary>
    /// Characteristic for single level
    /// </Summary>
    [System.Serializable]
    public class SingleLevedData
    {
        /// <Summary>Require for tutorial quests</Summary>
        public int tutorialQuests;
        /// <Summary>Require for easy quests</Summary>
        public int easyQuests;
        /// <Summary>Experience need to upgrade</Summary>
        public int experience = 100;
        /// <Summary>Reward for upgrade</Summary>
        public List<Item> reward = new List<Item>();
        /// <Summary>Percent of chance come across open challenge</Summary>
        public float challengeChance = 0.05f;
    }
    
   /// <Summary>
   /// Instrument for work with players experience.
   /// </Summary>
    public class PlayerExperience : MonoBehaviour
    {
        /// <Summary>Array of all levels and it's characteristics</Summary>
        public SingleLevedData[] levels;

        /// <Summary>Link to DataManager experience </Summary>
        public static PlayerExperience instance
        {
            get { return DataManager.levelData; }
        }

        /// <Summary>Experience required to upgrade the level that player is 1</Summary>
        public static int maxExp
        {
            get
            {
                if ((Player.Current.level >= instance.levels.Length))
                {
                    return -1;
                }
                return instance.levels[Player.Current.level - 1].experience;
            }
        }

        /// <Summary>Upgrade player if it's experience is enough</Summary>
        public static void check()
        {
            int _needExp = maxExp;
            int _experience_id = ItemDatabase.instance.expId;
            while (_needExp > 0 && Player.Current.Items.ItemCount(_experience_id) >= _needExp)
            {
                UIMainInterface.MainInterface.LvlUpWindowCompleted = false;
                Player.Current.Items.RemoveItem(_experience_id, _needExp);
                Player.Current.level++;
                _needExp = maxExp;
            }
        }

        /// <Summary>Give to player reward for current upgrade</Summary>
        public static void TakeReward()
        {
            Player.Current.Items.AddItems(instance.levels[Player.Current.level - 1].reward, null, StatisticTag.LEVELUP, ProcessMethod.NoCheck);
        }

        public static PlayerLevelHandler LevelUpEvent;
		
        public static List<Item> BasicReward(int level)
        {
			var list = new List<Item>()
			{
				new Item(ItemDatabase.instance.basicCurrencyId, 0),
				new Item(ItemDatabase.instance.bankCurrencyId, 0),
			};
			
            if ((level < 1) || (level > instance.levels.Length))
            {
                return list;
            }
			
			foreach (var it in list)
			{
				var rew = instance.levels[level - 1].reward.Find(r => r.id == it.id);
				if (rew != null)
					{
					it.Count = rew.Count;
				}
			}
			
			return list;
		}
    }
}
