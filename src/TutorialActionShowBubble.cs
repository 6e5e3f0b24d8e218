/*
 * Tutorial step that shows a timed bubble over the owner's entity targets, then its UI targets,
 * and completes right away without waiting for the bubbles to expire. With FirstTargetOnly set, it
 * stops after the first target that receives a bubble.
 */
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tutorial;
using UnityEngine;

public class TutorialActionShowBubble : TutorialAction
{
    public const string Name = "Visual/Bubble";

    [Tooltip("Иконка для показа стандартного иконного пузырька")]
    public Sprite Icon;
    [Tooltip("Если не проставлена - иконки появяться над всеми указанными целями")]
    public bool FirstTargetOnly = true;
    [Tooltip("Время жизни пузырька")]
    public float Time = 5f;
    [Header("Нестандартный пузырек. Icon игнорируются когда он указан")]
    public Bubble CustomBubble;
    
    protected override void Begin()
    {
        foreach (EntityBase tgt in Owner.Targets)
        {
            // Entities without a view object are skipped and do not count as the first target.
            if (tgt == null || tgt.ViewObject == null)
	        {
	            continue;
	        }
            ApplyBubble(tgt.ViewObjectTransform);
			if (FirstTargetOnly)
			{
				Complete();
				return;
			}
        }
        // Reached only when FirstTargetOnly is off or no entity target had a view object.
        foreach (var tgt in Owner.UITargets)
        {
            ApplyBubble(tgt.transform);
            if (FirstTargetOnly)
            {
                Complete();
                return;
            }
        }
		
        // Completes even when no target received a bubble.
        Complete();
    }

    private void ApplyBubble(Transform target)
    {
        if (CustomBubble == null)
        {
            Bubbles.ShowIcon(Bubbles.GetBubbleNode(target), Icon, Time);
        }
        else
        {
            var bubbles = Bubbles.ShowCustom(Bubbles.GetBubbleNode(target), new Bubble[] { Bubbles.BPrefab(CustomBubble.gameObject) });
            // The custom bubble is destroyed after Time seconds, while the icon bubble gets Time
            // passed to ShowIcon.
            Object.Destroy(bubbles.gameObject, Time);
        }
    }
}
