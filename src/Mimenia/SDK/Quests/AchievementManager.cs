using System;
using System.Linq;

namespace Mimenia.SDK.Quests
{
    /// <summary>
    ///     The player's achievements: each quest done is one, the achievement level is how many are done; a new one is told
    ///     when a quest's reward is taken.
    /// </summary>
    public class AchievementManager
    {
        public static readonly AchievementManager Instance = new AchievementManager();

        public event Action<int> OnAchievementReady;

        private AchievementManager()
        {
            CBQuestManager.OnQuestComplete += _order => OnAchievementReady.Execute(GetDoneAchievementLevel());
        }

        /// <summary>Achievements show once the first is done</summary>
        public bool IsUnlocked
        {
            get { return GetDoneAchievementLevel() > 0; }
        }

        public int GetDoneAchievementLevel()
        {
            var _quests = Player.Current.Quests;
            return _quests.AllQuests.Sum(l => l.Quests.Count(_quests.IsComplete));
        }
    }
}
