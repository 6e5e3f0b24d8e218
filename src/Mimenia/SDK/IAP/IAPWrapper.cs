/*
 * Gives game code a single static entry point for purchases: Purchase forwards to whichever
 * wrapper stored itself in Instance, and only logs an error while none has.
 */
using Mimenia.SDK.Config;
using UnityEngine;

namespace Mimenia.SDK.IAP {
    /// <summary>
    ///     Обертка для работы с ругими магазинами.
    /// </summary>
    public abstract class IAPWrapper : MonoBehaviour {
        protected static IAPWrapper Instance;

        #region Interface for game code

        public abstract void Buy(string pBundle);

        public static void Purchase(string pBundle) {
            if (Instance != null) {
                Instance.Buy(pBundle);
            }
            else {
                Debug.LogError("Store not initialized ");
            }
        }

        #endregion
    }
}
