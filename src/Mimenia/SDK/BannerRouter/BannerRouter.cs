using UnityEngine;

namespace Mimenia.SDK.BannerRouter
{
    /// <summary>
    ///     The maker's content server: reports the remote settings group a player got.
    /// </summary>
    public static class BannerRouter
    {
        public static WWW SendRemoteConfigSettings(string _groupId, string _jsonData)
        {
            var _form = new WWWForm();
            _form.AddField("group", _groupId);
            _form.AddField("data", _jsonData);
            return new WWW(BannerRouterConfig.serverURL + BannerRouterConfig.folderName + "/", _form);
        }
    }
}
