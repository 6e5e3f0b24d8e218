using System.Collections;
using Mimenia.SDK.Networking;
using UnityEngine;

namespace Mimenia.SDK.BannerRouter
{
    /// <summary>
    ///     The router of the cross-promotion banners: asks the game's server for the banner content of the game's folder and
    ///     keeps what has come; the banners' time starts again with content asked for anew.
    /// </summary>
    public class BannerRouter : MonoBehaviour
    {
        private static BannerRouter instance;

        private JsonObject content;

        /// <summary>The banner content that has come (null when there is none)</summary>
        public static JsonObject Content
        {
            get { return instance != null ? instance.content : null; }
        }

        private void Awake()
        {
            instance = this;
            ResetTimer();
        }

        /// <summary>The banners' time starts again: their content is asked for anew</summary>
        public static void ResetTimer()
        {
            instance.StopAllCoroutines();
            instance.StartCoroutine(instance.Load());
        }

        private IEnumerator Load()
        {
            var _form = new WWWForm();
            _form.AddField("folder", BannerRouterConfig.folderName);
            var _request = new WWW(ServerConfig.uServer + "banners/", _form);
            yield return _request;
            content = _request.error == null ? JsonObject.FromJson(_request.text) : null;
        }

        /// <summary>Reports the remote settings group the player got to the maker's content server</summary>
        public static WWW SendRemoteConfigSettings(string _groupId, string _jsonData)
        {
            var _form = new WWWForm();
            _form.AddField("group", _groupId);
            _form.AddField("data", _jsonData);
            return new WWW(BannerRouterConfig.serverURL + BannerRouterConfig.folderName + "/", _form);
        }
    }
}
