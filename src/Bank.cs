/*
 * Starts a purchase through the good's tag; a null good only logs an error.
 */
using Mimenia.SDK.IAP;
using UnityEngine;

public class Bank : MonoBehaviour {

    public static void Buy(VirtualGood bundle)
    {
        if (bundle == null)
        {
            Debug.LogError("Bundle do not exists");
            return;
        }
        IAPWrapper.Purchase(bundle.tag);
    }
}
