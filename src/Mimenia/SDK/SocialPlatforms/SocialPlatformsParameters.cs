/*
 * Maps achievement keys to platform achievement ids through a static dictionary.
 */
using System.Collections.Generic;

namespace Mimenia.SDK.SocialPlatforms
{
    public static class SocialPlatformsParameters
    {
        public const string ACHIEVEMENT_TEST_KEY = "";
        public const string LEADERBOARD_ID = "";
        private const string ACH_TEST_ID = "";

        private static readonly Dictionary<string, string> achievementsDictionary = new Dictionary<string, string>
        {
            {string.Empty, string.Empty}
        };

        public static string GetAchievementIdByKey(string achevementKey)
        {
            string achevementID = string.Empty;
            // On a miss, TryGetValue overwrites the out value with null, so an unknown key returns
            // null rather than the initial empty string.
            achievementsDictionary.TryGetValue(achevementKey, out achevementID);
            return achevementID;
        }
    }
}
