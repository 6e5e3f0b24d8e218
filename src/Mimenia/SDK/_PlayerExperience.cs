/*
 * Adds extension methods on Player that work out experience progress. They read the
 * PlayerExperience level table at index level - 1 and compare it with the count of the player's
 * experience item.
 */
using System;
using System.Linq;
using Mimenia.SDK.Plugins;
using UnityEngine;

namespace Mimenia.SDK
{
    public static class _PlayerExperience
    {
        public static int ExpNeedToLevel(this Player _player)
        {
            if (!PlayerExperience.instance.levels.IsInRange(_player.level - 1))
            {
                return 0;
            }

            return PlayerExperience.instance.levels[_player.level - 1].experience - (int) _player.Items.Experience.Count;
        }

		/// <summary>
		/// Adds up the cost of each level from the current one up to the one before _level, skips
		/// indexes outside the table, and subtracts the experience already held, never going below
		/// zero. For example, at level 2 with target 4, costs of 100 and 200 and 50 held, it
		/// returns 250.
		/// </summary>
		public static int ExpNeedToLevel(this Player _player, int _level)
		{
			if (_player.level >= _level)    
			{
				return 0;
			}
			
			var _expSumm = 0;
			for (var _i = _player.level - 1; _i < _level - 1; _i++)
			{
				if (PlayerExperience.instance.levels.IsInRange(_i))
				{
					_expSumm += PlayerExperience.instance.levels[_i].experience;
				}
			}
			
			return Mathf.Max(_expSumm - (int) _player.Items.Experience.Count, 0);
		}
		
        public static void LevelUp(this Player _player)
        {
            _player.Items.AddItem(_player.Items.Experience.id, _player.ExpNeedToLevel());
        }
        
	    /// <summary>
	    /// The requirement is shifted right by two to get a quarter: a requirement of 100 gives 25,
	    /// so 60 experience yields 2, and results are clamped to 0..3.
	    /// </summary>
	    public static int LevelQuater(this Player _player) //0..3
        {
            int quarterExp = PlayerExperience.instance.levels[_player.level - 1].experience >> 2;
            int k = ((int) _player.Items.Experience.Count) / quarterExp;
            if (k <= 0) return 0;
            if (k >= 3) return 3;
            return k;
        }
    }
}
