using UnityEngine;

namespace Mimenia.SDK.Tools
{
    /// <summary>
    ///     The maker's native tools of the device.
    /// </summary>
    public static class NativeTools
    {
        /// <summary>Ends the game</summary>
        public static void QuitApplication()
        {
            Application.Quit();
        }
    }
}
