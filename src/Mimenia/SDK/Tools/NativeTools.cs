using UnityEngine;

namespace Mimenia.SDK.Tools
{
    /// <summary>
    ///     The maker's native tools: the device's id, the store that installed the game, the check that the install is legal,
    ///     quitting.
    /// </summary>
    public static class NativeTools
    {
        public static string IMEI
        {
            get { return SystemInfo.deviceUniqueIdentifier; }
        }

        /// <summary>The store that installed the game: none for this player</summary>
        public static string InstallerId
        {
            get { return string.Empty; }
        }

        /// <summary>The install is legal: the native check is not in this build, so nothing passes it</summary>
        public static bool isLegal
        {
            get { return false; }
        }

        /// <summary>Ends the game</summary>
        public static void QuitApplication()
        {
            Application.Quit();
        }
    }
}
