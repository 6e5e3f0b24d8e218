/*
 * Button whose click only opens the WindowBase on window, without running the base click handling.
 */
using Mimenia.SDK.GUI;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class QuitButton : Button
{
    public GameObject window;

    public override void OnPointerClick(PointerEventData eventData)
    {
        window.GetComponent<WindowBase>().Open();
    }
}
