using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
///     A tab of a window: icon and title, marked while selected; a click reports its index.
/// </summary>
public class TabItem : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private Image icon;
    [SerializeField] private Text title;
    [SerializeField] private GameObject selectedMark;

    private int index;
    private Action<int> onClick;

    public void Init(Sprite _icon, string _name, bool _selected, int _index, Action<int> _onClick)
    {
        icon.sprite = _icon;
        title.text = _name.Localize();
        selectedMark.SetActive(_selected);
        index = _index;
        onClick = _onClick;
    }

    public void OnPointerClick(PointerEventData _eventData)
    {
        onClick.Execute(index);
    }
}
