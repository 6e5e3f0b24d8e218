/*
 * Stores a pair of callbacks through Set and runs one of them when Confirm or Cancel is called.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ConfirmBubble : Bubble {

    [SerializeField]
    private BubbleButton confirmButton;
    [SerializeField]
    private BubbleButton cancelButton;

    private Action onConfirm;
    private Action onCancel;

    /// <summary>
    /// A later call replaces both stored callbacks.
    /// </summary>
    public void Set(Action onConfirm, Action onCancel) {
        this.onConfirm = onConfirm;
        this.onCancel = onCancel;
    }

    public void Confirm() {
        onConfirm.Execute();
    }

    public void Cancel() {
        onCancel.Execute();
    }

}
