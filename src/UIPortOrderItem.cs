/*
 * A clickable order cell with three looks. Pending shows the count, icon and list with both tweens
 * reversed. Opened plays the check mark forward. Done shows the top overlay and hides the
 * contents. A click passes the cell's index and the cell itself to the callback given to Set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPortOrderItem : GUIItem
{
    [SerializeField] private Button button;
    [SerializeField] private Text label;
    [SerializeField] private Image icon;
    [SerializeField] private Image box;
    [SerializeField] private Image top;
    [SerializeField] private Image list;
    [SerializeField] private TweenAlpha topAlphaTweener;
    [SerializeField] private TweenScale checkMarkScaleTweener;

    private Action<int, UIPortOrderItem> onClick;

    public bool done;

    void Awake()
    {
        // The null check is needed because Set's callback is optional and is unset before the
        // first Set call.
        button.onClick.AddListener(() =>
        {
            if (onClick != null)
                onClick(index, this);
        });

        // The check mark bounces in over 0.2 seconds, and the top overlay fades over 0.2 seconds.
        checkMarkScaleTweener.duration = 0.2f;
        checkMarkScaleTweener.method = UITweener.Method.BounceIn;

        topAlphaTweener.duration = 0.2f;
    }

    public void Set(bool active, bool opened = false, bool highlighted = false, Sprite icon = null, int amount = 1, Action<int, UIPortOrderItem> onClick = null)
    {
        // An inactive cell is hidden and everything else is skipped.
        if (!active)
        {
            gameObject.SetActive(false);
            return;
        }
        else
            gameObject.SetActive(true);

        //Set label text
        label.text = amount.ToString();

        //Set done state
        if (opened)
        {
            Complete();
        }
        else
        {
            // Once Done has run, later Set calls keep the cell in its done look and return before
            // the sprite and callback are replaced. Only opened bypasses this, and Complete does
            // not clear the flag.
            if (done)
            {
                Done();
                return;
            }
            else
            {
                done = false;
                label.enabled = true;
                list.enabled = true;
                this.icon.enabled = true;
                topAlphaTweener.PlayReverse();
                checkMarkScaleTweener.PlayReverse();
            }
        }

        this.icon.sprite = icon;
        this.onClick = onClick;
    }

    public void Complete()
    {
        label.enabled = true;
        list.enabled = true;
        icon.enabled = true;
        topAlphaTweener.PlayReverse();
        checkMarkScaleTweener.PlayForward();
    }

    public void Done()
    {
        done = true;

        topAlphaTweener.PlayForward();
        checkMarkScaleTweener.PlayReverse();
        
        label.enabled = false;
        list.enabled = false;
        icon.enabled = false;
    }

    public void Highlight()
    {

    }
}
