namespace Mimenia.SDK.SocialPlatforms
{
    /// <summary>
    ///     The player's social network account: not logged in, there is no id and no profile.
    /// </summary>
    public class SocialManager
    {
        /// <summary>What the network tells of the player</summary>
        public class Profile
        {
            public string gender;
            public string bdate;
        }

        public static string id;
        public static Profile player;
    }
}
