/*
 * Abstract base for dialog parts: subclasses implement Init and may override the empty OnDisable.
 */
using UnityEngine;

public abstract class UIDialogPart : MonoBehaviour
{
    public abstract void Init(UIDialog _owmer, UIDialog.Data _data, ref System.Action _onClosed);

    public virtual void OnDisable() { }
}
