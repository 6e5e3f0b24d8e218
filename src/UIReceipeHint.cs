/*
 * Shows a clickable crafting-recipe hint popup with a title, optional description, craft time,
 * component list and how many of the resulting item the player holds. Init from a recipe forwards
 * to the full Init, which opens the window, fills every field, then calls OnInit to bring it to
 * the front and place it by the mouse. Clicking the popup closes it, and closing clears the
 * component list.
 */
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIReceipeHint : WindowBase, IPointerClickHandler
{
    [SerializeField] protected Text titleText;
    [SerializeField] protected Text descriptionText;
    [SerializeField] protected RectTransform hintTransform;
    [SerializeField] private Transform hintBG;
    [SerializeField] protected GUIList componentsItems;
    [SerializeField] protected Text countText;
    [SerializeField] protected Text timeText;
    [SerializeField] protected GameObject timePanel;

    private Canvas _myCanvas;

    public override void OnClose()
    {
        componentsItems.Clear();
        base.OnClose();
    }

    protected override void Awake()
    {
        // SetPosition converts the mouse position against this canvas and its camera.
        _myCanvas = UIMainInterface.MainInterface.myCanvas;
        base.Awake();
    }

    public void SetPosition() //делает позицию а основе позиции мыши
    {
        Vector2 worldPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            _myCanvas.transform as RectTransform,
            Input.mousePosition,
            _myCanvas.worldCamera,
            out worldPoint);

        // A pivot outside 0..1 pushes the hint off the cursor: at x = -400 the pivot is -0.25, so
        // the hint opens to the right; at x = 0 it is 1.25, so it opens to the left.
        float xAlign = worldPoint.x < -250 ? -0.25f : 1.25f;
        // Above y = -30 a pivot of 0.8 makes the hint hang mostly below the point; lower down, 0
        // makes it grow upward.
        float yAlign = worldPoint.y > -30 ? 0.8f : 0f;

        worldPoint = _myCanvas.transform.TransformPoint(worldPoint);
        hintTransform.pivot = new Vector2(xAlign, yAlign);
        hintTransform.transform.localPosition = worldPoint;
    }

    internal void Init(ItemCraftData receipe)
    {
        if (receipe == null)
        {
            return;
        }

        // Recipes pass no description, so that text is hidden.
        Init(receipe.Item.id, receipe.Item.name.CapitalLocalize(), null, receipe.Time, receipe.Components);
    }

    internal void Init(int _itemId, string _title, string _description, int _time, IList<Item> _items,
        bool _hideOwned = false)
    {
        Open();
        titleText.enabled = !string.IsNullOrEmpty(_title);
        if (titleText.enabled)
        {
            titleText.text = _title;
        }

        descriptionText.enabled = !string.IsNullOrEmpty(_description);
        if (descriptionText.enabled)
        {
            descriptionText.text = _description;
        }

        // A zero or negative time hides the panel, though the text is still set.
        timePanel.SetActive(_time > 0);
        timeText.text = Clocks.SecToTime(_time);

        // Clearing first means components are requested from index 0 again.
        componentsItems.Clear();
        int i = 0;
        foreach (Item receipeComponent in _items)
        {
            var itemPrefab = (ItemPrefab)componentsItems.getElement(i++);
            // Coins, and every component when _hideOwned is set, use the id-and-count overload.
            if (receipeComponent.id == Player.Current.Items.Coins.id || _hideOwned)
            {
                itemPrefab.Init(receipeComponent.id, receipeComponent.Count.ToString());
            }
            else
            {
                itemPrefab.Init(receipeComponent);
            }
        }

        // Shows how many of the result item, not of the components, the player holds.
        countText.text = Player.Current.Items.ItemCount(_itemId).ToString();
        OnInit();
    }

    public void OnInit()
    {
        transform.SetAsLastSibling();

        SetPosition();
        transform.position = hintTransform.localPosition;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Close();
    }
}
