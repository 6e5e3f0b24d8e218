/*
 * Window type whose Awake only forwards to the base window.
 */
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

public class UITouristInShopInterface : WindowBase
{
    protected override void Awake()
    {

        base.Awake();
    }
}
