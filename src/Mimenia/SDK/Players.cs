using Mimenia.SDK.SocialPlatforms;

namespace Mimenia.SDK
{
    /// <summary>
    ///     The players whose islands the game holds. It holds the player's own: a visit to a friend asks the server for the
    ///     friend's island, which is not shown in place of the player's.
    /// </summary>
    public static class Players
    {
        /// <summary>The player whose island is being loaded, else the active one</summary>
        public static Player ActiveOrLoading
        {
            get { return Player.Active; }
        }

        public static void LoadFriend(SocialManager.SocialData _friend)
        {
            SocialManager.DownLoadProfile(_friend);
        }
    }
}
