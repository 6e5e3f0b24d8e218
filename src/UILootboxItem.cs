/*
 * A lootbox item icon whose displayed count moves toward the real count on each hit, with pause
 * control over its animator.
 */
using UnityEngine;

public class UILootboxItem : ItemPrefab
{
    private static readonly int AnimHit = Animator.StringToHash("hit");

    public Animator Animations;
    private int visibleCount;

    public Item Source { get; private set; }

    public int CountVisible { get { return visibleCount; } }

    public override void Init(Item _item)
    {
        Source = _item;
        base.Init(_item);
    }

    public void Pause()
    {
        Animations.speed = 0.0f;
    }

    public void Unpause()
    {
        Animations.speed = 1.0f;
    }

    private void OnEnable()
    {
        // Each enable restarts the displayed count at 1.
        visibleCount = 1;
    }

    public void Hit(int _actualCount)
    {
        Unpause();

        Animations.SetTrigger(AnimHit);
        float visible = Mathf.Lerp(visibleCount, _actualCount, 0.2f);
        // Rounding up while climbing guarantees at least one step per hit. From 1 toward 10, Lerp
        // gives 2.8, shown as 3. From 5 toward 2, it gives 4.4, truncated to 4.
        visibleCount = _actualCount > visibleCount ? Mathf.CeilToInt(visible) : (int)visible;
        countText.text = visibleCount.ToString();
    }

    public void LastHit(int _actualCount)
    {
        Unpause();

        Animations.SetTrigger(AnimHit);
        // The final hit snaps to the exact count instead of interpolating.
        visibleCount = _actualCount;
        countText.text = _actualCount.ToString();
    }
}
