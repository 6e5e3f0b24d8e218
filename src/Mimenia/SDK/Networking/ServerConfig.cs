/*
 * Static networking configuration: base server and content URLs, relative path segments for
 * profile, statistic and offer requests, and flags for storing the profile locally and on the
 * server. It also holds loading and repeat timeouts. SavedParams builds a new MessageArgs on each
 * read, holding only the current player's user id.
 */
using UnityEngine;

namespace Mimenia.SDK.Networking
{
    public static class ServerConfig
    {
        public static string uServer = "http://server.example/hny/";
        public static string uProfile = "profiles/";
        public static string uStatistic = "statistic/";
        public static string uOffers = "offers/";
        public static string uPayCheck = "";
        public const string EDITOR_SERVER_FOLDER_FORMAT = "/Resources/Islands/";

        public static string contentURL = "http://content.example/content/";
        public static bool storeProfileOnServer = true;
        public static bool storeLocalProfile = true;

        public static readonly float LOADING_TIMEOUT = 10.0f;
        public static readonly float REPEAT_TIMEOUT = 5.0f;
        public static string Sole = "SALT_PLACEHOLDER";


        public static MessageArgs SavedParams
        {
            get
            {
                MessageArgs res = new MessageArgs();
                res.Add(StoreParamName.user_id, Player.Current.UserId);
                return res;
            }
        }

        const string TEST_ENEMY_ID = "0";

    }
}
