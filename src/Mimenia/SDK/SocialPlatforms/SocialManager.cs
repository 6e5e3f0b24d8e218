using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Mimenia.SDK.Networking;
using UnityEngine;

namespace Mimenia.SDK.SocialPlatforms
{
    /// <summary>
    ///     The game's Facebook: log-in, the friends who play, their pictures and saved islands, invites and level-up posts.
    /// </summary>
    public class SocialManager : MonoBehaviour
    {
        /// <summary>A Facebook friend who plays, and whether the server holds the friend's island</summary>
        public class SocialData
        {
            public enum SaveStatus
            {
                Available,
                NotAvailable,
                WaitingForResponse
            }

            public string id;
            public string name;
            public SaveStatus Status = SaveStatus.NotAvailable;

            public event Action<SocialData, SaveStatus> OnServerResponse;

            internal void Answered(SaveStatus _status)
            {
                Status = _status;
                OnServerResponse.Execute(this, _status);
            }
        }

        /// <summary>What the network tells of the player</summary>
        public class Profile
        {
            public string gender;
            public string bdate;
        }

        public static SocialManager instance;

        /// <summary>The player's network id and profile: none while not logged in</summary>
        public static string id;
        public static Profile player;

        public static List<SocialData> friends = new List<SocialData>();

        public static event Action<List<SocialData>> OnFriendsLoaded;

        public static bool facebookLoggedIn
        {
            get { return FB.IsLoggedIn; }
        }

        private void Awake()
        {
            instance = this;
            Player.Current.gameObject.AddComponent<FriendReward>();
            FB.Init();
        }

        /// <summary>Logs in to Facebook, then loads the friends; _onDone runs when the log-in has ended either way</summary>
        public static void FacebookLogin(Action _onDone)
        {
            FB.LogInWithReadPermissions(new[] { "public_profile", "user_friends" }, _result =>
            {
                if (FB.IsLoggedIn)
                {
                    FB.API("/me/friends?fields=id,name", HttpMethod.GET, FriendsLoaded);
                }
                if (_onDone != null)
                {
                    _onDone();
                }
            });
        }

        private static void FriendsLoaded(IGraphResult _result)
        {
            object _data;
            if (!string.IsNullOrEmpty(_result.Error) || !_result.ResultDictionary.TryGetValue("data", out _data))
            {
                return;
            }
            friends = ((IEnumerable<object>)_data).OfType<IDictionary<string, object>>()
                .Select(f => new SocialData { id = (string)f["id"], name = (string)f["name"] }).ToList();
            OnFriendsLoaded.Execute(friends);
        }

        /// <summary>Invites Facebook friends to the game</summary>
        public static void AppRequest()
        {
            FB.AppRequest(Language.Get("fb_invite"));
        }

        /// <summary>Tells the player's Facebook friends of the level reached</summary>
        public static void FacebookPostLevelUp(int _level)
        {
            FB.ShareLink(contentTitle: Language.Get("reached_level", _level.ToString()));
        }

        /// <summary>The friend's Facebook picture, when it has come</summary>
        public void LoadIcon(SocialData _friend, Action<Texture2D> _onLoaded)
        {
            FB.API("/" + _friend.id + "/picture", HttpMethod.GET, _result => _onLoaded(_result.Texture));
        }

        /// <summary>Asks the server whether it holds the friend's island; the friend answers with OnServerResponse</summary>
        public static void DownLoadProfile(SocialData _friend)
        {
            _friend.Status = SocialData.SaveStatus.WaitingForResponse;
            instance.StartCoroutine(DownLoad(_friend));
        }

        private static IEnumerator DownLoad(SocialData _friend)
        {
            var _zip = new zipLoader();
            yield return _zip.Load(ServerConfig.uServer + ServerConfig.uProfile, _friend.id);
            _friend.Answered(_zip.doneNorm && _zip.loaded.Count > 0 ? SocialData.SaveStatus.Available : SocialData.SaveStatus.NotAvailable);
        }
    }
}
