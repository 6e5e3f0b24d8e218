/*
 * Window given ok and no callbacks and a list of items; Show passes them to Set on the shared
 * window. On open, the no button is wired to Close. On close, both buttons lose all their
 * listeners.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;
using UnityEngine.UI;

public partial class UILastSeed : WindowBase
{
    [SerializeField] private Button okButton;
    [SerializeField] private Button noButton;
    [SerializeField] private GUIList items;
    public override void OnClose()
    {
        noButton.onClick.RemoveAllListeners();
        okButton.onClick.RemoveAllListeners();
    }

    public override void OnOpen()
    {
        noButton.onClick.AddListener(Close);
    }

    public static void Show(Action ok, Action no, List<Item> last)
    {
        GUIManager.Instance.GetWindow<UILastSeed>().Set(ok, no, last);
    }
}
