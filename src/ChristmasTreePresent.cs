using System.Collections;
using UnityEngine;

/// <summary>
///     A present box under the Christmas tree, standing for one kind of present (an item id); it pops in when shown and
///     opens up when the tree's reward is collected.
/// </summary>
public class ChristmasTreePresent : PopOnEnable
{
    public int PresentType;

    /// <summary>A squash and a puff of confetti, done in half a second</summary>
    public IEnumerator OpenUp()
    {
        DoScaling(TransformTarget, 0.5f, new Vector2(1.2f * baseScale.x, 0.8f * baseScale.y), baseScale);
        ClickerObjectBase.PlayPuff(transform.position, "Confetti");
        yield return new WaitForSeconds(0.5f);
    }
}
