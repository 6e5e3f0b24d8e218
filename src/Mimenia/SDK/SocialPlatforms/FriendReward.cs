using Mimenia.SDK.Tools;
using UnityEngine;

namespace Mimenia.SDK.SocialPlatforms
{
    /// <summary>
    ///     The rewards of the friends' islands, on the player: a friend's reward can be collected once a day; the times of
    ///     the last collections are the profile's custom data "friendRewards" (friend id → time).
    /// </summary>
    public class FriendReward : MonoBehaviour
    {
        private const long Day = 24 * 60 * 60;

        public bool CanCollectReward(string _friendId)
        {
            return Clocks.time - PlayerData.Get<JsonObject>("friendRewards").Get(_friendId, 0L) >= Day;
        }
    }
}
