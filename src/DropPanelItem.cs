/*
 * Shows one drop entry as an item with an "x"-prefixed count, runs a stored callback on click and
 * then hides itself.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class DropPanelItem : ItemPrefab, IPointerClickHandler
{
    private Action onClick;

    private void OnEnable()
    {
        PlayAnimation(true);
    }

    private void OnDisable()
    {
        // Disabling drops the callback, so a reused entry must get Init again to have a click
        // action.
        onClick = null;
    }

    public void Init(int id, int count, Action click)
    {
        onClick = click;
        // A count of zero or less shows no count text.
        Init(id, count > 0 ? ("x" + count) : string.Empty);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        onClick.Execute();
        PlayAnimation(false);
    }

    private void PlayAnimation(bool active)
    {
        gameObject.SetActive(active);
    }
}
