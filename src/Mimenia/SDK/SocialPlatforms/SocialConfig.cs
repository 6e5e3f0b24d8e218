/*
 * Static social platform and leaderboard ids, empty until assigned.
 */
namespace Mimenia.SDK.SocialPlatforms
{
    public static class SocialConfig
    {
        public static string SOCIAL_ID = string.Empty;
        public static string LEADERBOARD_ID = string.Empty;
    }
}
