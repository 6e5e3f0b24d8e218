using System;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Quests;

namespace Mimenia.SDK.Tools
{
    /// <summary>
    ///     Prices the game computes: the gems that finish a wait or a job at once.
    /// </summary>
    public static class GamePricing
    {
        private const int SecondsPerGem = 60;

        /// <summary>The prices have changed: shown prices are to be read again</summary>
        public static event Action PriceCalculationModified;

        /// <summary>One gem for each started minute that is left; nothing when no time is left.</summary>
        public static int SpeedUpPrice(int _seconds)
        {
            if (_seconds <= 0)
            {
                return 0;
            }
            return (_seconds + SecondsPerGem - 1) / SecondsPerGem;
        }

        /// <summary>The gems that end at once a quest's wait until the time</summary>
        public static int SpeedUpPrice(QuestType _type, long _time)
        {
            return SpeedUpPrice((int)(_time - Clocks.time));
        }

        /// <summary>The gems that finish the job's time that is left</summary>
        public static int SpeedUpPrice(EntityJob _job)
        {
            return _job != null ? SpeedUpPrice((int)Math.Ceiling(_job.Timer)) : 0;
        }
    }
}
